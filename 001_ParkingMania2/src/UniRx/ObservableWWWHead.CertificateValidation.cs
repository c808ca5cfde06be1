/*
 * Installs a process-wide HTTPS certificate check when ObservableWWWHead is first used, by
 * registering CertificateValidationCallBack with ServicePointManager. Any exception during
 * registration is swallowed, so type initialization still succeeds.
 */
using System;
using System.Net;
using UnityEngine;

namespace UniRx
{
    public static partial class ObservableWWWHead
    {
        static System.Net.Security.RemoteCertificateValidationCallback certificateValidationCallBack;

        static ObservableWWWHead()
        {
            try
            {
                if (certificateValidationCallBack == null)
                {
                    certificateValidationCallBack = CertificateValidationCallBack;
                }

                ServicePointManager.ServerCertificateValidationCallback = certificateValidationCallBack;
            }
            catch
            {
            }
        }

        static bool CertificateValidationCallBack(System.Object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Any reported SSL policy error, such as a name mismatch or an untrusted chain,
            // rejects the certificate.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
    }
}
