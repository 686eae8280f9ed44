// Stand-in for the WMI service of the monitored Windows computers: reads this machine's figures
// from /proc and /etc with the .NET types that WMI gives them.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.Management
{
    internal static class LocalMachine
    {
        private const int _SC_CLK_TCK = 2;
        private const long HUNDRED_NANOSECONDS_PER_SECOND = 10000000;

        [DllImport("libc")]
        private static extern long sysconf(int name);

        /// <summary>
        /// This always reads the machine running the code and takes no computer argument. WMI, by
        /// contrast, answers for the computer that was connected to.
        /// </summary>
        public static List<Dictionary<string, object>> Read(string className)
        {
            switch (className.ToLowerInvariant())
            {
                case "win32_operatingsystem":
                    return new List<Dictionary<string, object>> { OperatingSystem() };
                case "win32_processor":
                    // This gives one object for the whole machine, whereas WMI returns one
                    // Win32_Processor instance per processor.
                    return new List<Dictionary<string, object>> { Processor() };
                case "win32_process":
                    return Processes();
                default:
                    throw new ManagementException("Invalid class");
            }
        }

        private static Dictionary<string, object> OperatingSystem()
        {
            Dictionary<string, string> meminfo = ReadPairs("/proc/meminfo", ':');
            Dictionary<string, string> release = ReadPairs("/etc/os-release", '=');
            Dictionary<string, object> os = NewObject();
            os["CSName"] = Dns.GetHostName();
            os["Caption"] = release["PRETTY_NAME"].Trim('"');
            os["CSDVersion"] = null;
            os["TotalVisibleMemorySize"] = Kilobytes(meminfo["MemTotal"]);
            os["FreePhysicalMemory"] = Kilobytes(meminfo["MemAvailable"]);
            return os;
        }

        private static Dictionary<string, object> Processor()
        {
            Dictionary<string, string> cpuinfo = ReadPairs("/proc/cpuinfo", ':');
            string name;
            if (!cpuinfo.TryGetValue("model name", out name))
            {
                name = RuntimeInformation.OSArchitecture.ToString();
            }

            long[] before = CpuTicks();
            Thread.Sleep(200);
            long[] after = CpuTicks();
            long total = 0;
            for (int i = 0; i < before.Length; i++)
            {
                total += after[i] - before[i];
            }
            long idle = Idle(after) - Idle(before);

            Dictionary<string, object> processor = NewObject();
            processor["Name"] = name;
            processor["LoadPercentage"] = (ushort)(total == 0 ? 0 : 100 * (total - idle) / total);
            return processor;
        }

        /// <summary>
        /// One object per process, led by "System Idle Process" as Windows lists it, whose kernel
        /// time is the idle time of all CPUs.
        /// </summary>
        private static List<Dictionary<string, object>> Processes()
        {
            long ticksPerSecond = sysconf(_SC_CLK_TCK);
            List<Dictionary<string, object>> processes = new List<Dictionary<string, object>>();
            processes.Add(Process("System Idle Process", 0, CpuTicks()[3], 0, ticksPerSecond));

            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                uint pid;
                if (!uint.TryParse(Path.GetFileName(dir), out pid))
                {
                    continue;
                }
                string stat;
                try
                {
                    stat = File.ReadAllText(Path.Combine(dir, "stat"));
                }
                catch (IOException)
                {
                    // The process ended after the directory was listed.
                    continue;
                }
                // "pid (comm) state ppid ...": comm may hold spaces and parentheses, so it ends at
                // the last ')'; utime and stime are the 14th and 15th fields.
                int open = stat.IndexOf('(');
                int close = stat.LastIndexOf(')');
                string[] fields = stat.Substring(close + 2).Split(' ');
                processes.Add(Process(stat.Substring(open + 1, close - open - 1), pid,
                    long.Parse(fields[12]), long.Parse(fields[11]), ticksPerSecond));
            }
            return processes;
        }

        private static Dictionary<string, object> Process(string name, uint pid, long kernelTicks, long userTicks, long ticksPerSecond)
        {
            Dictionary<string, object> process = NewObject();
            process["Name"] = name;
            process["ProcessId"] = pid;
            process["KernelModeTime"] = (ulong)(kernelTicks * HUNDRED_NANOSECONDS_PER_SECOND / ticksPerSecond);
            process["UserModeTime"] = (ulong)(userTicks * HUNDRED_NANOSECONDS_PER_SECOND / ticksPerSecond);
            return process;
        }

        /// <summary>
        /// The clock ticks of the "cpu" line of /proc/stat: user, nice, system, idle, iowait, ...
        /// </summary>
        private static long[] CpuTicks()
        {
            string[] fields = File.ReadAllLines("/proc/stat")[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            long[] ticks = new long[fields.Length - 1];
            for (int i = 0; i < ticks.Length; i++)
            {
                ticks[i] = long.Parse(fields[i + 1]);
            }
            return ticks;
        }

        private static long Idle(long[] ticks)
        {
            return ticks[3] + ticks[4];
        }

        private static ulong Kilobytes(string value)
        {
            return ulong.Parse(value.Replace("kB", "").Trim());
        }

        private static Dictionary<string, string> ReadPairs(string file, char separator)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(file))
            {
                int at = line.IndexOf(separator);
                if (at > 0 && !pairs.ContainsKey(line.Substring(0, at).Trim()))
                {
                    pairs.Add(line.Substring(0, at).Trim(), line.Substring(at + 1).Trim());
                }
            }
            return pairs;
        }

        private static Dictionary<string, object> NewObject()
        {
            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
