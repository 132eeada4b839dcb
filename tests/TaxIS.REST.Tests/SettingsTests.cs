/*
 * Checks how Settings turns app and web config into properties. Each case builds a new sandbox
 * because Settings loads once per domain, and it reads values as text through Sandbox.Setting,
 * where a load failure comes back as the exception message.
 */
using System;
using System.IO;
using Xunit;

namespace TaxIS.REST.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void FullConfigIsNormalised()
        {
            var settings = Sandbox.Create(
                "<add key='port' value='8080'/><add key='virtAdr' value='api'/><add key='servisUrl' value='http://server:9000/rest'/>"
                + "<add key='timerCheckQue' value='30'/><add key='multiInstance' value='1'/>",
                "<!-- comment --><add key='dkp' value='ABC'/><add key='DKP' value='second'/>");
            // The web config has a comment, then dkp, then DKP. The expected ABC means the key
            // lookup ignores case and the first match wins.
            Assert.Equal("ABC", settings.Setting("DKP"));
            Assert.Equal("8080", settings.Setting("Port"));
            // virtAdr 'api' gains a leading slash, and servisUrl gains a trailing one.
            Assert.Equal("/api", settings.Setting("VirtRoot"));
            Assert.Equal("http://server:9000/rest/", settings.Setting("Url"));
            Assert.Equal("30", settings.Setting("TimerCheckQue"));
            // ImportFileMask is never configured here, so *.* is its default, and multiInstance
            // '1' reads as True.
            Assert.Equal("*.*", settings.Setting("ImportFileMask"));
            Assert.Equal("True", settings.Setting("MultipleInstance"));
        }

        [Fact]
        public void MissingOrUnparsableKeysTakeDefaults()
        {
            // The relative pathRoot './x' overrides the sandbox's temp folder and should resolve
            // under the base directory, so web.config with DKP is written there first.
            var root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "x");
            Sandbox.WriteWebConfig(root, Sandbox.Dkp);
            var settings = Sandbox.Create(
                "<add key='pathRoot' value='./x'/><add key='port' value='8080'/><add key='virtAdr' value=''/>"
                + "<add key='timerCheckQue' value='x'/><add key='timerRemote' value='x'/><add key='multiInstance' value='true'/>",
                "");
            Assert.Equal(root, settings.Setting("AppPath"));
            Assert.Equal("/", settings.Setting("VirtRoot"));
            // With no servisUrl, Url is built from localhost and the port.
            Assert.Equal("http://localhost:8080/", settings.Setting("Url"));
            Assert.Equal("0", settings.Setting("TimerCheckQue"));
            Assert.Equal("500", settings.Setting("TimerRemote"));
            // Unparsable timers fall back to 0 and 500, and 'true' does not count as set; only '1'
            // does.
            Assert.Equal("False", settings.Setting("MultipleInstance"));
        }

        [Fact]
        public void MissingDkpOrPortIsReported()
        {
            Assert.Equal("Nenašlo sa DKP nastavenie", Sandbox.Create("<add key='port' value='8080'/>", "").Setting("DKP"));
            Assert.Equal("Nie je definovaný Port", Sandbox.Create("<add key='virtAdr' value='/'/>").Setting("Port"));
            Assert.Equal("Nie je definovaný Port", Sandbox.Create("<add key='port' value='80a'/>").Setting("Port"));
        }

        // The pswd values are "dkp;Ekasa;secret", "DKP;EKASA", "XKP;EKASA;s" and "DKP;EKAS;s" as
        // the stand-in in stubs/ takes them: each byte XOR 179 in hex.
        [Fact]
        public void PasswordIsTheThirdFieldOfTheDecryptedText()
        {
            Assert.Equal("secret", Sandbox.Create(Sandbox.Required + "<add key='pswd' value='D7D8C388F6D8D2C0D288C0D6D0C1D6C7;more'/>").Setting("Password"));
        }

        [Fact]
        public void WrongPasswordIsReported()
        {
            foreach (var pswd in new[] { "F7F8E388F6F8F2E0F2", "EBF8E388F6F8F2E0F288C0", "F7F8E388F6F8F2E088C0" })
            {
                // Every malformed value gives this one message, whichever part is wrong.
                Assert.Equal("Nespravne definovane heslo pre komunikaciu s restAPI", Sandbox.Create(Sandbox.Required + $"<add key='pswd' value='{pswd}'/>").Setting("Password"));
            }
        }
    }
}
