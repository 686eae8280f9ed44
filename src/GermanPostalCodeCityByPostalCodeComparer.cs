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
			// Takes the leading five characters as the postal code and sorts them numerically
			// through the base comparer; shorter strings throw.
			sx = sx.Substring(0, 5);
			sy = sy.Substring(0, 5);

			return base.Compare(sx, sy);
		}
	}
}
