/*
 * Compares values as strings in the inherited direction. Both values are cast to string, so inputs
 * of any other type throw InvalidCastException.
 */
namespace IdleMonitor
{
	public class StringComparer : SortComparerBase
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

			if (this.sortorder == IdleMonitor.SortOrder.Ascending)
			{
				return string.Compare((string)x, (string)y);
			}
			else
			{
				return string.Compare((string)y, (string)x);
			}
		}
	}
}
