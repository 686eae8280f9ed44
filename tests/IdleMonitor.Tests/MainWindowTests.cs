/*
 * Tests the archive schema and the computer list of the main window. Each test starts in an empty
 * working directory from ArchiveTest, so database.db is either missing or, in the rebuild test,
 * written by the test itself before Archive opens it. Rows are put in with SetComputer and read
 * back through GetComputerInformationArray or through the list's cells.
 */
using System;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IdleMonitor.Tests
{
    public class MainWindowTests : ArchiveTest
    {
        [Fact]
        public void CreateTables_MakesTheTablesOnAFreshDatabase()
        {
            Archive archive = NewArchive();
            archive.SetComputer("10.0.0.1", "pc1", "Windows", "SP1", "cpu", 1024, 5, 50, new DateTime(2026, 3, 5, 10, 0, 0));

            ArchiveComputerInformation computer = Assert.Single(archive.GetComputerInformationArray());
            Assert.Equal("pc1", computer.computerName);
            // The last-update time comes back equal to the second it was stored with.
            Assert.Equal(new DateTime(2026, 3, 5, 10, 0, 0), computer.computerLastUpdate);
        }

        [Fact]
        public void CreateTables_RebuildsAnOlderVersion()
        {
            // Writes a database with version 0 and a computer row straight through SQLite, before
            // Archive touches the file.
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=database.db"))
            {
                conn.Open();
                using (SQLiteCommand command = conn.CreateCommand())
                {
                    command.CommandText = "CREATE TABLE version (ver INTEGER PRIMARY KEY); INSERT INTO version (ver) VALUES (0);"
                        + "CREATE TABLE computer (id INTEGER PRIMARY KEY, ip TEXT); INSERT INTO computer (ip) VALUES ('old');";
                    command.ExecuteNonQuery();
                }
            }

            Archive archive = NewArchive();

            // The old row no longer appears, so CreateTables replaced the version 0 tables and did
            // not keep their data.
            Assert.Empty(archive.GetComputerInformationArray());
            archive.SetComputer("10.0.0.1", "pc1", "Windows", "", "cpu", 1024, 5, 50, DateTime.Now);
            Assert.Single(archive.GetComputerInformationArray());
        }

        [Fact]
        public void TheListIsFilledFromTheArchiveOnLoad()
        {
            Archive archive = NewArchive();
            archive.SetComputer("10.0.0.2", "pc2", "Windows 7", "SP1", "Core i5", 4096, 12, 34, new DateTime(2026, 3, 5, 10, 0, 0));
            archive.SetComputer("10.0.0.1", "pc1", "Windows XP", "SP3", "Pentium", 512, 1, 2, new DateTime(2026, 3, 5, 11, 0, 0));
            // Null memory and null numbers are stored and show as empty cells, as column 5 below
            // shows.
            archive.SetComputer("10.0.0.3", "pc3", "Windows 7", "", "Core i5", null, null, null, new DateTime(2026, 3, 5, 12, 0, 0));

            using (FormMain form = ShowMainForm())
            {
                // Rows are inserted as pc2, pc1, pc3 with rising update times, but the list shows
                // them in IP order.
                Assert.Equal(new[] { "10.0.0.1", "10.0.0.2", "10.0.0.3" }, Column(form.listViewComputers, 0));
                Assert.Equal(new[] { "512", "4096", "" }, Column(form.listViewComputers, 5));
                // A row's nine cells in column order. The last one is the update time in the
                // current culture's ToString form.
                Assert.Equal(new[] { "10.0.0.2", "pc2", "Windows 7", "SP1", "Core i5", "4096", "12", "34", new DateTime(2026, 3, 5, 10, 0, 0).ToString() },
                    form.listViewComputers.Items[1].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text).ToArray());
            }
        }

        [Fact]
        public void AHeaderClickSortsByNumberAndASecondClickFlips()
        {
            Archive archive = NewArchive();
            archive.SetComputer("a", "pc-a", "", "", "", 10, 0, 0, DateTime.Now);
            archive.SetComputer("b", "pc-b", "", "", "", 9, 0, 0, DateTime.Now);
            archive.SetComputer("c", "pc-c", "", "", "", 100, 0, 0, DateTime.Now);

            using (FormMain form = ShowMainForm())
            {
                // Column 5 holds the memory. Text order would give "10", "100", "9"; the numeric
                // sort gives 9, 10, 100, and a second click on the same header reverses it.
                ClickHeader(form.listViewComputers, 5);
                Assert.Equal(new[] { "9", "10", "100" }, Column(form.listViewComputers, 5));

                ClickHeader(form.listViewComputers, 5);
                Assert.Equal(new[] { "100", "10", "9" }, Column(form.listViewComputers, 5));
            }
        }
    }
}
