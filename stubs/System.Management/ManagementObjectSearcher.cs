// Stand-in for the WMI service of the monitored Windows computers: answers
// "SELECT <properties or *> FROM <class>" for this machine, freshly at each Get().
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; private set; }
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message)
        {
        }
    }

    public class ManagementObject : Component
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            get
            {
                object value;
                if (!properties.TryGetValue(propertyName, out value))
                {
                    throw new ManagementException("Not found");
                }
                return value;
            }
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        /// <summary>
        /// Holds nothing that needs releasing here.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class ManagementObjectSearcher : Component
    {
        /// <summary>
        /// Only a bare SELECT list FROM one class is accepted here, so a WHERE clause or any other
        /// WQL form fails with "Invalid query" in this stub, whereas WMI's WQL also accepts WHERE
        /// conditions.
        /// </summary>
        private static readonly Regex SELECT = new Regex(@"^\s*SELECT\s+(\*|\w+(?:\s*,\s*\w+)*)\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);

        private readonly ManagementScope scope;
        private readonly ObjectQuery query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            this.scope = scope;
            this.query = query;
        }

        public ManagementObjectCollection Get()
        {
            scope.Connect();

            Match match = SELECT.Match(query.QueryString);
            if (!match.Success)
            {
                throw new ManagementException("Invalid query");
            }

            string[] wanted = match.Groups[1].Value == "*" ? null : Regex.Split(match.Groups[1].Value.Trim(), @"\s*,\s*");
            List<ManagementObject> objects = new List<ManagementObject>();
            foreach (Dictionary<string, object> all in LocalMachine.Read(match.Groups[2].Value))
            {
                Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (string name in wanted ?? (IEnumerable<string>)all.Keys)
                {
                    if (!all.ContainsKey(name))
                    {
                        throw new ManagementException("Invalid query");
                    }
                    properties[name] = all[name];
                }
                objects.Add(new ManagementObject(properties));
            }
            return new ManagementObjectCollection(objects);
        }
    }
}
