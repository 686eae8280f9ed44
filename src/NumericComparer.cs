/*
 * Compares values by parsing their text as decimals, so "10" sorts after "9".
 */
namespace IdleMonitor
{
	public class NumericComparer : SortComparerBase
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

			decimal dx = new decimal(0);
			decimal dy = new decimal(0);

			// If either text fails to parse, the pair counts as equal, which leaves those items
			// unordered against each other.
			if (decimal.TryParse(x.ToString(), out dx) && decimal.TryParse(y.ToString(), out dy))
			{
				if (this.sortorder == IdleMonitor.SortOrder.Ascending)
				{
					return decimal.Compare(dx, dy);
				}
				else
				{
					return decimal.Compare(dy, dx);
				}
			}
			else
			{
				return 0;
			}
		}
	}
}
