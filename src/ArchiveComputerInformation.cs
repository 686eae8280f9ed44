/*
 * Holds one archived computer's figures as public fields that the constructor fills one for one.
 * Memory and the two usage rates are nullable, so a row may lack them.
 */
using System;

namespace IdleMonitor
{
	/// <summary>
	/// One row of the archive's computer table.
	/// </summary>
	class ArchiveComputerInformation
	{
		public int computerId;
		public string computerIp;
		public string computerName;
		public string computerOs;
		public string computerSp;
		public string computerCpu;
		/// <summary>
		/// A null here becomes an empty cell in FormMain's list, because a null int? gives an empty
		/// string from ToString. The column comparers sort empty cells first when ascending.
		/// </summary>
		public int? computerMemory;
		public int? computerCpuUsageRate;
		public int? computerMemoryUsageRate;
		public DateTime computerLastUpdate;

		public ArchiveComputerInformation(
			  int computerId
			, string computerIp
			, string computerName
			, string computerOs
			, string computerSp
			, string computerCpu
			, int? computerMemory
			, int? computerCpuUsageRate
			, int? computerMemoryUsageRate
			, DateTime computerLastUpdate
		)
		{
			this.computerId = computerId;
			this.computerIp = computerIp;
			this.computerName = computerName;
			this.computerOs = computerOs;
			this.computerSp = computerSp;
			this.computerCpu = computerCpu;
			this.computerMemory = computerMemory;
			this.computerCpuUsageRate = computerCpuUsageRate;
			this.computerMemoryUsageRate = computerMemoryUsageRate;
			this.computerLastUpdate = computerLastUpdate;
		}
	}
}
