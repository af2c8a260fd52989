using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Clone.Tests
{
    /// <summary>A local CA and a localhost certificate it issues, made fresh for a test.</summary>
    public sealed class TestCerts
    {
        public X509Certificate2 Ca { get; }
        public X509Certificate2 Leaf { get; }

        public TestCerts(string name = "localhost")
        {
            using var caKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var caReq = new CertificateRequest("CN=Clone Test CA", caKey, HashAlgorithmName.SHA256);
            caReq.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            caReq.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
            Ca = caReq.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(30));

            using var leafKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var leafReq = new CertificateRequest("CN=" + name, leafKey, HashAlgorithmName.SHA256);
            var san = new SubjectAlternativeNameBuilder();
            san.AddDnsName(name);
            leafReq.CertificateExtensions.Add(san.Build());
            leafReq.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
            var serial = new byte[8];
            RandomNumberGenerator.Fill(serial);
            using var issued = leafReq.Create(Ca, DateTimeOffset.UtcNow.AddHours(-1), DateTimeOffset.UtcNow.AddDays(7), serial);
            Leaf = issued.CopyWithPrivateKey(leafKey);
        }

        /// <summary>The chain a client builds for the leaf when the server sends the CA along.</summary>
        public X509Chain ChainOfLeaf()
        {
            var chain = new X509Chain();
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
            chain.ChainPolicy.ExtraStore.Add(Ca);
            chain.Build(Leaf);
            return chain;
        }
    }
}
