using System.Security.Cryptography.X509Certificates;
using Clone.Stubs.GameServer;

namespace Clone.Tests
{
    public static class TestCerts
    {
        /// <summary>The chain a client builds for the stand-in's certificate when the CA comes along.</summary>
        public static X509Chain ChainOfLeaf(LocalCa ca)
        {
            var chain = new X509Chain();
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.ChainPolicy.DisableCertificateDownloads = true;
            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
            chain.ChainPolicy.ExtraStore.Add(ca.Ca);
            chain.Build(ca.Leaf);
            return chain;
        }
    }
}
