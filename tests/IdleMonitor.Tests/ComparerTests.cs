/*
 * Checks the sort comparers through Compare on cell texts and through their SortOrder property.
 * Each test builds fresh comparers, so no state carries over between them.
 */
using Xunit;

namespace IdleMonitor.Tests
{
    public class ComparerTests
    {
        [Fact]
        public void EmptyValuesSortFirstAscendingAndLastDescending()
        {
            foreach (SortComparerBase comparer in new SortComparerBase[] { new StringComparer(), new NumericComparer(), new DateComparer() })
            {
                // Empty and null texts count as equal to each other and below any value when
                // ascending, for all three comparers; descending moves them last.
                Assert.True(comparer.Compare("", "5") < 0);
                Assert.True(comparer.Compare("5", null) > 0);
                Assert.Equal(0, comparer.Compare(null, ""));

                comparer.SortOrder = SortOrder.Descending;
                Assert.True(comparer.Compare("", "5") > 0);
                Assert.True(comparer.Compare("5", null) < 0);
            }
        }

        [Fact]
        public void SortOrderNoneMakesEveryPairEqual()
        {
            foreach (SortComparerBase comparer in new SortComparerBase[] {
                new StringComparer(), new NumericComparer(), new DateComparer(),
                new GermanPostalCodeCityByCityComparer(), new GermanPostalCodeCityByPostalCodeComparer() })
            {
                // None switches off ordering for every comparer, including the two postal code
                // ones.
                comparer.SortOrder = SortOrder.None;
                Assert.Equal(0, comparer.Compare("22307 Hamburg", "10115 Berlin"));
                Assert.Equal(0, comparer.Compare("", "1"));
            }
        }

        [Fact]
        public void NumbersCompareAsNumbersNotAsText()
        {
            NumericComparer comparer = new NumericComparer();
            Assert.True(comparer.Compare("9", "10") < 0);
            // Text order puts "9" after "10" because the character '9' is greater than '1'.
            Assert.True(new StringComparer().Compare("9", "10") > 0);

            comparer.SortOrder = SortOrder.Descending;
            Assert.True(comparer.Compare("9", "10") > 0);
        }

        [Fact]
        public void DatesCompareAsInstants()
        {
            DateComparer comparer = new DateComparer();
            // Both values go through the current culture's ToString, as the list cells do, and
            // they lie two hours apart across a year end. Compared as text in the usual day-first
            // or month-first forms, the earlier one would sort last.
            string earlier = new System.DateTime(2026, 12, 31, 23, 0, 0).ToString();
            string later = new System.DateTime(2027, 1, 1, 1, 0, 0).ToString();
            Assert.True(comparer.Compare(earlier, later) < 0);

            comparer.SortOrder = SortOrder.Descending;
            Assert.True(comparer.Compare(earlier, later) > 0);
        }

        [Fact]
        public void GermanPostalCodesCompareByCityOrByCodeAsNumber()
        {
            // By city, Hamburg comes before Zwickau despite its larger code; by code, 22307 is
            // greater than 10115.
            Assert.True(new GermanPostalCodeCityByCityComparer().Compare("22307 Hamburg", "10115 Zwickau") < 0);
            Assert.True(new GermanPostalCodeCityByPostalCodeComparer().Compare("22307 Hamburg", "10115 Zwickau") > 0);
            Assert.True(new GermanPostalCodeCityByCityComparer().Compare("22307", "10115 Berlin") < 0);
            // The code compares as a number: 123 is less than 10115, although as text "123" would
            // sort after "10115" since '2' is greater than '0'.
            Assert.True(new GermanPostalCodeCityByPostalCodeComparer().Compare("123", "10115 Berlin") < 0);
        }
    }
}
