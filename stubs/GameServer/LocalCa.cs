// Stand-in for the game's servers: the local certificate authority they present.
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Clone.Core.Net.Live;

namespace Clone.Stubs.GameServer
{
    /// <summary>
    /// A CA made at start, a `localhost` certificate it issues, and a second (backup) CA whose only
    /// use is its pin: the client takes a primary and a backup pin, never fewer.
    /// <para>
    /// A TLS server never sends the self-signed CA itself, so the certificate names where its issuer
    /// can be fetched (the standard "CA issuers" address); a plain listener on loopback serves the CA's
    /// public certificate there, and the client's platform builds the chain up to it.
    /// </para>
    /// </summary>
    public sealed class LocalCa : IDisposable
    {
        readonly HttpListener _issuer = new HttpListener();

        public X509Certificate2 Ca { get; }
        public X509Certificate2 Leaf { get; }
        public string PrimaryPin { get; }
        public string BackupPin { get; }

        public LocalCa(string hostName = "localhost")
        {
            Ca = MakeCa("CN=Clone stand-in CA");
            using (var backup = MakeCa("CN=Clone stand-in backup CA")) BackupPin = TlsOptions.SpkiSha256(backup);
            PrimaryPin = TlsOptions.SpkiSha256(Ca);

            string issuerUrl = ServeIssuer();
            using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var req = new CertificateRequest("CN=" + hostName, key, HashAlgorithmName.SHA256);
            var san = new SubjectAlternativeNameBuilder();
            san.AddDnsName(hostName);
            req.CertificateExtensions.Add(san.Build());
            req.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
            req.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(
                new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            req.CertificateExtensions.Add(new X509AuthorityInformationAccessExtension(null, new[] { issuerUrl }));
            var serial = new byte[8];
            RandomNumberGenerator.Fill(serial);
            using var issued = req.Create(Ca, DateTimeOffset.UtcNow.AddHours(-1), DateTimeOffset.UtcNow.AddDays(30), serial);
            // Exported and read back so the key is usable by the TLS layer on every platform.
            Leaf = X509CertificateLoader.LoadPkcs12(issued.CopyWithPrivateKey(key).Export(X509ContentType.Pkcs12), null);
        }

        string ServeIssuer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string prefix = "http://127.0.0.1:" + port + "/";
            _issuer.Prefixes.Add(prefix);
            _issuer.Start();
            byte[] der = Ca.RawData;
            _issuer.BeginGetContext(Serve, der);
            return prefix + "ca.cer";
        }

        void Serve(IAsyncResult ar)
        {
            HttpListenerContext context;
            try { context = _issuer.EndGetContext(ar); }
            catch (Exception) { return; }
            _issuer.BeginGetContext(Serve, ar.AsyncState);
            byte[] der = (byte[])ar.AsyncState;
            context.Response.ContentType = "application/pkix-cert";
            context.Response.OutputStream.Write(der, 0, der.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            _issuer.Close();
        }

        static X509Certificate2 MakeCa(string subject)
        {
            using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var req = new CertificateRequest(subject, key, HashAlgorithmName.SHA256);
            req.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            req.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
            return req.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(365));
        }
    }
}
