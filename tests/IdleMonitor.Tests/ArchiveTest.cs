using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The tests share the process's working directory and the display, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IdleMonitor.Tests
{
    /// <summary>
    /// Runs each test in a fresh working directory, since the archive is database.db in the
    /// current directory.
    /// </summary>
    public abstract class ArchiveTest : IDisposable
    {
        private readonly string previousDirectory = Environment.CurrentDirectory;

        protected ArchiveTest()
        {
            string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
            Environment.CurrentDirectory = directory;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previousDirectory;
        }

        internal static Archive NewArchive()
        {
            Archive archive = new Archive();
            archive.CreateTables();
            return archive;
        }

        /// <summary>
        /// Shows the main window as the program does, which loads it.
        /// </summary>
        internal static FormMain ShowMainForm()
        {
            FormMain form = new FormMain();
            form.Show();
            Application.DoEvents();
            return form;
        }

        internal static string[] Column(ListView list, int column)
        {
            return list.Items.Cast<ListViewItem>().Select(item => item.SubItems[column].Text).ToArray();
        }

        /// <summary>
        /// A click on a column header, raised through the list's own ColumnClick event.
        /// </summary>
        internal static void ClickHeader(ListView list, int column)
        {
            typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(list, new object[] { new ColumnClickEventArgs(column) });
        }
    }
}
