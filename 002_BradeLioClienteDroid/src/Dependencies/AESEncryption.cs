/*
 * Implements the shared encryption contract with Rijndael in CBC mode and the default 128-bit
 * block, so it is AES-256. The key comes from a configured password and salt through
 * PasswordDeriveBytes, the IV comes from configuration, and ciphertext travels as Base64. Encrypt
 * and Decrypt repeat the same derivation. A string therefore round-trips only while the configured
 * password, salt, hash algorithm, IV and the two constants stay the same. Null or empty input maps
 * to an empty string in both directions.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;

[assembly: Xamarin.Forms.Dependency(typeof(BradeLio.Cliente.Droid.Dependencies.AESEncryption))]

namespace BradeLio.Cliente.Droid.Dependencies
{
    /// <summary>
    /// AESEncryption
    /// </summary>
    public class AESEncryption : IAESEncryption
    {
        /// <summary>
        /// The PAS s_ iterations
        /// </summary>
        private const int PASS_ITERATIONS = 2;
        /// <summary>
        /// The ke y_ size
        /// </summary>
        private const int KEY_SIZE = 256;

        /// <summary>
        /// Encrypts the specified cadena.
        /// </summary>
        /// <param name="cadena">The cadena.</param>
        /// <returns></returns>
        public string Encrypt(string cadena)
        {
            if (string.IsNullOrEmpty(cadena))
            {
                return string.Empty;
            }
            // The IV is taken byte for byte from the configured ASCII string. With a 128-bit block
            // it must be exactly 16 bytes, or CreateEncryptor throws.
            byte[] _ivh = Encoding.ASCII.GetBytes(Configuracion.Config.EncryptionInitialVector);
            byte[] _slt = Encoding.ASCII.GetBytes(Configuracion.Config.EncryptionSalt );
            byte[] _txt = Encoding.UTF8.GetBytes(cadena);
            // KEY_SIZE / 8 = 256 / 8 = 32 key bytes, which selects AES-256.
            byte[] _key = new PasswordDeriveBytes(Configuracion.Config.EncryptionPass, _slt, Configuracion.Config.EncryptionHasAlgorithm, PASS_ITERATIONS).GetBytes(KEY_SIZE / 8);
            RijndaelManaged _aes = new RijndaelManaged();
            _aes.Mode = CipherMode.CBC;
            byte[] cipherTextBytes = null;
            using (ICryptoTransform _trn = _aes.CreateEncryptor(_key, _ivh))
            {
                using (MemoryStream _mss = new MemoryStream())
                {
                    using (CryptoStream _crs = new CryptoStream(_mss, _trn, CryptoStreamMode.Write))
                    {
                        _crs.Write(_txt, 0, _txt.Length);
                        // FlushFinalBlock writes the padded last block (PKCS7 by default) before
                        // the bytes are taken. A 5-byte text gives 16 cipher bytes, or 24 Base64
                        // characters, and a 16-byte text gets a full extra block, giving 32 bytes.
                        _crs.FlushFinalBlock();
                        cipherTextBytes = _mss.ToArray();
                        _mss.Close();
                        _crs.Close();
                    }
                }
            }
            // Clear releases the key material held by the algorithm object.
            _aes.Clear();
            var cipherText = Convert.ToBase64String(cipherTextBytes);
            return cipherText;
        }

        /// <summary>
        /// Decrypts the specified cadena.
        /// </summary>
        /// <param name="cadena">The cadena.</param>
        /// <returns></returns>
        public string Decrypt(string cadena)
        {
            if (string.IsNullOrEmpty(cadena))
            {
                return string.Empty;
            }
            var _ivh = Encoding.ASCII.GetBytes(Configuracion.Config.EncryptionInitialVector);
            var _slt = Encoding.ASCII.GetBytes(Configuracion.Config.EncryptionSalt);
            // Invalid Base64 throws FormatException here, and nothing in this method catches it.
            var cipherText = Convert.FromBase64String(cadena);
            var _key = new PasswordDeriveBytes(Configuracion.Config.EncryptionPass, _slt, Configuracion.Config.EncryptionHasAlgorithm, PASS_ITERATIONS).GetBytes(KEY_SIZE / 8);
            RijndaelManaged _aes = new RijndaelManaged();
            _aes.Mode = CipherMode.CBC;
            // Padding is stripped during decryption, so the plaintext is never longer than the
            // ciphertext and this buffer always fits; byteCount records the real length.
            var plainTextBytes = new byte[cipherText.Length];
            var byteCount = 0;
            using (ICryptoTransform _trn = _aes.CreateDecryptor(_key, _ivh))
            {
                using (MemoryStream _mss = new MemoryStream(cipherText))
                {
                    using (CryptoStream _crs = new CryptoStream(_mss, _trn, CryptoStreamMode.Read))
                    {
                        // One Read may return part of the text (.NET 6+): read to the end.
                        int leidos;
                        while ((leidos = _crs.Read(plainTextBytes, byteCount, plainTextBytes.Length - byteCount)) > 0)
                        {
                            byteCount += leidos;
                        }
                        _mss.Close();
                        _crs.Close();
                    }
                }
            }
            _aes.Clear();
            // Only the first byteCount bytes are decoded, which drops the unused tail of the
            // buffer. A wrong password, salt or IV usually fails earlier, as a padding
            // CryptographicException while reading.
            return Encoding.UTF8.GetString(plainTextBytes, 0, byteCount);
        }
    }
}
