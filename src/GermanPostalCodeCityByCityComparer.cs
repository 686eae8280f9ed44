namespace IdleMonitor
{
	public class GermanPostalCodeCityByCityComparer : SortComparerBase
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

			string sx = x.ToString();
			string sy = y.ToString();
			// Skips the first six characters, assumed to be a five-digit code plus separator; a
			// shorter string has no city and compares as empty text.
			sx = sx.Substring(System.Math.Min(6, sx.Length));
			sy = sy.Substring(System.Math.Min(6, sy.Length));

			if (this.sortorder == IdleMonitor.SortOrder.Ascending)
			{
				return string.Compare(sx, sy);
			}
			else
			{
				return string.Compare(sy, sx);
			}
		}
	}
}
