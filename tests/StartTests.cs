/*
 * Checks startup: a second process of the program exits with code 0 while this one holds the
 * single-instance name. Start, with the PIN kept only in the registry store, lists the mailbox's
 * one message.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Dalradex.WindowsMobile.Titanium;
using VoiceMailServer;
using VVM;
using Xunit;
using static Tests.Helpers;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void ASecondInstanceOfTheProgramExitsAtOnce()
        {
            // Claims the name for this test process, so the copy started below is not the first
            // instance.
            Assert.True(new AppExecutionManager("Visual_Voicemail_Start").IsFirstInstance);
            string program = Path.Combine(Path.GetDirectoryName(typeof(Start).Assembly.Location), "VVM.exe");
            using (Process second = Process.Start(new ProcessStartInfo("mono", "\"" + program + "\"") { UseShellExecute = false }))
            {
                // Waits up to twenty seconds and kills the copy if it is still running, so it does
                // not outlive the test.
                bool exited = second.WaitForExit(20000);
                if (!exited)
                    second.Kill();
                Assert.True(exited);
                Assert.Equal(0, second.ExitCode);
            }
        }

        [Fact]
        public void StartListsTheMailboxWithTheStoredPin()
        {
            using (Server server = ServiceTests.StartServer())
            {
                // Deposits one message from the second mailbox to the first, before this phone's
                // state is set up.
                ServiceTests.As("5550001111", "4321").DepositMessage("5551234567", "aGVsbG8=");
                Environment.SetEnvironmentVariable("DEVICE_NUMBER", "5551234567");
                // The PIN is stored in the registry store, not set on UserState, so Start has to
                // read it from there.
                RegistryStore.SetPin("1234");
                using (Start start = new Start())
                {
                    start.Show();
                    DoEvents();
                    TiList list = (TiList)start.Controls[0];
                    // Reads the private list field of the list's adapter. It should hold one
                    // formatted line for the one message.
                    string[] lines = (string[])Field(Field(list, "adapter"), "list");
                    Assert.StartsWith("(555) 000-1111  Today, ", Assert.Single(lines));
                }
            }
        }
    }
}
