/*
 * Orders values by parsing their text as DateTime, in the inherited direction. Empty values go to
 * the base class, and a pair that fails to parse counts as equal.
 */
namespace IdleMonitor
{
	public class DateComparer : SortComparerBase
	{
		public override int Compare(object x, object y)
		{
			if (this.sortorder == IdleMonitor.SortOrder.None)
			{
				return 0;
			}

			if (this.HasEmptyValue(x, y))
			{
				return this.CompareEmpty(x, y);
			}

			System.DateTime dx = System.DateTime.MinValue;
			System.DateTime dy = System.DateTime.MinValue;

			if (System.DateTime.TryParse(x.ToString(), out dx) && System.DateTime.TryParse(y.ToString(), out dy))
			{
				if (this.sortorder == IdleMonitor.SortOrder.Ascending)
				{
					return System.DateTime.Compare(dx, dy);
				}
				else
				{
					return System.DateTime.Compare(dy, dx);
				}
			}
			else
			{
				return 0;
			}
		}
	}
}
