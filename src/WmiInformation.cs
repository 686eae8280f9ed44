/*
 * Wraps a System.Management scope for running WMI queries on the local or a remote machine.
 * Connect must be called first: it builds the connection options and the scope and opens the
 * connection, and both query methods use that scope. GetWmiInfoList copies the named properties of
 * each result into dictionaries and disposes the WMI objects. GetWmiManagement hands the live
 * result collection to the caller. Close only drops the scope reference.
 */
using System.Collections.Generic;
using System.Management;
using System.Text;

namespace IdleMonitor
{
    internal class WmiInformation
    {
        /// <summary>
        /// Set by Connect and cleared by Close, so it is null before Connect and after Close.
        /// </summary>
        private ManagementScope scope;

        #region 初期化

        public WmiInformation()
        {
        }

        /// <summary>
        /// A null or empty user, password or domain becomes null, so the current credentials are
        /// used. For example, domain CORP with user admin gives userName CORP\admin and authority
        /// ntlmdomain:CORP. A null machineName prefixes a single backslash to namespaceName, and
        /// any other name gives \\machine\namespace. TimeSpan.MaxValue sets no timeout.
        /// </summary>
        public void Connect(string machineName, string domain, string user, string password, string namespaceName)
        {
            ConnectionOptions connection = new ConnectionOptions(
                    "MS_409",                                                                                                                          // locale
                    user == null || user.Length == 0 ? null : (((domain == null || domain.Length == 0) ? "" : domain + "\\") + user),                 // userName
                    password == null || password.Length == 0 ? null : password,                                                                       // password
                    domain == null || domain.Length == 0 ? null : "ntlmdomain:" + domain,                                                             // authority
                    ImpersonationLevel.Impersonate,                                                                                                    // impersonation Level
                    AuthenticationLevel.Default,                                                                                                       // authentication Level
                    true,                                                                                                                              // enable Privileges
                    null,                                                                                                                              // context
                    System.TimeSpan.MaxValue);                                                                                                         // Timeout

            scope = new ManagementScope(
                (machineName == null ? "\\" : "\\\\" + machineName + "\\") + namespaceName,
                connection);

            // Connecting here makes a bad host or bad credentials throw inside this method rather
            // than at the first query.
            scope.Connect();
        }

        public void Close()
        {
            scope = null;
        }

        #endregion

        #region WMI情報

        /// <summary>
        /// WMI情報リストを取得。
        /// </summary>
        /// <param name="className">WMIクラス名</param>
        /// <param name="propertyNameArray">取得対象プロパティ名</param>
        /// <returns>WMI情報リスト</returns>
        public List<Dictionary<string, object>> GetWmiInfoList(string className, params string[] propertyNameArray)
        {
            // If no property names are given, the method returns an empty list without running any
            // query.
            List<Dictionary<string, object>> wmiInfoList = new List<Dictionary<string, object>>();

            if (propertyNameArray.Length > 0)
            {
                StringBuilder query = new StringBuilder();
                foreach (string propertyName in propertyNameArray)
                {
                    query.Append(propertyName);
                    query.Append(',');
                }
                // Drops the trailing comma. Names A and B build "A,B", giving SELECT A,B FROM
                // className.
                query.Remove(query.Length - 1, 1);

                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope,
                    new ObjectQuery(
                        string.Format("SELECT {0} FROM {1}",
                        query,
                        className)));

                ManagementObjectCollection mnObjList = searcher.Get();
                foreach (ManagementObject mnObj in mnObjList)
                {
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    foreach (string propertyName in propertyNameArray)
                    {
                        // Each dictionary holds one key for each requested name. Requesting the
                        // same name twice makes Add throw.
                        data.Add(propertyName, mnObj[propertyName]);
                    }
                    wmiInfoList.Add(data);
                    // Each object is disposed once its values are copied into the dictionary, so
                    // the list the caller receives holds no live WMI objects.
                    mnObj.Dispose();
                }
                mnObjList.Dispose();
                searcher.Dispose();
            }

            return wmiInfoList;
        }


        /// <summary>
        /// Returns the live collection, so the caller must enumerate and dispose it. A null
        /// searchCondition leaves out WHERE, while any other value is placed after WHERE. For
        /// example, "ProcessId = 4" on Win32_Process gives SELECT * FROM Win32_Process WHERE
        /// ProcessId = 4.
        /// </summary>
        public ManagementObjectCollection GetWmiManagement(string className, string searchCondition)
        {
            ObjectQuery query = new ObjectQuery(
                string.Format("SELECT * FROM {0} {1}",
                    className,
                    (searchCondition == null ? "" : ("WHERE " + searchCondition))));

            ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                scope,
                query);

            return searcher.Get();
        }

        #endregion
    }
}
