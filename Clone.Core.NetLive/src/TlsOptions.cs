using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Clone.Core.Net.Live
{
    /// <summary>
    /// What a connection presents to TLS and how it judges the certificate that comes back.
    /// <para>Server authentication is a name check, a chain status check and a pin: the SHA-256 of the
    /// SubjectPublicKeyInfo of at least one CA in the chain must be among the accepted pins
    /// (a primary and a backup at least).</para>
    /// </summary>
    public sealed class TlsOptions
    {
        /// <summary>TLS&#160;1.3, by value.</summary>
        public const SslProtocols Tls13 = (SslProtocols)12288;

        /// <summary>
        /// Pins are stored after normalization to base64, so ordinal comparison is exact; hex and
        /// base64 forms of one hash land on one entry.
        /// </summary>
        private readonly HashSet<string> _pins = new HashSet<string>(StringComparer.Ordinal);

        /// <summary>
        /// The primary and the backup go through the list constructor, so an empty backup or one
        /// equal to the primary is refused there.
        /// </summary>
        public TlsOptions(string serverName, string primaryPin, string backupPin,
                          SslProtocols? protocols = null)
            : this(serverName, new[] { primaryPin, backupPin }, protocols)
        {
        }

        /// <summary>
        /// Pins plural, not a primary and a backup — at least two, all different.
        /// </summary>
        public TlsOptions(string serverName, IReadOnlyList<string> pins,
                          SslProtocols? protocols = null)
        {
            if (string.IsNullOrWhiteSpace(serverName))
                throw new ArgumentException("a service name is required", "serverName");

            // It is matched against the certificate's name: an address where a name belongs fails
            // that match, and the failure this raises should happen here, at construction.
            IPAddress address;
            if (IPAddress.TryParse(serverName, out address))
                throw new ArgumentException(
                    "the server name must be a name, not an IP address", "serverName");

            // Fewer than two pins is refused, so rotating one CA never leaves a connection with
            // nothing to match.
            if (pins == null || pins.Count < 2)
                throw new ArgumentException(
                    "a pin is required (the primary CA and a backup CA)", "pins");

            var normalized = new List<string>();
            for (int i = 0; i < pins.Count; i++)
            {
                string pin = pins[i];
                // Errors name the parameter the caller wrote: index 0 is primaryPin, 1 is
                // backupPin, later ones pins[i].
                string param = i == 1 ? "backupPin" : i == 0 ? "primaryPin" : "pins[" + i + "]";
                string named = NormalizePin(pin, param);
                // Duplicates are compared after normalization, so "sha256/" base64 and colon hex
                // of the same hash count as equal.
                if (normalized.Contains(named))
                    throw new ArgumentException(
                        i == 1 ? "the backup pin must differ from the primary pin" : "the pins must all differ",
                        "pins");
                normalized.Add(named);
            }

            ServerName = serverName;
            // With no protocols given, TLS 1.3 and 1.2 are both offered; AuthenticateAsClient
            // drops 1.3 if the platform refuses it.
            Protocols = protocols ?? (Tls13 | SslProtocols.Tls12);
            foreach (string pin in normalized) _pins.Add(pin);
            // The array keeps the caller's order for display; the set above is what Validate looks
            // in.
            PinnedSpkiSha256 = normalized.ToArray();
        }

        /// <summary>The intended name — SNI and the name the certificate names must match.</summary>
        public string ServerName { get; private set; }

        public SslProtocols Protocols { get; private set; }

        /// <summary>The accepted pins: <c>base64(sha256(SPKI))</c>.</summary>
        public IReadOnlyList<string> PinnedSpkiSha256 { get; private set; }

        /// <summary>A certificate's pin — <c>base64(sha256(SPKI))</c>.</summary>
        public static string SpkiSha256(X509Certificate certificate)
        {
            if (certificate == null) throw new ArgumentNullException("certificate");
            return SpkiSha256(certificate.GetRawCertData());
        }

        public static string SpkiSha256(byte[] certificateDer)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(SubjectPublicKeyInfo(certificateDer)));
        }

        /// <summary>
        /// The SubjectPublicKeyInfo inside an X.509 DER certificate, tag and length included.
        /// <para>X.509: Certificate ::= SEQUENCE { TBSCertificate, signatureAlgorithm, signatureValue };
        /// TBSCertificate ::= SEQUENCE { [0] version, serialNumber, signature, issuer, validity,
        /// subject, subjectPublicKeyInfo, ... }. Tag and length are read here; the value is not parsed.</para>
        /// </summary>
        public static byte[] SubjectPublicKeyInfo(byte[] certificateDer)
        {
            if (certificateDer == null) throw new ArgumentNullException("certificateDer");

            int position = 0;
            int certStart, certLength, certEnd;
            // The outer Certificate SEQUENCE (tag 48, 0x30); reading restarts at its content to
            // step into TBSCertificate.
            ReadTlv(certificateDer, ref position, certificateDer.Length, 48, out certStart, out certLength, out certEnd);
            position = certStart;
            int tbsStart, tbsLength, tbsEnd;
            ReadTlv(certificateDer, ref position, certStart + certLength, 48, out tbsStart, out tbsLength, out tbsEnd);

            int inner = tbsStart, innerEnd = tbsStart + tbsLength;
            // Version 1 certificates omit the explicit [0] tag, so it is skipped only when the
            // first byte is 0xA0.
            if (inner < innerEnd && certificateDer[inner] == 0xA0)        // [0] version, if present
            {
                int before, length, after;
                ReadTlv(certificateDer, ref inner, innerEnd, 0xA0, out before, out length, out after);
            }
            // serialNumber, signature, issuer, validity, subject — then the key.
            for (int i = 0; i < 5; i++)
            {
                int before, length, after;
                // A tag of -1 accepts any tag: these five fields are skipped by length alone,
                // whatever type they hold.
                ReadTlv(certificateDer, ref inner, innerEnd, -1, out before, out length, out after);
            }
            // The key's tag byte starts here; the copy below runs from it to the end of the
            // element, tag and length included, as the pin hash needs.
            int spkiStart = inner;
            int spkiContent, spkiLength, spkiEnd;
            ReadTlv(certificateDer, ref inner, innerEnd, 48, out spkiContent, out spkiLength, out spkiEnd);
            var spki = new byte[inner - spkiStart];
            Buffer.BlockCopy(certificateDer, spkiStart, spki, 0, spki.Length);
            return spki;
        }

        /// <summary>
        /// Judge the server's certificate: present, valid for the name, a sound chain, and a pinned
        /// CA among its issuers. <c>reason</c> names what a rejection refused.
        /// </summary>
        public bool Validate(X509Certificate certificate, X509Chain chain,
                             SslPolicyErrors errors, out string reason)
        {
            reason = null;
            // A missing certificate is checked first so the reason names it rather than a name
            // mismatch that follows from it.
            if (certificate == null || (errors & SslPolicyErrors.RemoteCertificateNotAvailable) != 0)
            { reason = "the server sent no certificate"; return false; }
            if ((errors & SslPolicyErrors.RemoteCertificateNameMismatch) != 0)
            { reason = "the certificate is not valid for " + ServerName; return false; }
            if (chain == null) { reason = "no certificate chain"; return false; }

            // An untrusted root is accepted here, since trust comes from the pins below; any other
            // chain fault fails closed.
            foreach (X509ChainStatus status in chain.ChainStatus)
                if (status.Status != X509ChainStatusFlags.NoError
                    && status.Status != X509ChainStatusFlags.UntrustedRoot)
                { reason = "certificate chain fault: " + status.Status; return false; }

            // Element 0 is the leaf; the rest are issuers.
            for (int i = 1; i < chain.ChainElements.Count; i++)
            {
                X509Certificate2 element = chain.ChainElements[i].Certificate;
                // The leaf itself never counts: element 0 is skipped, so a pin must match an
                // issuing CA, not the server's own key.
                if (_pins.Contains(SpkiSha256(element.RawData))) return true;
            }
            reason = "no pinned CA in the certificate chain";
            return false;
        }

        /// <summary>A callback to hand SslStream — rejections are reported through <paramref name="onReject"/>.</summary>
        public RemoteCertificateValidationCallback CreateCallback(Action<string> onReject = null)
        {
            return delegate (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
            {
                string reason;
                if (Validate(certificate, chain, errors, out reason)) return true;
                if (onReject != null) onReject(reason);
                return false;
            };
        }

        /// <summary>
        /// Wrap an open stream as a TLS client, with this verifier. Where the platform does not
        /// support TLS 1.3, the handshake is retried with the remaining protocols.
        /// </summary>
        public Stream AuthenticateAsClient(Stream inner, out SslProtocols protocol)
        {
            if (inner == null) throw new ArgumentNullException("inner");
            string rejected = null;
            // The callback writes the rejection reason here so the AuthenticationException below
            // can say why TLS refused.
            var validation = CreateCallback(r => rejected = r);

            // leaveInnerStreamOpen is true on this first stream so disposing it before the retry
            // keeps the socket usable.
            SslStream tls = new SslStream(inner, true, (RemoteCertificateValidationCallback)validation);
            try
            {
                try
                {
                    tls.AuthenticateAsClient(ServerName, (X509CertificateCollection)null, Protocols, false);
                }
                catch (NotSupportedException) when ((Protocols & Tls13) != 0 && (Protocols & ~Tls13) != 0)
                {
                    // The platform refused TLS 1.3: retry with the other protocols the caller allowed.
                    // With none left the refusal stands, as an empty set would mean the OS defaults.
                    tls.Dispose();
                    // This second stream owns the inner stream: disposing it closes the socket.
                    tls = new SslStream(inner, false, (RemoteCertificateValidationCallback)validation);
                    tls.AuthenticateAsClient(ServerName, (X509CertificateCollection)null,
                                             Protocols & ~Tls13, false);
                }
            }
            catch (AuthenticationException ex)
            {
                // With a reason from the callback the message names the refused check; otherwise
                // the handshake's own message is passed on.
                tls.Dispose();
                throw new AuthenticationException(
                    rejected != null ? "TLS refused: " + rejected
                                     : "TLS handshake failed: " + ex.Message, ex);
            }
            catch
            {
                tls.Dispose();
                throw;
            }
            protocol = tls.SslProtocol;
            return tls;
        }

        /// <summary>A pin in either of its written forms — base64 or colon hex — normalized to base64.</summary>
        private static string NormalizePin(string pin, string param)
        {
            if (string.IsNullOrWhiteSpace(pin))
                throw new ArgumentException("a pin is required (the primary CA and a backup CA)", param);

            string text = pin.Trim();
            if (text.StartsWith("sha256/", StringComparison.OrdinalIgnoreCase)
                || text.StartsWith("sha256:", StringComparison.OrdinalIgnoreCase))
                text = text.Substring(7);
            // Colons and spaces are stripped so "AB:CD:..." hex and spaced forms read the same as
            // bare hex.
            text = text.Replace(":", "").Replace(" ", "");

            byte[] raw = null;
            // Exactly 64 hex digits is read as hex first; 64 characters of base64 would decode to
            // 48 bytes and be refused anyway.
            if (text.Length == 64 && IsHex(text))
            {
                raw = new byte[32];
                for (int i = 0; i < 32; i++) raw[i] = Convert.ToByte(text.Substring(i * 2, 2), 16);
            }
            else
            {
                try { raw = Convert.FromBase64String(text); }
                catch (FormatException) { raw = null; }
            }
            // A SHA-256 is 32 bytes: base64 of 44 characters, or 64 hex digits.
            if (raw == null || raw.Length != 32)
                throw new ArgumentException(
                    "a pin is the SHA-256 of a SubjectPublicKeyInfo: 32 bytes as base64 or hex", param);
            return Convert.ToBase64String(raw);
        }

        private static bool IsHex(string s)
        {
            foreach (char c in s)
                if (!((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F')))
                    return false;
            return true;
        }

        private static void ReadTlv(byte[] d, ref int pos, int limit,
                                    int expectTag, out int contentStart, out int contentLength, out int end)
        {
            if (pos + 2 > limit) throw new ArgumentException("truncated certificate");
            int tag = d[pos];
            if (expectTag >= 0 && tag != expectTag)
                throw new ArgumentException("unexpected DER tag 0x" + tag.ToString("X2") + " in certificate");
            int p = pos + 1;
            int length = d[p++];
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                // At most four length bytes are accepted, so a length fits an int; a result past
                // 2^31 turns negative and is refused below.
                if (count == 0 || count > 4 || p + count > limit)
                    throw new ArgumentException("bad DER length in certificate");
                length = 0;
                for (int i = 0; i < count; i++) length = (length << 8) | d[p++];
            }
            // Every element must end within its parent's limit, so a bad length can never read
            // beyond the enclosing structure.
            if (length < 0 || p + length > limit)
                throw new ArgumentException("DER element runs past the certificate");
            contentStart = p;
            contentLength = length;
            end = p + length;
            pos = end;
        }
    }
}
