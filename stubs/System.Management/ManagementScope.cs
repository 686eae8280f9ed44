// Stand-in for the WMI service of the monitored Windows computers: it serves this machine only,
// from its /proc and /etc, and sends nothing over the network.
using System.Net;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace System.Management
{
    public enum ImpersonationLevel
    {
        Impersonate = 3
    }

    public enum AuthenticationLevel
    {
        Default = 0
    }

    /// <summary>
    /// Holds the connection settings; this machine is read as the current user, so only the form
    /// of the authority is checked.
    /// </summary>
    public class ConnectionOptions
    {
        internal readonly string authority;

        public ConnectionOptions(string locale, string username, string password, string authority,
            ImpersonationLevel impersonation, AuthenticationLevel authentication, bool enablePrivileges,
            object context, TimeSpan timeout)
        {
            this.authority = authority;
        }
    }

    public class ManagementScope
    {
        private const int RPC_S_SERVER_UNAVAILABLE = unchecked((int)0x800706BA);

        private readonly string path;
        private readonly ConnectionOptions options;

        public ManagementScope(string path, ConnectionOptions options)
        {
            this.path = path;
            this.options = options;
        }

        /// <summary>
        /// Succeeds for a path that names no machine, or names this one; any other machine is
        /// answered as an unreachable one. An authority must name NTLM or Kerberos.
        /// </summary>
        public void Connect()
        {
            if (options.authority != null && !Regex.IsMatch(options.authority, "^(ntlmdomain|kerberos):", RegexOptions.IgnoreCase))
            {
                throw new ManagementException("Invalid parameter ");
            }
            string machine = path.StartsWith("\\\\") ? path.Substring(2).Split('\\')[0] : ".";
            if (!IsThisMachine(machine))
            {
                throw new COMException("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA)", RPC_S_SERVER_UNAVAILABLE);
            }
        }

        private static bool IsThisMachine(string machine)
        {
            IPAddress address;
            if (IPAddress.TryParse(machine, out address))
            {
                return IPAddress.IsLoopback(address);
            }
            return machine == "."
                || string.Equals(machine, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(machine, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
