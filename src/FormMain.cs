/*
 * Drives the main window. On load it calls the archive's table setup and then fills the list from
 * the archive. Collect reads each computer named in the box over WMI. It stores one computer row
 * and one row per running process, all under a single timestamp, and then refills the list. Report
 * passes the two picker dates to ReportMhtml and shows the text it returns on the status line.
 * Clicking a column header sorts the list through ColumnSorter, which uses that column's own
 * comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;

namespace IdleMonitor
{
    /// <summary>
    /// Main window: collects the computers' figures over WMI into the archive, lists the archived
    /// computers, and writes the report.
    /// </summary>
    public partial class FormMain : Form
    {
        /// <summary>
        /// Collect, the list and the report all use this one archive for as long as the form
        /// exists.
        /// </summary>
        private readonly Archive archive = new Archive();

        // One comparer per column of the list, in the order of the columns.
        private readonly ISortComparer[] columnComparers = new ISortComparer[] {
            new StringComparer(),   // IP
            new StringComparer(),   // Name
            new StringComparer(),   // OS
            new StringComparer(),   // SP
            new StringComparer(),   // CPU
            new NumericComparer(),  // Memory
            new NumericComparer(),  // CPU %
            new NumericComparer(),  // Memory %
            new DateComparer(),     // Last update
        };
        /// <summary>
        /// -1 matches no column. The first click on any column therefore keeps that comparer's
        /// current direction, which starts as Ascending, instead of flipping it.
        /// </summary>
        private int sortColumn = -1;

        public FormMain()
        {
            InitializeComponent();
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            archive.CreateTables();
            // The list reads the archive, so this call must come after the table setup.
            FillList();
        }

        private void FillList()
        {
            listViewComputers.BeginUpdate();
            // Clearing first lets each refill show every archived computer once. BeginUpdate and
            // EndUpdate stop a redraw for every added row.
            listViewComputers.Items.Clear();
            foreach (ArchiveComputerInformation info in archive.GetComputerInformationArray())
            {
                // These cells must stay in the same order as the columns and as columnComparers,
                // because a column's index selects both its cell and its comparer.
                listViewComputers.Items.Add(new ListViewItem(new string[] {
                    info.computerIp,
                    info.computerName,
                    info.computerOs,
                    info.computerSp,
                    info.computerCpu,
                    info.computerMemory.ToString(),
                    info.computerCpuUsageRate.ToString(),
                    info.computerMemoryUsageRate.ToString(),
                    info.computerLastUpdate.ToString(),
                }));
            }
            listViewComputers.EndUpdate();
        }

        /// <summary>
        /// Sorts by the clicked column; a second click on the same column flips its order.
        /// </summary>
        private void listViewComputers_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Each column keeps the same comparer object, so its direction is remembered. Example:
            // click IP gives ascending, IP again gives descending, Memory gives ascending, and IP
            // once more stays descending.
            ISortComparer comparer = columnComparers[e.Column];
            if (e.Column == sortColumn)
            {
                comparer.SortOrder = comparer.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            }
            sortColumn = e.Column;
            // A new sorter is assigned on every click, and assigning it makes the ListView sort
            // again.
            listViewComputers.ListViewItemSorter = new ColumnSorter(e.Column, comparer);
        }

        /// <summary>
        /// Collects each computer of the box in turn; one that fails puts its error on the status
        /// line and the rest go on.
        /// </summary>
        private void buttonCollect_Click(object sender, EventArgs e)
        {
            List<string> errors = new List<string>();
            foreach (string line in textBoxComputers.Lines)
            {
                string computer = line.Trim();
                // Lines that are blank or hold only spaces are skipped.
                if (computer.Length == 0)
                {
                    continue;
                }

                try
                {
                    Collect(computer);
                }
                catch (Exception ex)
                {
                    // Catching each computer's failure here lets the remaining computers still be
                    // collected.
                    errors.Add(computer + ": " + ex.Message);
                }
            }
            // When no computer failed, this writes an empty string and clears the errors of any
            // earlier run.
            toolStripStatusLabel.Text = string.Join("  ", errors);
            // The list is refilled even after failures, so computers that succeeded still show.
            FillList();
        }

        private void Collect(string computer)
        {
            WmiInformation wmi = new WmiInformation();
            // root\cimv2 is the WMI namespace that holds the Win32_ classes. The credentials come
            // from the text boxes as typed.
            wmi.Connect(computer, textBoxDomain.Text, textBoxUser.Text, textBoxPassword.Text, "root\\cimv2");

            // Only the first instance returned is used, so on a machine with several processors
            // only the first one's name and load are stored.
            Dictionary<string, object> os = wmi.GetWmiInfoList("Win32_OperatingSystem",
                "CSName", "Caption", "CSDVersion", "TotalVisibleMemorySize", "FreePhysicalMemory")[0];
            Dictionary<string, object> processor = wmi.GetWmiInfoList("Win32_Processor", "Name", "LoadPercentage")[0];
            ManagementObjectCollection processes = wmi.GetWmiManagement("Win32_Process", null);

            // Memory figures come in KB.
            long totalMemory = Convert.ToInt64(os["TotalVisibleMemorySize"]);
            // Example: a total of 8388608 KB with 2097152 KB free stores 8192 as memory and
            // (6291456*100)/8388608 = 75 as the memory percentage. Integer division truncates
            // both. A total of zero throws DivideByZeroException, which is then reported as this
            // computer's error.
            long freeMemory = Convert.ToInt64(os["FreePhysicalMemory"]);
            // The computer row and all of its process rows share this one timestamp.
            DateTime now = DateTime.Now;
            archive.SetComputer(
                computer,
                (string)os["CSName"],
                (string)os["Caption"],
                (string)os["CSDVersion"],
                (string)processor["Name"],
                (int)(totalMemory / 1024),
                Convert.ToInt32(processor["LoadPercentage"]),
                (int)((totalMemory - freeMemory) * 100 / totalMemory),
                now);
            foreach (ManagementObject process in processes)
            {
                // The process id is stored as text because WMI gives it as a number.
                // ArchiveProcessInformation compares name and id as strings.
                archive.InsertProcess(
                    computer,
                    now,
                    (string)process["Name"],
                    process["ProcessId"].ToString(),
                    Convert.ToInt64(process["KernelModeTime"]),
                    Convert.ToInt64(process["UserModeTime"]));
            }

            wmi.Close();
        }

        private void buttonReport_Click(object sender, EventArgs e)
        {
            // The status line shows whatever text Output returns.
            toolStripStatusLabel.Text = new ReportMhtml().Output(archive, dateTimePickerStart.Value, dateTimePickerEnd.Value);
        }

        /// <summary>
        /// Hands the two rows' cell texts of one column to that column's comparer.
        /// </summary>
        private class ColumnSorter : IComparer
        {
            private readonly int column;
            private readonly IComparer comparer;

            public ColumnSorter(int column, IComparer comparer)
            {
                this.column = column;
                this.comparer = comparer;
            }

            public int Compare(object x, object y)
            {
                // The comparer receives the two cells' display texts, not the underlying values,
                // so NumericComparer and DateComparer are given strings.
                return comparer.Compare(((ListViewItem)x).SubItems[column].Text, ((ListViewItem)y).SubItems[column].Text);
            }
        }
    }
}
