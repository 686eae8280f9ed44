/*
 * Tests the MHTML report: its sections, pictures and percentages, and the day range that feeds it.
 * Data comes either from a real collection through the main window or from rows put into a fresh
 * Archive. The Html helper takes the first MIME part of the written file and decodes it from
 * base64, so the assertions can look at the page's HTML.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace IdleMonitor.Tests
{
    public class ReportTests : ArchiveTest
    {
        [Fact]
        public void TheReportButtonWritesASectionAndAPicturePerComputer()
        {
            string mhtml;
            using (FormMain form = ShowMainForm())
            {
                form.textBoxComputers.Text = "localhost\r\n127.0.0.1";
                form.buttonCollect.PerformClick();
                form.buttonReport.PerformClick();
                // After the report is written, the status bar holds the path of the .mht file.
                mhtml = File.ReadAllText(form.toolStripStatusLabel.Text);
            }

            // One PNG part per collected computer.
            Assert.Equal(2, Regex.Matches(mhtml, "Content-Type: image/png").Count);
            string[] sections = Html(mhtml).Split(new[] { "<HR>" }, StringSplitOptions.None).Skip(1).ToArray();
            Assert.Equal(2, sections.Length);
            Assert.Contains("(127.0.0.1)", sections[0]);
            Assert.Contains("(localhost)", sections[1]);
            foreach (string section in sections)
            {
                // Each section's shares are read with a dot as the decimal mark and must add up to
                // 100 % within 0.01 for rounding.
                double total = Regex.Matches(section, @"<TD>([0-9.]+) %</TD>").Cast<Match>()
                    .Sum(share => double.Parse(share.Groups[1].Value, CultureInfo.InvariantCulture));
                Assert.InRange(total, 99.99, 100.01);
            }
        }

        [Fact]
        public void EachProcessCountsOnceWithItsNewestTimesAndLoneProcessesGetNoSection()
        {
            Archive archive = NewArchive();
            DateTime day = new DateTime(2026, 3, 5);
            archive.SetComputer("10.0.0.1", "busy", "", "", "", 1, 0, 0, day);
            archive.InsertProcess("10.0.0.1", day.AddHours(10), "System Idle Process", "0", 100, 0);
            archive.InsertProcess("10.0.0.1", day.AddHours(10), "app", "42", 50, 50);
            archive.InsertProcess("10.0.0.1", day.AddHours(11), "System Idle Process", "0", 300, 0);
            // Only the 11:00 rows count: idle 300 + 0 = 300 and app 60 + 40 = 100, out of 400,
            // which gives 75 % and 25 %. Summing both hours would instead give 400 of 600, about
            // 66.67 %.
            archive.InsertProcess("10.0.0.1", day.AddHours(11), "app", "42", 60, 40);
            archive.SetComputer("10.0.0.2", "idle", "", "", "", 1, 0, 0, day);
            archive.InsertProcess("10.0.0.2", day.AddHours(10), "System Idle Process", "0", 100, 0);
            // This computer has only the idle process, so it gets no section.
            archive.InsertProcess("10.0.0.2", day.AddHours(11), "System Idle Process", "0", 200, 0);

            string html = Html(File.ReadAllText(new ReportMhtml().Output(archive, day, day)));

            // Cells are separated by "\n", and shares are written with four decimals.
            Assert.Contains("<TD>System Idle Process</TD>\n<TD>75.0000 %</TD>", html);
            Assert.Contains("<TD>app</TD>\n<TD>25.0000 %</TD>", html);
            Assert.DoesNotContain("(10.0.0.2)", html);
        }

        [Fact]
        public void ARangeSelectsWholeDaysInTimeOrderAcrossMonthAndYearEnds()
        {
            Archive archive = NewArchive();
            archive.SetComputer("10.0.0.1", "pc", "", "", "", 1, 0, 0, DateTime.Now);
            int id = archive.GetComputerInformationArray()[0].computerId;
            // The dates lie just either side of the end of November, of December and of the year.
            foreach (DateTime date in new[] {
                new DateTime(2026, 11, 30, 23, 59, 59), new DateTime(2026, 12, 1), new DateTime(2026, 12, 15, 12, 0, 0),
                new DateTime(2026, 12, 31, 23, 59, 59), new DateTime(2027, 1, 1), new DateTime(2027, 1, 2) })
            {
                archive.InsertProcess("10.0.0.1", date, "app", "1", 1, 1);
            }

            // Both range ends are whole days: 30 November 23:59:59 and 1 January fall outside,
            // while 31 December 23:59:59 is inside. Results come newest first.
            Assert.Equal(new[] { new DateTime(2026, 12, 31, 23, 59, 59), new DateTime(2026, 12, 15, 12, 0, 0), new DateTime(2026, 12, 1) },
                archive.GetProcessInformationArray(id, new DateTime(2026, 12, 1), new DateTime(2026, 12, 31)).Select(process => process.date));
            // A range across the year end keeps both days and leaves out 2 January.
            Assert.Equal(new[] { new DateTime(2027, 1, 1), new DateTime(2026, 12, 31, 23, 59, 59) },
                archive.GetProcessInformationArray(id, new DateTime(2026, 12, 31), new DateTime(2027, 1, 1)).Select(process => process.date));
        }

        /// <summary>
        /// The page of an .mht: its first part, decoded from base64.
        /// </summary>
        private static string Html(string mhtml)
        {
            // The boundary comes from the Content-Type header. Piece 0 of the split is the text
            // before the first boundary, so piece 1 is the first part. Its body starts after the
            // blank line that ends the part's headers.
            string boundary = Regex.Match(mhtml, "boundary=\"([^\"]+)\"").Groups[1].Value;
            string part = mhtml.Split(new[] { "--" + boundary }, StringSplitOptions.None)[1];
            string body = part.Substring(part.IndexOf("\r\n\r\n", StringComparison.Ordinal));
            return Encoding.UTF8.GetString(Convert.FromBase64String(body.Trim()));
        }
    }
}
