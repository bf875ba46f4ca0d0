using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine.Networking;

namespace Anstoss.BugReporting
{
    /// <summary>
    /// Accepts a server certificate only when a chain can be built for it. Empty data, or data that
    /// fails to parse, is rejected.
    /// </summary>
    public class UnityCertificateHandler : CertificateHandler
    {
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
                    return chain.Build(certificate);
                }
            }
            catch (CryptographicException)
            {
                return false;
            }
        }
    }

}
