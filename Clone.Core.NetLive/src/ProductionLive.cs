using System.Collections.Generic;
using System.Net;
using System.Security.Authentication;

namespace Clone.Core.Net.Live
{
    /// <summary>
    /// The service the shipped client looks for, as data: the host the client dials, the Center port used when the
    /// login answer does not name one, and the two ISRG Root X1/X2 key pins the TLS handshake is checked against.
    /// </summary>
    public static class ProductionLive
    {
        /// <summary>The host the client dials.</summary>
        public const string Host = "api.dominocity.io";

        /// <summary>
        /// The Center port the client falls back to when the login answer names none.
        /// </summary>
        public const int CenterPort = 21000;

        /// <summary>
        /// The ISRG Root X1 key pin: the base64 of the SHA-256 of the certificate's SubjectPublicKeyInfo.
        /// A certificate renewal under the same key keeps it.
        /// </summary>
        public const string IsrgRootX1Pin = "C5+lpZ7tcVwmwQIMcRtPbsQtWLABXhQzejna0wHFr8M=";

        /// <summary>The ISRG Root X2 key pin, in the same form.</summary>
        public const string IsrgRootX2Pin = "diGVwiVYbubAI3RW4hB9xU8e/CH2GnkuvVFZE8zmgzI=";

        /// <summary>
        /// The pins this client is built to ship: both ISRG root keys, so a chain under either the X1 or the X2 root
        /// keeps connecting.
        /// </summary>
        public static IReadOnlyList<string> BuiltInPins
        {
            // Each call returns a new array, so a caller that casts the list back to an array and
            // changes it cannot alter the pins anyone else gets.
            get { return new string[] { IsrgRootX1Pin, IsrgRootX2Pin }; }
        }

        /// <summary>
        /// The built-in options: the production host with both built-in pins.
        /// </summary>
        public static TlsOptions CreateTls()
        {
            return new TlsOptions(Host, BuiltInPins);
        }
    }

    /// <summary>
    /// Where this client dials and how it trusts that endpoint, from the production defaults or a launcher override.
    /// </summary>
    public sealed class ProductionSettings
    {
        /// <summary>The argument that overrides <see cref="Host"/>.</summary>
        public const string HostArg = "-apiHost";

        /// <summary>The argument that overrides the TCP port.</summary>
        public const string PortArg = "-apiPort";

        /// <summary>The primary SPKI key-pin, base64 of the SHA-256 of the SubjectPublicKeyInfo.</summary>
        public const string PrimaryPinArg = "-pinPrimary";

        /// <summary>The backup SPKI key-pin; the two are trusted together so a planned key rotation is not an outage.</summary>
        public const string BackupPinArg = "-pinBackup";

        /// <summary>The host the client dials.</summary>
        public string Host { get; private set; } = ProductionLive.Host;

        /// <summary>The Center port this client falls back to.</summary>
        public int CenterPort { get; private set; } = ProductionLive.CenterPort;

        /// <summary>The TCP port from the override, or 0 when none was given.</summary>
        public int HttpPort { get; private set; }

        /// <summary>The TLS options, or null when an override did not pass validation.</summary>
        public TlsOptions Tls { get; private set; }

        /// <summary>The version number this build ships.</summary>
        public long VersionNo { get { return 19660801L; } }

        /// <summary>True when the arguments carried any of the override switches.</summary>
        public bool IsOverride { get; private set; }

        /// <summary>The reason a supplied set was rejected, or null when it was not.</summary>
        public string Error { get; private set; }

        /// <summary>True when these settings are complete and valid.</summary>
        public bool Usable { get { return Error == null && Tls != null; } }

        /// <summary>The production defaults, with no override arguments.</summary>
        public static ProductionSettings Default
        {
            // A null argument list finds no switches, so this always takes the built-in path.
            get { return Parse(null); }
        }

        /// <summary>
        /// Builds the settings from the process arguments, or the production defaults when none of the override
        /// arguments is present. An override is taken whole or refused whole: a host without its pins is never dialled,
        /// because trusting a built-in pin for a host that is not the built-in one is how a misconfiguration becomes a
        /// misdirection.
        /// </summary>
        public static ProductionSettings Parse(IList<string> args)
        {
            ProductionSettings settings = new ProductionSettings();
            string host = Value(args, HostArg);
            string port = Value(args, PortArg);
            // Value and Has use the first occurrence of a switch and compare exactly, so the check
            // is case-sensitive.
            string primary = Value(args, PrimaryPinArg);
            string backup = Value(args, BackupPinArg);
            // Presence is tested apart from the value. A switch given as the last argument has no
            // value, but it still counts as an override, and the checks below then refuse it.
            bool overridden = Has(args, HostArg) || Has(args, PortArg) || Has(args, PrimaryPinArg) || Has(args, BackupPinArg);
            try
            {
                if (!(overridden))
                {
                    settings.Tls = ProductionLive.CreateTls();
                    return settings;
                }
                settings.IsOverride = true;
                // The port is optional. Without it, HttpPort stays 0.
                if (host == null || primary == null || backup == null)
                {
                    // An override that does not name all three is an operator error.
                    settings.Error = "a launcher override needs -apiHost, -pinPrimary and -pinBackup together: a host without its pins is never used";
                    return settings;
                }
                if (!(IsDnsName(host)))
                {
                    settings.Error = "-apiHost \"" + host + "\" is not a host name (a name, no scheme, port, path or address: the certificate is checked against the name)";
                    return settings;
                }
                if (port != null)
                {
                    int parsed;
                    // NumberStyles.None refuses a sign, spaces and thousands separators, so only
                    // plain digits such as "443" parse.
                    if (!(int.TryParse(port, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out parsed)) || parsed < 1 || parsed > 65535)
                    {
                        settings.Error = "-apiPort must be a port from 1 to 65535, not \"" + port + "\"";
                        return settings;
                    }
                    settings.HttpPort = parsed;
                }
                // Host is assigned only after every check has passed, so a refused override still
                // reports the production host.
                settings.Host = host;
                settings.Tls = new TlsOptions(host, new string[] { primary, backup });
            }
            catch (System.ArgumentException cause)
            {
                // A pin that does not decode to a SubjectPublicKeyInfo, or an empty host, is reported and then used
                // for nothing: the caller connects to nothing instead of connecting open.
                settings.Tls = null;
                settings.Error = "the TLS pins or the host are not usable: " + cause.Message;
            }
            return settings;
        }

        /// <summary>
        /// Where to dial for the Center: the address and port the login answer named, or this client's
        /// <see cref="Host"/> and <see cref="CenterPort"/> where it named none. False, with the reason, when these
        /// settings are not usable or the target is neither an address nor a host name, or the port is out of range.
        /// </summary>
        public bool TryResolveCenter(string serverIp, int serverPort, out string host, out int port, out string why)
        {
            why = null;
            // An empty or null server address falls back to this client's host. A named one is
            // trimmed before it is checked.
            host = string.IsNullOrEmpty(serverIp) ? Host : serverIp.Trim();
            // Zero or a negative port means the login answer named none.
            port = serverPort > 0 ? serverPort : CenterPort;
            // The out values are filled before this check, so a caller that gets false still sees
            // what would have been dialled.
            if (!(Usable))
            {
                why = Error ?? "the client is not configured";
                return false;
            }
            IPAddress address;
            // A Center may be given as a literal address, unlike the override host, which
            // IsDnsName refuses when it is an address.
            if (!(IPAddress.TryParse(host, out address)) && !(IsDnsName(host)))
            {
                why = "the server named a Center \"" + host + "\", which is neither an address nor a host name";
                return false;
            }
            if (port < 1 || port > 65535)
            {
                why = "the Center port " + port + " is not a port";
                return false;
            }
            return true;
        }

        /// <summary>
        /// A syntactic check, not a resolution: the name only has to be fit to be one, since the certificate comparison
        /// is against the name itself. A dotted run of letters, digits and hyphens with no scheme, port, path or space is
        /// accepted even when it resolves to nothing: rejecting a name here would only move the failure to the dial.
        /// </summary>
        public static bool IsDnsName(string host)
        {
            // 253 characters is the longest DNS name in text form.
            if (string.IsNullOrEmpty(host) || host.Length > 253) { return false; }
            IPAddress address;
            // An address parses as one and is refused, since the certificate is checked against a
            // name.
            if (IPAddress.TryParse(host, out address)) { return false; }
            bool anyLetter = false;
            foreach (string label in host.Split('.'))
            {
                // An empty label is refused, so a leading dot, a trailing dot and ".." all fail.
                if (label.Length == 0 || label.Length > 63 || label[0] == '-' || label[label.Length - 1] == '-') { return false; }
                foreach (char c in label)
                {
                    bool letter = c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c >= '0' && c <= '9' || c == '-';
                    if (!(letter)) { return false; }
                    // At least one label character must be a non-digit, so an all-digit dotted
                    // string such as "123.456" that is not a valid address is still refused.
                    if (c < '0' || c > '9') { anyLetter = true; }
                }
            }
            return anyLetter;
        }

        private static bool Has(IList<string> args, string name)
        {
            if (args == null) { return false; }
            for (int i = 0; i < args.Count; i++) { if (args[i] == name) { return true; } }
            return false;
        }

        private static string Value(IList<string> args, string name)
        {
            if (args == null) { return null; }
            // The loop stops one short of the end so that args[i + 1] always exists.
            for (int i = 0; i < args.Count - 1; i++) { if (args[i] == name) { return args[i + 1]; } }
            return null;
        }
    }
}
