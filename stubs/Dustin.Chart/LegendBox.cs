// Stand-in for the Dustin.Chart pie chart library: draws a legend, a swatch and a text per item.
using System.Collections.Generic;
using System.Drawing;

namespace Dustin.Drawing
{
    public class TLegendItem
    {
        public TLegendItem(string text, Brush brush)
        {
            Text = text;
            Brush = brush;
        }

        public string Text { get; private set; }
        public Brush Brush { get; private set; }
    }

    public class TLegendItemArea
    {
        public List<TLegendItem> Items { get; set; }
        public PointF BaseLocation { get; set; }
    }

    public class TLegendTitle
    {
        public TLegendTitle()
        {
            Visible = true;
        }

        public bool Visible { get; set; }
    }

    /// <summary>
    /// Items one under another from ItemArea.BaseLocation, below a "Legend" title when it is
    /// visible, clipped to Size.
    /// </summary>
    public class TLegendBox
    {
        public TLegendBox()
        {
            ItemArea = new TLegendItemArea { Items = new List<TLegendItem>() };
            Title = new TLegendTitle();
        }

        public SizeF Size { get; set; }
        public TLegendItemArea ItemArea { get; private set; }
        public TLegendTitle Title { get; private set; }

        public void Draw(Graphics g, PointF location)
        {
            using (Font font = new Font(FontFamily.GenericSansSerif, 8.0f))
            {
                Region clip = g.Clip;
                g.SetClip(new RectangleF(location, Size));

                float x = location.X + ItemArea.BaseLocation.X;
                float y = location.Y + ItemArea.BaseLocation.Y;
                float rowHeight = font.GetHeight(g) + 2;
                if (Title.Visible)
                {
                    g.DrawString("Legend", font, Brushes.Black, x, y);
                    y += rowHeight;
                }
                foreach (TLegendItem item in ItemArea.Items)
                {
                    float swatch = rowHeight - 4;
                    g.FillRectangle(item.Brush, x, y + 2, swatch, swatch);
                    g.DrawRectangle(Pens.Gray, x, y + 2, swatch, swatch);
                    g.DrawString(item.Text, font, Brushes.Black, x + swatch + 4, y);
                    y += rowHeight;
                }

                g.Clip = clip;
            }
        }
    }
}
