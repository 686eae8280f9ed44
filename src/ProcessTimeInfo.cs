/*
 * Holds a process name with a time total that callers add to, and orders instances by that total
 * so that List.Sort puts them in ascending time order.
 */
using System;

namespace IdleMonitor
{
    internal class ProcessTimeInfo : IComparable
    {
        public string Name { get; private set; }
        public long Time { get; set; }

        public ProcessTimeInfo(string Name)
        {
            this.Name = Name;
            this.Time = 0;
        }

        /// <summary>
        /// Any argument that is null or not a ProcessTimeInfo makes this instance sort after it.
        /// </summary>
        public int CompareTo(object obj)
        {
            ProcessTimeInfo info = obj as ProcessTimeInfo;
            if (info == null)
            {
                return 1;
            }

            if (Time > info.Time)
            {
                return 1;
            }
            else if (Time < info.Time)
            {
                return -1;
            }

            return 0;
        }
    }
}
