// Stand-in for the Dustin.Chart pie chart library: draws the pie's slices with System.Drawing.
using Dustin.Drawing;
using System.Collections.Generic;
using System.Drawing;

namespace Dustin.Chart.PieChart
{
    public class TPieData
    {
        public TPieData(double value, string text, Brush brush)
        {
            Value = value;
            Text = text;
            Brush = brush;
        }

        public double Value { get; private set; }
        public string Text { get; private set; }
        public Brush Brush { get; private set; }
    }

    /// <summary>
    /// Slices in proportion to their values, from StartAngle clockwise, within Size.
    /// </summary>
    public class TPieChart
    {
        public TPieChart()
        {
            Data = new List<TPieData>();
        }

        public SizeF Size { get; set; }
        public float StartAngle { get; set; }
        public List<TPieData> Data { get; private set; }

        public void Draw(Graphics g, PointF location)
        {
            double total = 0;
            foreach (TPieData data in Data)
            {
                total += data.Value;
            }
            if (total <= 0)
            {
                return;
            }

            RectangleF bounds = new RectangleF(location, Size);
            float angle = StartAngle;
            foreach (TPieData data in Data)
            {
                float sweep = (float)(360.0 * data.Value / total);
                if (sweep > 0)
                {
                    g.FillPie(data.Brush, bounds.X, bounds.Y, bounds.Width, bounds.Height, angle, sweep);
                    g.DrawPie(Pens.Gray, bounds.X, bounds.Y, bounds.Width, bounds.Height, angle, sweep);
                }
                angle += sweep;
            }
        }

        public List<TLegendItem> GetLegendItems()
        {
            List<TLegendItem> items = new List<TLegendItem>();
            foreach (TPieData data in Data)
            {
                items.Add(new TLegendItem(data.Text, data.Brush));
            }
            return items;
        }
    }
}
