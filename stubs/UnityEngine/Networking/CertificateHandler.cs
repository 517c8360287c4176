// Stand-in for Unity's UnityEngine.Networking.CertificateHandler (engine not available here).
using System;

namespace UnityEngine.Networking
{
    public class CertificateHandler : IDisposable
    {
        // Asked with the server certificate (DER bytes) when a TLS connection is made.
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;

        internal bool Validate(byte[] certificateData) => ValidateCertificate(certificateData);

        public void Dispose()
        {
        }
    }
}
