using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine.Networking;

namespace Anstoss.BugReporting
{
    /// <summary>
    /// Accepts a server certificate only when a chain can be built for it and it is issued for the
    /// expected host. Empty data, or data that fails to parse, is rejected.
    /// </summary>
    public class UnityCertificateHandler : CertificateHandler
    {
        private readonly string host;

        public UnityCertificateHandler(string host)
        {
            this.host = host;
        }

        protected override bool ValidateCertificate(byte[] certificateData)
        {
            if (certificateData == null || certificateData.Length == 0)
            {
                return false;
            }

            try
            {
                using (var certificate = new X509Certificate2(certificateData))
                using (var chain = new X509Chain())
                {
                    return chain.Build(certificate) && certificate.MatchesHostname(host);
                }
            }
            catch (CryptographicException)
            {
                return false;
            }
        }
    }

}
