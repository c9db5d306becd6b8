/*
 * Checks a license key against an embedded RSA public key and, if the signature is valid, records
 * premium activation in settings. The key has the form payload.signature, each part in base64url.
 * The signature is checked over the raw payload bytes, and the payload's content is never
 * inspected.
 */
using System;
using System.Security.Cryptography;

namespace AlarmApp.Persistence
{
    public class LicenseValidator
    {
        // 生成時と完全に同じPublicKeyを使用
        private const string RSA_PUBLIC_KEY = @"<RSAKeyValue><Modulus>wbc6RupkR5FG1YhEVzf0oyGU0/0nLk4L1Ixh8a6euNGe4Avd3YHeN5eXPWFe3PvFSjtSLOCOSg9LAgyUuJqhQeU66FBCDdNsfxtGWTxMizNxHAbMdJCPD3Uh6n32fG1LFbLnQlTwCEpb4WEtPdBvs2WIYCuW5iCQnPOpFZZ/7flJfKVVNwvDOVk+lQV4rUK7GivEFV7AJA14gu56D9S1mKmlAusHQNuJzZ8IKbq7qg5oz1LlE1hk4MKYqyWE5jiLLVqwG6S6m7QZrNjY8/q9wHKeZD2cRRbuuIe5wBupr1Jw7Ck4WosKWC+MxG8Fid1e1rXrNDczqb9Rluk47u73WQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// Settings are changed and saved only when the check passes. A failed check leaves them
        /// untouched.
        /// </summary>
        public bool Activate(string key)
        {
            if (VerifyLicenseKey(key))
            {
                SettingsStore.GetSettings().IsPremiumActivated = true;
                SettingsStore.GetSettings().LicenseKey = key;
                SettingsStore.SaveSettings();
                return true;
            }
            return false;
        }

        public bool VerifyLicenseKey(string key)
        {
            if (string.IsNullOrWhiteSpace(key)) return false;

            try
            {
                var parts = key.Split('.');
                // A key with zero dots or more than one dot is rejected.
                if (parts.Length != 2) return false;

                string payloadBase64 = parts[0].Replace('-', '+').Replace('_', '/');
                string signatureBase64 = parts[1].Replace('-', '+').Replace('_', '/');

                // Pad with '=' to multiple of 4
                payloadBase64 = payloadBase64.PadRight(payloadBase64.Length + (4 - payloadBase64.Length % 4) % 4, '=');
                signatureBase64 = signatureBase64.PadRight(signatureBase64.Length + (4 - signatureBase64.Length % 4) % 4, '=');

                byte[] payloadBytes = Convert.FromBase64String(payloadBase64);
                byte[] signatureBytes = Convert.FromBase64String(signatureBase64);

                using (var rsa = RSA.Create())
                {
                    rsa.FromXmlString(RSA_PUBLIC_KEY);
                    // Uses SHA-256 with PKCS#1 v1.5 padding, so the signer must have used the same
                    // hash and padding.
                    return rsa.VerifyData(payloadBytes, signatureBytes, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
