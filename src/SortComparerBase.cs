namespace IdleMonitor
{
	/// <summary>
	/// Shared part of the column comparers: the sort direction, and the rule that an empty value
	/// sorts first when ascending and last when descending.
	/// </summary>
	public abstract class SortComparerBase : ISortComparer
	{
		protected IdleMonitor.SortOrder sortorder = IdleMonitor.SortOrder.Ascending;

		public IdleMonitor.SortOrder SortOrder
		{
			get { return this.sortorder; }
			set { this.sortorder = value; }
		}

		public abstract int Compare(object x, object y);

		protected bool HasEmptyValue(object x, object y)
		{
			return IsEmpty(x) || IsEmpty(y);
		}

		protected int CompareEmpty(object x, object y)
		{
			if (IsEmpty(x) && IsEmpty(y))
			{
				return 0;
			}

			int result = IsEmpty(x) ? -1 : 1;
			return this.sortorder == IdleMonitor.SortOrder.Ascending ? result : -result;
		}

		private static bool IsEmpty(object value)
		{
			return value == null || value.ToString().Length == 0;
		}
	}
}
