/*
 * Keeps a local SQLite file of monitored computers and timed per-process CPU samples, and reads
 * them back as lists. Each public method opens and closes its own connection to the same file.
 * CreateTables has to run first so the tables exist. SetComputer then registers or refreshes a
 * computer by IP address and returns its row id, and InsertProcess links samples to that row by
 * looking up the same IP. The private helpers run on the caller's already open connection and
 * share one text date format, so stored dates compare as text in time order.
 */
using System;
using System.Data.SQLite;
using System.Globalization;
using System.Collections.Generic;

namespace IdleMonitor
{
	class Archive
	{
		/// <summary>
		/// Schema version stored in the version table. Raising it makes the next CreateTables drop
		/// and rebuild all three tables.
		/// </summary>
		private const int CURRENT_VERSION = 1;
		/// <summary>
		/// A relative path, so the file is resolved against the process's current working
		/// directory.
		/// </summary>
		private const string DB_FILE = "database.db";
		// Dates are stored in one sortable text, whatever the culture, so that comparing the text
		// compares the instants.
		private const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

		/// <summary>
		/// When the stored version equals CURRENT_VERSION nothing is changed, so calling this at
		/// every start keeps existing rows.
		/// </summary>
		public void CreateTables()
		{
			using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + DB_FILE))
			{
				using (SQLiteCommand command = conn.CreateCommand())
				{
					conn.Open();

					int? v = this.GetVersion(conn);

					// A missing version table, or one without a row, gives null and counts as
					// outdated. Existing computer and process rows are then discarded, not
					// migrated.
					if (v == null || v < CURRENT_VERSION)
					{
						// Each table is dropped only if present, because a plain DROP TABLE fails
						// on a table that does not exist.
						if (this.ExistsTable(conn, "version"))
						{
							command.CommandText = "DROP TABLE version";
							command.ExecuteNonQuery();
						}

						if (this.ExistsTable(conn, "process"))
						{
							command.CommandText = "DROP TABLE process";
							command.ExecuteNonQuery();
						}

						if (this.ExistsTable(conn, "computer"))
						{
							command.CommandText = "DROP TABLE computer";
							command.ExecuteNonQuery();
						}

						// Rows are told apart by the generated id; ip is the column that
						// GetComputerID searches.
						command.CommandText = "CREATE TABLE computer ("
								+ "      id                  INTEGER PRIMARY KEY AUTOINCREMENT    "
								+ "    , ip                  TEXT    NOT NULL    "
								+ "    , name                TEXT        "
								+ "    , os                  TEXT        "
								+ "    , sp                  TEXT        "
								+ "    , cpu                 TEXT        "
								+ "    , memory              INTEGER     "
								+ "    , cpu_usage_rate      INTEGER     "
								+ "    , memory_usage_rate   INTEGER     "
								+ "    , last_update         TEXT    "
								+ ")";
						command.ExecuteNonQuery();

						// date holds DATE_FORMAT text. The composite key rejects a second sample
						// for the same computer, second, process name and process id, so such an
						// insert raises an SQLite constraint error.
						command.CommandText = "CREATE TABLE process ("
								+ "      computer_id         INTEGER     "
								+ "    , date                TEXT        "
								+ "    , process_name        TEXT        "
								+ "    , process_id          TEXT        "
								+ "    , kernel_mode_time    INTEGER     "
								+ "    , user_mode_time      INTEGER     "
								+ "    , PRIMARY KEY (computer_id, date, process_name, process_id) "
								+ ")";
						command.ExecuteNonQuery();

						// The version row is written after both data tables are created, so the
						// new version is only recorded once the schema is complete.
						command.CommandText = "CREATE TABLE version (ver INTEGER PRIMARY KEY)";
						command.ExecuteNonQuery();
						command.CommandText = "INSERT INTO version (ver) VALUES (" + CURRENT_VERSION + ")";
						command.ExecuteNonQuery();
					}
					conn.Close();
				}
			}
		}

		/// <summary>
		/// Inserts or updates one computer row keyed by IP and returns its id. computerDate becomes
		/// last_update.
		/// </summary>
		public int SetComputer(
			  string computerIp
			, string computerName
			, string computerOs
			, string computerSp
			, string computerCpu
			, int? computerMemory
			, int? computerCpuUsageRate
			, int? computerMemoryUsageRate
			, DateTime computerDate
		)
		{
			int? cid = null;

			using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + DB_FILE))
			{
				using (SQLiteCommand command = conn.CreateCommand())
				{
					conn.Open();
					// A null IP is searched for as the empty string, the same value stored below,
					// so null and "" address the same row.
					cid = this.GetComputerID(conn, computerIp);
					if (cid == null)
					{
						command.CommandText =
							  "INSERT INTO computer ("
							+ "      ip    "
							+ "    , name    "
							+ "    , os    "
							+ "    , sp    "
							+ "    , cpu    "
							+ "    , memory    "
							+ "    , cpu_usage_rate    "
							+ "    , memory_usage_rate    "
							+ "    , last_update"
							+ ") VALUES ("
							+ "      @ip    "
							+ "    , @name    "
							+ "    , @os    "
							+ "    , @sp    "
							+ "    , @cpu    "
							+ "    , @memory    "
							+ "    , @cpu_usage_rate    "
							+ "    , @memory_usage_rate    "
							+ "    , @last_update"
							+ ")";
						command.Parameters.AddWithValue("@ip", computerIp ?? string.Empty);
						command.Parameters.AddWithValue("@name", computerName);
						command.Parameters.AddWithValue("@os", computerOs);
						command.Parameters.AddWithValue("@sp", computerSp);
						command.Parameters.AddWithValue("@cpu", computerCpu);
						command.Parameters.AddWithValue("@memory", computerMemory);
						command.Parameters.AddWithValue("@cpu_usage_rate", computerCpuUsageRate);
						command.Parameters.AddWithValue("@memory_usage_rate", computerMemoryUsageRate);
						command.Parameters.AddWithValue("@last_update", computerDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));

						command.ExecuteNonQuery();
						// The generated id is read back by IP, since ExecuteNonQuery returns only
						// an affected-row count.
						cid = this.GetComputerID(conn, computerIp);
					}
					else
					{
						// Every column is overwritten with the arguments, so a null argument
						// clears a stored value instead of keeping it.
						command.CommandText =
							  "UPDATE computer SET"
							+ "      ip = @ip    "
							+ "    , name = @name    "
							+ "    , os = @os    "
							+ "    , sp = @sp    "
							+ "    , cpu = @cpu    "
							+ "    , memory = @memory    "
							+ "    , cpu_usage_rate = @cpu_usage_rate    "
							+ "    , memory_usage_rate = @memory_usage_rate    "
							+ "    , last_update = @last_update"
							+ " WHERE"
							+ "    id = @id";
						command.Parameters.AddWithValue("@id", cid.Value);
						command.Parameters.AddWithValue("@ip", computerIp ?? string.Empty);
						command.Parameters.AddWithValue("@name", computerName);
						command.Parameters.AddWithValue("@os", computerOs);
						command.Parameters.AddWithValue("@sp", computerSp);
						command.Parameters.AddWithValue("@cpu", computerCpu);
						command.Parameters.AddWithValue("@memory", computerMemory);
						command.Parameters.AddWithValue("@cpu_usage_rate", computerCpuUsageRate);
						command.Parameters.AddWithValue("@memory_usage_rate", computerMemoryUsageRate);
						command.Parameters.AddWithValue("@last_update", computerDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));

						command.ExecuteNonQuery();
					}
				}
			}

			return cid.Value;
		}

		/// <summary>
		/// Adds one process sample for the computer found by IP. The kernel and user times are
		/// stored as given.
		/// </summary>
		public void InsertProcess(
			  string computerIp
			, DateTime date
			, string processName
			, string processId
			, long kernelModeTime
			, long userModeTime
		)
		{
			using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + DB_FILE))
			{
				using (SQLiteCommand command = conn.CreateCommand())
				{
					conn.Open();
					int? cid = this.GetComputerID(conn, computerIp);
					// For an IP that no SetComputer call has registered, the sample is dropped
					// without an error.
					if (cid != null)
					{
						command.CommandText =
							  "INSERT INTO process ("
							+ "      computer_id    "
							+ "    , date    "
							+ "    , process_name    "
							+ "    , process_id    "
							+ "    , kernel_mode_time    "
							+ "    , user_mode_time"
							+ ") VALUES ("
							+ "      @computer_id    "
							+ "    , @date    "
							+ "    , @process_name    "
							+ "    , @process_id    "
							+ "    , @kernel_mode_time    "
							+ "    , @user_mode_time"
							+ ")";
						command.Parameters.AddWithValue("@computer_id", cid.Value);
						command.Parameters.AddWithValue("@date", date.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));
						command.Parameters.AddWithValue("@process_name", processName);
						command.Parameters.AddWithValue("@process_id", processId);
						command.Parameters.AddWithValue("@kernel_mode_time", kernelModeTime);
						command.Parameters.AddWithValue("@user_mode_time", userModeTime);

						command.ExecuteNonQuery();
					}
				}
			}
		}

		/// <summary>
		/// Reads every computer row. Columns that may be NULL become null ints; NULL text columns
		/// become "" through DBNull.ToString.
		/// </summary>
		public List<ArchiveComputerInformation> GetComputerInformationArray()
		{
			List<ArchiveComputerInformation> result = new List<ArchiveComputerInformation>();

			using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + DB_FILE))
			{
				using (SQLiteCommand command = conn.CreateCommand())
				{
					conn.Open();
					command.CommandText =
						  "SELECT"
						+ "      id    "
						+ "    , ip    "
						+ "    , name    "
						+ "    , os    "
						+ "    , sp    "
						+ "    , cpu    "
						+ "    , memory    "
						+ "    , cpu_usage_rate    "
						+ "    , memory_usage_rate    "
						+ "    , last_update"
						+ " FROM"
						+ "    computer"
						+ " ORDER BY"
						+ "    ip";

					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							result.Add(
								new ArchiveComputerInformation(
									int.Parse(reader["id"].ToString())
									, reader["ip"].ToString()
									, reader["name"].ToString()
									, reader["os"].ToString()
									, reader["sp"].ToString()
									, reader["cpu"].ToString()
									, reader["memory"] is DBNull ? (int?)null : int.Parse(reader["memory"].ToString())
									, reader["cpu_usage_rate"] is DBNull ? (int?)null : int.Parse(reader["cpu_usage_rate"].ToString())
									, reader["memory_usage_rate"] is DBNull ? (int?)null : int.Parse(reader["memory_usage_rate"].ToString())
									, DateTime.Parse(reader["last_update"].ToString())
								)
							);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the samples of one computer between two dates, newest first.
		/// </summary>
		public List<ArchiveProcessInformation> GetProcessInformationArray(
			int computerId
			, DateTime startDate
			, DateTime endDate
		)
		{
			List<ArchiveProcessInformation> result = new List<ArchiveProcessInformation>();

			using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + DB_FILE))
			{
				using (SQLiteCommand command = conn.CreateCommand())
				{
					conn.Open();
					command.CommandText =
						  "SELECT"
						+ "      date    "
						+ "    , process_name    "
						+ "    , process_id    "
						+ "    , kernel_mode_time    "
						+ "    , user_mode_time"
						+ " FROM"
						+ "    process"
						+ " WHERE "
						+ "    computer_id = @computer_id AND date >= @start_date AND date < @end_date"
						+ " ORDER BY"
						+ "    date DESC";
					command.Parameters.AddWithValue("@computer_id", computerId);
					command.Parameters.AddWithValue("@start_date", startDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));
					// The upper bound is one day after endDate and excluded. An endDate at
					// midnight therefore includes every sample stamped during that whole day,
					// while samples before a startDate time are left out.
					command.Parameters.AddWithValue("@end_date", endDate.AddDays(1).ToString(DATE_FORMAT, CultureInfo.InvariantCulture));

					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							result.Add(
								new ArchiveProcessInformation(
									computerId
									, DateTime.Parse(reader["date"].ToString())
									, reader["process_name"].ToString()
									, reader["process_id"].ToString()
									, Int64.Parse(reader["kernel_mode_time"].ToString())
									, Int64.Parse(reader["user_mode_time"].ToString())
								)
							);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Checks sqlite_master for a table with this name, using the caller's open connection.
		/// </summary>
		private bool ExistsTable(SQLiteConnection conn, string tableName)
		{
			bool result = false;

			using (SQLiteCommand command = conn.CreateCommand())
			{
				command.CommandText =
					  "SELECT"
					+ "    count(*)"
					+ " FROM"
					+ "    sqlite_master"
					+ " WHERE "
					+ "    type='table' AND name=@name";
				command.Parameters.AddWithValue("@name", tableName);
				using (SQLiteDataReader reader = command.ExecuteReader())
				{
					if (reader.Read() && int.Parse(reader[0].ToString()) == 0)
					{
						result = false;
					}
					else
					{
						result = true;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Reads the schema version, or null when there is no version table or it has no row.
		/// </summary>
		private int? GetVersion(SQLiteConnection conn)
		{
			int? result = null;

			if (this.ExistsTable(conn, "version"))
			{
				using (SQLiteCommand command = conn.CreateCommand())
				{
					command.CommandText = "SELECT ver FROM version";
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						if (reader.Read())
						{
							result = int.Parse(reader["ver"].ToString());
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the id of the first row whose ip matches, or null when none does. A null IP is
		/// searched as "".
		/// </summary>
		private int? GetComputerID(SQLiteConnection conn, string computerIp)
		{
			int? result = null;

			using (SQLiteCommand command = conn.CreateCommand())
			{
				command.CommandText =
					  "SELECT"
					+ "    id"
					+ " FROM"
					+ "    computer"
					+ " WHERE"
					+ "    ip=@ip";
				command.Parameters.AddWithValue("@ip", computerIp ?? string.Empty);
				using (SQLiteDataReader reader = command.ExecuteReader())
				{
					if (reader.Read())
					{
						result = int.Parse(reader["id"].ToString());
					}
				}
			}

			return result;
		}
	}
}
