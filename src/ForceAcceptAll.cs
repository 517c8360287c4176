/*
 * Validates a server certificate for UnityWebRequest by building an X509 chain from the raw
 * certificate bytes, and accepts it only when the chain builds.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.Networking;

public class ForceAcceptAll : CertificateHandler
{
    protected override bool ValidateCertificate(byte[] certificateData)
    {
        if (certificateData == null || certificateData.Length == 0) return false;

        // Any parsing or chain-building exception rejects the certificate instead of propagating.
        try
        {
            using (var certificate = new X509Certificate2(certificateData))
            using (var chain = new X509Chain())
            {
                return chain.Build(certificate);
            }
        }
        catch
        {
            return false;
        }
    }
}
