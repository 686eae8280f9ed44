/*
 * A non-generic comparer with a settable sort direction, plus the three directions it can take.
 */
using System.Collections;
using System.ComponentModel;

namespace IdleMonitor
{
	public interface ISortComparer : IComparer
	{
		IdleMonitor.SortOrder SortOrder { get; set; }
	}

	public enum SortOrder
	{
		[Description("Ascending")]
		Ascending,

		[Description("Descending")]
		Descending,

		[Description("None")]
		None
	}
}
