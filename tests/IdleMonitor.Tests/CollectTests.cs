/*
 * Drives a full collection from the main window against this machine. Three names are entered: two
 * reach this machine and one is unreachable. The test then checks the status bar, the list and
 * what a fresh Archive reads back from the same database.db.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;

namespace IdleMonitor.Tests
{
    public class CollectTests : ArchiveTest
    {
        [Fact]
        public void CollectStoresThisMachineUnderEachNameAndReportsAnotherMachine()
        {
            using (FormMain form = ShowMainForm())
            {
                form.textBoxComputers.Text = "localhost\r\nno-such-computer.invalid\r\n127.0.0.1";
                form.textBoxDomain.Text = "WORKGROUP";
                form.buttonCollect.PerformClick();

                // The unreachable name is reported in the status bar along with the RPC error
                // text, while the other names are still collected.
                Assert.Contains("no-such-computer.invalid: The RPC server is unavailable.", form.toolStripStatusLabel.Text);
                // The two local names are listed in an order other than the one they were entered
                // in, and each resolves to this host's name.
                Assert.Equal(new[] { "127.0.0.1", "localhost" }, Column(form.listViewComputers, 0));
                Assert.Equal(new[] { Dns.GetHostName(), Dns.GetHostName() }, Column(form.listViewComputers, 1));
            }

            // A new Archive over the same working directory reads what the click stored, so the
            // checks below see the database itself and not the form's state.
            Archive archive = new Archive();
            foreach (ArchiveComputerInformation computer in archive.GetComputerInformationArray())
            {
                Assert.True(computer.computerMemory > 0);
                List<ArchiveProcessInformation> processes = archive.GetProcessInformationArray(computer.computerId, DateTime.Today, DateTime.Today);
                Assert.True(processes.Count > 1);
                Assert.True(processes.Single(process => process.processName == "System Idle Process").kernelModeTime > 0);
                Assert.True(processes.Sum(process => process.userModeTime) > 0);
            }
        }
    }
}
