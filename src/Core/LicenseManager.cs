/*
 * Checks a license key made of two Base64URL segments, a data part and an RSA signature, against
 * an embedded public key. On success it records premium activation in the shared settings.
 * ActivateLicense calls VerifyLicenseKey and only then writes IsPremiumActivated and the key
 * through SettingsManager. If SettingsManager.Current was never loaded, that save writes default
 * settings with just these two fields set.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace AlarmApp.Core
{
   public class LicenseManager
    {
        /// <summary>
        /// RSA public key in XML form, read by RSA.FromXmlString; only its signature verification
        /// is used here.
        /// </summary>
        private const string PublicKeyXml = "<RSAKeyValue><Modulus>wbc6RupkR5FG1YhEVzf0oyGU0/0nLk4L1Ixh8a6euNGe4Avd3YHeN5eXPWFe3PvFSjtSLOCOSg9LAgyUuJqhQeU66FBCDdNsfxtGWTxMizNxHAbMdJCPD3Uh6n32fG1LFbLnQlTwCEpb4WEtPdBvs2WIYCuW5iCQnPOpFZZ/7flJfKVVNwvDOVk+lQV4rUK7GivEFV7AJA14gu56D9S1mKmlAusHQNuJzZ8IKbq7qg5oz1LlE1hk4MKYqyWE5jiLLVqwG6S6m7QZrNjY8/q9wHKeZD2cRRbuuIe5wBupr1Jw7Ck4WosKWC+MxG8Fid1e1rXrNDczqb9Rluk47u73WQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";


        public LicenseManager()
        {
        }

        /// <summary>
        /// ライセンスキーを検証し、有効であればプレミアム機能を有効化する。
        /// </summary>
        /// <param name="licenseKey">検証するライセンスキー。</param>
        /// <returns>ライセンスキーが有効な場合はtrue。</returns>
        public bool ActivateLicense(string licenseKey)
        {
            if (VerifyLicenseKey(licenseKey))
            {
                // Settings change only after verification passes, so an invalid key leaves the
                // stored settings untouched and the method returns false.
                SettingsManager.Current.IsPremiumActivated = true;
                SettingsManager.Current.LicenseKey = licenseKey;
                SettingsManager.SaveSettings();
                return true;
            }

            return false;
        }

        /// <summary>
        /// ライセンスキーの署名を検証する。
        /// </summary>
        public bool VerifyLicenseKey(string licenseKey)
        {
            if (string.IsNullOrWhiteSpace(licenseKey))
            {
                return false;
            }

            try
            {
                // The key must contain exactly one dot; "a.b" gives two parts, while "a.b.c" or a
                // key with no dot gives another count and is rejected.
                string[] parts = licenseKey.Split('.');
                if (parts.Length != 2)
                {
                    return false;
                }

                // Base64 URLセーフ 形式を標準Base64に戻す処理
                string base64Part1 = parts[0].Replace('-', '+').Replace('_', '/');
                string base64Part2 = parts[1].Replace('-', '+').Replace('_', '/');

                // パディング（=）の補完
                base64Part1 = base64Part1.PadRight(base64Part1.Length + (4 - base64Part1.Length % 4) % 4, '=');
                // Restores the padding that Base64URL drops: a 6-character segment gets (4 - 6 %
                // 4) % 4 = 2 '=' signs to reach 8, while a length already divisible by 4 gets (4 -
                // 0) % 4 = 0.
                base64Part2 = base64Part2.PadRight(base64Part2.Length + (4 - base64Part2.Length % 4) % 4, '=');

                // FromBase64String throws on characters outside the alphabet or on bad length, and
                // the catch below turns that into false.
                var data = Convert.FromBase64String(base64Part1);
                var signature = Convert.FromBase64String(base64Part2);

                using (var rsa = RSA.Create())
                {
                    rsa.FromXmlString(PublicKeyXml);
                    // Checks a PKCS#1 v1.5 signature over the SHA-256 hash of the decoded data;
                    // the data bytes are not otherwise inspected.
                    return rsa.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                }
            }
            catch
            {
                // Any exception from splitting, decoding, loading the key or verifying counts as
                // an invalid key instead of reaching the caller.
                return false;
            }
        }
    }
}
