using System;

namespace IdleMonitor
{
	/// <summary>
	/// One sample of a process from the archive's process table. Two samples are equal when they
	/// have the same process name and the same pid, since they are then the same process.
	/// </summary>
	class ArchiveProcessInformation
	{
		public int computerId;
		public DateTime date;
		public string processName;
		public string processId;
		public long kernelModeTime;
		public long userModeTime;

		public ArchiveProcessInformation(
			  int computerId
			, DateTime date
			, string processName
			, string processId
			, long kernelModeTime
			, long userModeTime
		)
		{
			this.computerId = computerId;
			this.date = date;
			this.processName = processName;
			this.processId = processId;
			this.kernelModeTime = kernelModeTime;
			this.userModeTime = userModeTime;
		}

		public override bool Equals(object obj)
		{
			ArchiveProcessInformation other = obj as ArchiveProcessInformation;
			return other != null && this.processName == other.processName && this.processId == other.processId;
		}

		public override int GetHashCode()
		{
			return (this.processName ?? string.Empty).GetHashCode() ^ (this.processId ?? string.Empty).GetHashCode();
		}
	}
}
