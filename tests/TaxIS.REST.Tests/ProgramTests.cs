/*
 * Each test sandboxes only port and virtAdr, then checks that Start ends on Koniec and Main
 * returns while the mutex is held.
 */
using Xunit;

namespace TaxIS.REST.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void StartRunsTheTrayFormUntilKoniec()
        {
            Assert.True(Sandbox.Create(Sandbox.Required).StartUntilKoniec());
        }

        [Fact]
        public void SecondCopyReturnsWhileTheMutexIsHeld()
        {
            Assert.True(Sandbox.Create(Sandbox.Required).MainWhileMutexHeld());
        }
    }
}
