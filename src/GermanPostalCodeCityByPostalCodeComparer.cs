namespace IdleMonitor
{
	public class GermanPostalCodeCityByPostalCodeComparer : NumericComparer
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
			// Takes the leading five characters, or the whole of a shorter string, as the postal
			// code and sorts them numerically through the base comparer.
			sx = sx.Substring(0, System.Math.Min(5, sx.Length));
			sy = sy.Substring(0, System.Math.Min(5, sy.Length));

			return base.Compare(sx, sy);
		}
	}
}
