using Xunit;

namespace TaxIS.REST.Tests
{
    public class ProgramTests
    {
        private const string Config = "<add key='port' value='8080'/><add key='virtAdr' value='/'/>";

        [Fact]
        public void StartRunsTheTrayFormUntilKoniec()
        {
            Assert.True(Sandbox.Create(Config).StartUntilKoniec());
        }

        [Fact]
        public void SecondCopyReturnsWhileTheMutexIsHeld()
        {
            Assert.True(Sandbox.Create(Config).MainWhileMutexHeld());
        }
    }
}
