/*
 * Builds a per-computer CPU time report for a date range and saves it as one MHTML file in the
 * temp folder. Output drives the work. For each computer it pulls process records from the
 * archive, removes duplicates, sums kernel plus user time per process name and sorts that list
 * largest first. It then passes the list to OutputProcess, which appends an HTML section and a pie
 * chart PNG drawn by GetGraphBitmap. The html builder and bitmapFileList are instance state filled
 * across these calls, so a second Output on the same instance appends to the earlier HTML and
 * images. ToMhtmlFile attaches the HTML and images to a mail message and writes the text from
 * Mhtml.ToMhtml, after which the intermediate files are deleted.
 */
using Dustin.Chart.PieChart;
using Dustin.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Mail;
using System.Text;

namespace IdleMonitor
{
    internal class ReportMhtml
    {
        /// <summary>
        /// Collects the whole document across OutputHtmlHeader, OutputProcess and OutputHtmlFooter.
        /// Output writes it to disk once, after the footer has been appended.
        /// </summary>
        private StringBuilder html;
        /// <summary>
        /// Temp paths of the chart PNGs, one for each computer that got a section. Output attaches
        /// them to the MHTML and then deletes them.
        /// </summary>
        private List<String> bitmapFileList;

        /// <summary>
        /// Slice colours used by GetGraphBitmap in array order by slice index modulo the array
        /// length. Colours repeat once a chart has more slices than the array has entries.
        /// </summary>
        private Brush[] BRUSH_ARRAY = new Brush[] { 
            System.Drawing.Brushes.AliceBlue,
            System.Drawing.Brushes.AntiqueWhite,
            System.Drawing.Brushes.Aqua,
            System.Drawing.Brushes.Aquamarine,
            System.Drawing.Brushes.Azure,
            System.Drawing.Brushes.Beige,
            System.Drawing.Brushes.Bisque,
            System.Drawing.Brushes.Black,
            System.Drawing.Brushes.BlanchedAlmond,
            System.Drawing.Brushes.Blue,
            System.Drawing.Brushes.BlueViolet,
            System.Drawing.Brushes.Brown,
            System.Drawing.Brushes.BurlyWood,
            System.Drawing.Brushes.CadetBlue,
            System.Drawing.Brushes.Chartreuse,
            System.Drawing.Brushes.Chocolate,
            System.Drawing.Brushes.Coral,
            System.Drawing.Brushes.CornflowerBlue,
            System.Drawing.Brushes.Cornsilk,
            System.Drawing.Brushes.Crimson,
            System.Drawing.Brushes.Cyan,
            System.Drawing.Brushes.DarkBlue,
            System.Drawing.Brushes.DarkCyan,
            System.Drawing.Brushes.DarkGoldenrod,
            System.Drawing.Brushes.DarkGray,
            System.Drawing.Brushes.DarkGreen,
            System.Drawing.Brushes.DarkKhaki,
            System.Drawing.Brushes.DarkMagenta,
            System.Drawing.Brushes.DarkOliveGreen,
            System.Drawing.Brushes.DarkOrange,
            System.Drawing.Brushes.DarkOrchid,
            System.Drawing.Brushes.DarkRed,
            System.Drawing.Brushes.DarkSalmon,
            System.Drawing.Brushes.DarkSeaGreen,
            System.Drawing.Brushes.DarkSlateBlue,
            System.Drawing.Brushes.DarkSlateGray,
            System.Drawing.Brushes.DarkTurquoise,
            System.Drawing.Brushes.DarkViolet,
            System.Drawing.Brushes.DeepPink,
            System.Drawing.Brushes.DeepSkyBlue,
            System.Drawing.Brushes.DimGray,
            System.Drawing.Brushes.DodgerBlue,
            System.Drawing.Brushes.Firebrick,
            System.Drawing.Brushes.FloralWhite,
            System.Drawing.Brushes.ForestGreen,
            System.Drawing.Brushes.Fuchsia,
            System.Drawing.Brushes.Gainsboro,
            System.Drawing.Brushes.GhostWhite,
            System.Drawing.Brushes.Gold,
            System.Drawing.Brushes.Goldenrod,
            System.Drawing.Brushes.Gray,
            System.Drawing.Brushes.Green,
            System.Drawing.Brushes.GreenYellow,
            System.Drawing.Brushes.Honeydew,
            System.Drawing.Brushes.HotPink,
            System.Drawing.Brushes.IndianRed,
            System.Drawing.Brushes.Indigo,
            System.Drawing.Brushes.Ivory,
            System.Drawing.Brushes.Khaki,
            System.Drawing.Brushes.Lavender,
            System.Drawing.Brushes.LavenderBlush,
            System.Drawing.Brushes.LawnGreen,
            System.Drawing.Brushes.LemonChiffon,
            System.Drawing.Brushes.LightBlue,
            System.Drawing.Brushes.LightCoral,
            System.Drawing.Brushes.LightCyan,
            System.Drawing.Brushes.LightGoldenrodYellow,
            System.Drawing.Brushes.LightGray,
            System.Drawing.Brushes.LightGreen,
            System.Drawing.Brushes.LightPink,
            System.Drawing.Brushes.LightSalmon,
            System.Drawing.Brushes.LightSeaGreen,
            System.Drawing.Brushes.LightSkyBlue,
            System.Drawing.Brushes.LightSlateGray,
            System.Drawing.Brushes.LightSteelBlue,
            System.Drawing.Brushes.LightYellow,
            System.Drawing.Brushes.Lime,
            System.Drawing.Brushes.LimeGreen,
            System.Drawing.Brushes.Linen,
            System.Drawing.Brushes.Magenta,
            System.Drawing.Brushes.Maroon,
            System.Drawing.Brushes.MediumAquamarine,
            System.Drawing.Brushes.MediumBlue,
            System.Drawing.Brushes.MediumOrchid,
            System.Drawing.Brushes.MediumPurple,
            System.Drawing.Brushes.MediumSeaGreen,
            System.Drawing.Brushes.MediumSlateBlue,
            System.Drawing.Brushes.MediumSpringGreen,
            System.Drawing.Brushes.MediumTurquoise,
            System.Drawing.Brushes.MediumVioletRed,
            System.Drawing.Brushes.MidnightBlue,
            System.Drawing.Brushes.MintCream,
            System.Drawing.Brushes.MistyRose,
            System.Drawing.Brushes.Moccasin,
            System.Drawing.Brushes.NavajoWhite,
            System.Drawing.Brushes.Navy,
            System.Drawing.Brushes.OldLace,
            System.Drawing.Brushes.Olive,
            System.Drawing.Brushes.OliveDrab,
            System.Drawing.Brushes.Orange,
            System.Drawing.Brushes.OrangeRed,
            System.Drawing.Brushes.Orchid,
            System.Drawing.Brushes.PaleGoldenrod,
            System.Drawing.Brushes.PaleGreen,
            System.Drawing.Brushes.PaleTurquoise,
            System.Drawing.Brushes.PaleVioletRed,
            System.Drawing.Brushes.PapayaWhip,
            System.Drawing.Brushes.PeachPuff,
            System.Drawing.Brushes.Peru,
            System.Drawing.Brushes.Pink,
            System.Drawing.Brushes.Plum,
            System.Drawing.Brushes.PowderBlue,
            System.Drawing.Brushes.Purple,
            System.Drawing.Brushes.Red,
            System.Drawing.Brushes.RosyBrown,
            System.Drawing.Brushes.RoyalBlue,
            System.Drawing.Brushes.SaddleBrown,
            System.Drawing.Brushes.Salmon,
            System.Drawing.Brushes.SandyBrown,
            System.Drawing.Brushes.SeaGreen,
            System.Drawing.Brushes.SeaShell,
            System.Drawing.Brushes.Sienna,
            System.Drawing.Brushes.Silver,
            System.Drawing.Brushes.SkyBlue,
            System.Drawing.Brushes.SlateBlue,
            System.Drawing.Brushes.SlateGray,
            System.Drawing.Brushes.Snow,
            System.Drawing.Brushes.SpringGreen,
            System.Drawing.Brushes.SteelBlue,
            System.Drawing.Brushes.Tan,
            System.Drawing.Brushes.Teal,
            System.Drawing.Brushes.Thistle,
            System.Drawing.Brushes.Tomato,
            System.Drawing.Brushes.Transparent,
            System.Drawing.Brushes.Turquoise,
            System.Drawing.Brushes.Violet,
            System.Drawing.Brushes.Wheat,
            System.Drawing.Brushes.White,
            System.Drawing.Brushes.WhiteSmoke,
            System.Drawing.Brushes.Yellow,
            System.Drawing.Brushes.YellowGreen,
        };

        public ReportMhtml()
        {
            html = new StringBuilder();
            bitmapFileList = new List<String>();
        }

        /// <summary>
        /// Returns the path of a new .mht file in the temp folder. Only the intermediate HTML and
        /// PNG files are removed here, so the returned file is left for the caller.
        /// </summary>
        public string Output(Archive archive, DateTime startDate, DateTime endDate)
        {
            // Truncating to midnight turns both bounds into whole dates before they go to the
            // archive query and into the header.
            startDate = startDate.Date;
            endDate = endDate.Date;

            OutputHtmlHeader(startDate, endDate);

            List<ArchiveComputerInformation> computerInfoList = archive.GetComputerInformationArray();
            foreach (ArchiveComputerInformation computerInfo in computerInfoList)
            {
                // Records are fetched separately for each computer, so times from different
                // machines are never mixed in one table.
                List<ArchiveProcessInformation> procInfoList = archive.GetProcessInformationArray(computerInfo.computerId, startDate, endDate);

                // 同じ名前、同じpidのプロセスは重複しているので削除
                List<ArchiveProcessInformation> uniqueProcInfoList = new List<ArchiveProcessInformation>();
                foreach (ArchiveProcessInformation procInfo in procInfoList)
                {
                    // Contains relies on the record type's own equality, so that type decides what
                    // counts as a duplicate. This linear search runs once per record.
                    if (!uniqueProcInfoList.Contains(procInfo))
                    {
                        uniqueProcInfoList.Add(procInfo);
                    }
                }

                // Userプロセス＋Kernelプロセスのプロセス名毎Time集計
                Dictionary<string, ProcessTimeInfo> procNameMap = new Dictionary<string, ProcessTimeInfo>();
                foreach (ArchiveProcessInformation procInfo in uniqueProcInfoList)
                {
                    if (!procNameMap.ContainsKey(procInfo.processName))
                    {
                        procNameMap.Add(procInfo.processName, new ProcessTimeInfo(procInfo.processName));
                    }
                    // Records with the same name but different pids merge into one row. For
                    // example, kernel 30 + user 70 and kernel 10 + user 40 give a Time of 150.
                    procNameMap[procInfo.processName].Time += (procInfo.kernelModeTime + procInfo.userModeTime);
                }

                List<ProcessTimeInfo> procTimeInfoList = new List<ProcessTimeInfo>();
                foreach (ProcessTimeInfo procTimeInfo in procNameMap.Values)
                {
                    procTimeInfoList.Add(procTimeInfo);
                }
                // Sort uses ProcessTimeInfo.CompareTo, which orders by ascending time, and Reverse
                // makes the list largest first. The busiest process therefore heads both the table
                // and the chart. List.Sort is unstable, so entries with equal times have no fixed
                // order.
                procTimeInfoList.Sort();
                procTimeInfoList.Reverse();

                // A computer whose list has one entry or none gets no section, and its chart is
                // never drawn.
                OutputProcess(computerInfo, procTimeInfoList);
            }
            OutputHtmlFooter();

            // Mhtmlデータ出力
            string htmlFilePath = Path.GetTempPath() + Path.GetRandomFileName() + ".html";
            {
                // Uses Encoding.Default, the same encoding used below when ToMhtmlFile writes the
                // .mht file.
                StreamWriter writer = new StreamWriter(new FileStream(htmlFilePath, FileMode.Create), Encoding.Default);
                writer.Write(html.ToString());
                writer.Close();
            }

            // The image paths are the ones collected by OutputProcess; the HTML refers to them by
            // file name only, which is how the archive links each image to its part.
            string mhtmlFilePath = ToMhtmlFile(htmlFilePath, bitmapFileList);

            // Cleanup errors are swallowed so that the report path is still returned. The deletes
            // share one try block, so if the HTML delete fails, no image is deleted.
            try
            {
                File.Delete(htmlFilePath);
                foreach (string bitmapFilePath in bitmapFileList)
                {
                    File.Delete(bitmapFilePath);
                }
            }
            catch
            { }

            return mhtmlFilePath;
        }

        /// <summary>
        /// Uses a MailMessage only as a container. The HTML is the first attachment, each PNG
        /// follows as image/png, and the text that Mhtml.ToMhtml produces from the message is saved
        /// as the .mht file.
        /// </summary>
        private string ToMhtmlFile(string htmlFile, List<string> bitmapFileList)
        {
            MailMessage mail = new MailMessage("sender@report.example", "recipient@report.example");
            mail.Subject = "Idle Monitor Report";

            mail.Attachments.Add(new Attachment(htmlFile, "text/html"));
            foreach (string bitmapFilePath in bitmapFileList)
            {
                mail.Attachments.Add(new Attachment(bitmapFilePath, "image/png"));
            }

            string mhtmlFilePath = Path.GetTempPath() + Path.GetRandomFileName() + ".mht";
            {
                StreamWriter writer = new StreamWriter(new FileStream(mhtmlFilePath, FileMode.Create), Encoding.Default);
                writer.Write(Mhtml.ToMhtml(mail));
                writer.Close();
                // The attachments keep their files open until the message is disposed. This must
                // happen before Output tries to delete those files.
                mail.Dispose();

                return mhtmlFilePath;
            }
        }

        /// <summary>
        /// Opens HTML and BODY, which OutputHtmlFooter closes, and prints the range as two
        /// yyyy/MM/dd dates joined by ～. In a custom format the '/' becomes the current culture's
        /// date separator.
        /// </summary>
        private void OutputHtmlHeader(DateTime startDate, DateTime endDate)
        {
            html.Append("<HTML>\n");
            html.Append("<HEAD>\n");
            html.Append("<TITLE>Idle Monitor Report</TITLE>\n");
            html.Append("</HEAD>\n");
            html.Append("<BODY>\n");

            html.Append("<H1>\n");
            html.Append("Idle Monitor Report");
            html.Append("</H1>\n");

            html.Append("<H3>\n");
            html.Append("(");
            html.Append(startDate.ToString("yyyy/MM/dd"));
            html.Append("～");
            html.Append(endDate.ToString("yyyy/MM/dd"));
            html.Append(")");
            html.Append("</H3>\n");
        }

        /// <summary>
        /// Appends one section for a computer: a heading with its name and IP, then a table. The
        /// table's first row also holds a cell spanning every row that shows the chart image.
        /// </summary>
        private void OutputProcess(ArchiveComputerInformation computerInformation, List<ProcessTimeInfo> processTimeInfoList)
        {
            // Idle Process しか取得できなかった場合は出力しない
            if (processTimeInfoList.Count <= 1)
            {
                // Returning here writes no section, draws no chart and adds nothing to
                // bitmapFileList.
                return;
            }

            // The total includes System Idle Process, so the table percentages are shares of all
            // recorded time, idle included. If every Time is zero, the division below gives NaN.
            long totalTime = 0;
            foreach (ProcessTimeInfo procTimeInfo in processTimeInfoList)
            {
                totalTime += procTimeInfo.Time;
            }

            // The chart path is recorded before any HTML is written, so the section and its
            // attachment always come as a pair.
            string bitmapFilePath = GetGraphBitmap(processTimeInfoList);
            bitmapFileList.Add(bitmapFilePath);

            html.Append("<HR>\n");

            html.Append("<H3>\n");
            html.Append(computerInformation.computerName);
            html.Append(" (");
            html.Append(computerInformation.computerIp);
            html.Append(")");
            html.Append("</H3>\n");

            html.Append("<TABLE border=1>\n");

            html.Append("<TR>\n");
            html.Append("<TD bgcolor=\"#CCCCFF\">");
            html.Append("Processs Name");
            html.Append("</TD>\n");
            html.Append("<TD bgcolor=\"#CCCCFF\">");
            html.Append("CPU % Usage");
            html.Append("</TD>\n");

            html.Append("<TD rowspan=");
            // The span covers the header row plus one row per process. For example, 5 processes
            // give rowspan=6, so the image cell runs the full height of the table.
            html.Append(1 + processTimeInfoList.Count);
            html.Append(" valign=\"top\">\n");

            html.Append("<img src=\"");
            html.Append(Path.GetFileName(bitmapFilePath));
            html.Append("\"/>");
            html.Append("</TD>\n");

            html.Append("</TR>\n");

            foreach (ProcessTimeInfo procTimeInfo in processTimeInfoList)
            {
                html.Append("<TR>\n");
                html.Append("<TD>");
                // Process names are appended exactly as the archive returns them.
                html.Append(procTimeInfo.Name);
                html.Append("</TD>\n");
                html.Append("<TD>");
                // The format pads to at least two integer digits. For example, a Time of 7 out of
                // 400 gives 01.7500 %, and a single full share prints as 100.0000 %.
                html.Append(string.Format("{0:00.0000} %", 100.0 * procTimeInfo.Time / totalTime));
                html.Append("</TD>\n");
                html.Append("</TR>\n");
            }
            html.Append("</TABLE>\n");
        }

        /// <summary>
        /// Draws a 640×800 image that holds a 480×480 pie placed at y=160 and a legend box at
        /// x=500. The image is saved as a PNG under a new random temp name, and that path is
        /// returned.
        /// </summary>
        private string GetGraphBitmap(List<ProcessTimeInfo> processTimeInfoList)
        {
            Bitmap bitmap = new Bitmap(640, 800);
            string bitmapFilePath = Path.GetTempPath() + Path.GetRandomFileName() + ".png";

            // Bitmap は保存後に Dispose する。
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                TPieChart pie = new TPieChart();
                pie.Size = new SizeF(480.0f, 480.0f);
                pie.StartAngle = -90;
                // i counts only the slices actually added, so after idle is skipped the colours
                // still start from the first brush.
                int i = 0;
                foreach (ProcessTimeInfo info in processTimeInfoList)
                {
                    // Idle is left out by exact name match, so the slices show shares of non-idle
                    // time only, unlike the table percentages.
                    if (info.Name == "System Idle Process")
                    {
                        continue;
                    }

                    pie.Data.Add(
                        new TPieData(
                        info.Time,
                        info.Name,
                        BRUSH_ARRAY[((i++) % BRUSH_ARRAY.Length)]));
                }
                pie.Draw(g, new PointF(0, 160));

                TLegendBox lb = new TLegendBox();
                lb.Size = new SizeF(110.0f, 780.0f);
                // The legend items come from the pie after all its data has been added, so they
                // match the drawn slices.
                lb.ItemArea.Items = pie.GetLegendItems();
                lb.ItemArea.BaseLocation = new System.Drawing.PointF(5, 5);
                lb.Title.Visible = false;
                lb.Draw(g, new PointF(500, 10));

                // The image is saved after every draw call while the Graphics is still open. The
                // bitmap itself is disposed after the using block ends.
                bitmap.Save(bitmapFilePath, ImageFormat.Png);
            }
            bitmap.Dispose();

            return bitmapFilePath;
        }

        private void OutputHtmlFooter()
        {
            html.Append("</BODY>\n");
            html.Append("</HTML>\n");
        }
    }
}
