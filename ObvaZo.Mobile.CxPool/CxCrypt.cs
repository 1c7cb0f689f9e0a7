/*
 * String hashing and symmetric encryption helpers. HashMd5 returns uppercase hex; HashSha512
 * returns newPrefix followed by Base64. The string Encrypt and Decrypt convert between UTF-16 text
 * and Base64 ciphertext with Rijndael, using a key and IV that PasswordDerivedKey computes from
 * two fixed strings. Hash failures are logged silently and return an empty string; encryption
 * failures are shown through HandleError and return empty results.
 */
using System;
using System.Text;
using System.Security.Cryptography;


namespace ObvaZo.Mobile.CxPool
{
    public class CxCrypt
    {
        public static string newPrefix = "Cx440";
        private static string ivPw = "<IV_PASSWORD>";
        private static string keyPw = "<KEY_PASSWORD>";

        /// <summary>
        /// ascii selects ASCII bytes, where non-ASCII characters become '?', or UTF-16 bytes, so
        /// the two modes hash the same text differently. The 16-byte digest yields 32 uppercase hex
        /// characters.
        /// </summary>
        public static string HashMd5( string plain, bool ascii )
        {
            try
            {
                using ( MD5 md5 = MD5.Create() )
                {
                    byte[] bytes;
                    if ( ascii )
                        bytes = Encoding.ASCII.GetBytes( plain );
                    else
                        bytes = Encoding.Unicode.GetBytes( plain );

                    byte[] hash = md5.ComputeHash( bytes );
                    StringBuilder sb = new StringBuilder();
                    for ( int i = 0; i < hash.Length; i++ )
                    {
                        sb.Append( hash[i].ToString( "X2" ) );
                    }
                    return sb.ToString();
                }
            }
            catch ( Exception ex )
            {
                CxCommon.HandleErrorSilent( "CxCrypt.HashMd5", ex );
                return string.Empty;
            }
        }

        /// <summary>
        /// The 64-byte digest becomes 88 Base64 characters, so with the five-character prefix the
        /// result is 93 characters long.
        /// </summary>
        public static string HashSha512( string plain )
        {
            try
            {
                using ( SHA512 sha512 = SHA512.Create() )
                {
                    byte[] bytes = Encoding.UTF8.GetBytes( plain );
                    byte[] hash = sha512.ComputeHash( bytes );
                    return newPrefix + Convert.ToBase64String( hash );
                }
            }
            catch ( Exception ex )
            {
                CxCommon.HandleErrorSilent( "CxCrypt.HashSha512", ex );
                return string.Empty;
            }
        }

        /// <summary>
        /// With a 32-byte key and 16-byte IV, Rijndael.Create uses its defaults of a 128-bit block,
        /// CBC mode and PKCS7 padding. Closing the CryptoStream writes the final padded block, so
        /// the MemoryStream is read only after Close.
        /// </summary>
        private static byte[] Encrypt( byte[] clearData, byte[] Key, byte[] IV )
        {
            try
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                Rijndael alg = Rijndael.Create();
                alg.Key = Key;
                alg.IV = IV;
                CryptoStream cs = new CryptoStream( ms, alg.CreateEncryptor(), CryptoStreamMode.Write );
                cs.Write( clearData, 0, clearData.Length );
                cs.Close();
                return ms.ToArray();
            }
            catch ( Exception ex )
            {
                CxCommon.HandleError( "CxCrypt.Encrypt", ex );
                return new byte[0];
            }
        }

        /// <summary>
        /// The text is encoded as UTF-16 before encryption, so Decrypt must decode with the same
        /// encoding. If the inner Encrypt fails, it returns an empty array and this returns an
        /// empty string.
        /// </summary>
        public static string Encrypt( string clearText )
        {
            try
            {
                byte[] clearBytes = Encoding.Unicode.GetBytes( clearText );
                byte[] key = new byte[32];
                byte[] iv = new byte[16];
                PasswordDerivedKey( ref key, ref iv );
                return Convert.ToBase64String( Encrypt( clearBytes, key, iv ) );
            }
            catch ( Exception ex )
            {
                CxCommon.HandleError( "CxCrypt.Encrypt", ex );
                return string.Empty;
            }
        }

        /// <summary>
        /// A wrong key or damaged data normally fails on the final padding check at Close. That
        /// failure is reported through HandleError and yields an empty array.
        /// </summary>
        public static byte[] Decrypt( byte[] cipherData, byte[] Key, byte[] IV )
        {
            try
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                using ( Rijndael alg = Rijndael.Create() )
                {
                    alg.Key = Key;
                    alg.IV = IV;
                    using ( CryptoStream cs = new CryptoStream( ms, alg.CreateDecryptor(), CryptoStreamMode.Write ) )
                    {
                        cs.Write( cipherData, 0, cipherData.Length );
                        cs.Close();
                    }
                }
                return ms.ToArray();
            }
            catch ( Exception ex )
            {
                CxCommon.HandleError( "CxCrypt.Decrypt", ex );
                return new byte[0];
            }
        }

        public static string Decrypt( string cipherText )
        {
            try
            {
                byte[] cipherBytes = Convert.FromBase64String( cipherText );
                byte[] key = new byte[32];
                byte[] iv = new byte[16];
                PasswordDerivedKey( ref key, ref iv );
                byte[] clearBytes = Decrypt( cipherBytes, key, iv );
                return Encoding.Unicode.GetString( clearBytes, 0, clearBytes.Length );
            }
            catch ( Exception ex )
            {
                CxCommon.HandleError( "CxCrypt.Decrypt", ex );
                return string.Empty;
            }
        }

        /// <summary>
        /// Fills the arrays passed in: key bytes 0–15 get the MD5 of keyPw, key bytes 16–31 get the
        /// MD5 of ivPw, and all 16 IV bytes get the MD5 of keyPw.
        /// </summary>
        private static void PasswordDerivedKey( ref byte[] key, ref byte[] iv )
        {
            MD5 hash = MD5.Create();
            if ( 128 == hash.HashSize )
            {
                byte[] keyPwHash = hash.ComputeHash( Encoding.Unicode.GetBytes( keyPw ) );
                byte[] ivPwHash = hash.ComputeHash( Encoding.Unicode.GetBytes( ivPw ) );
                Buffer.BlockCopy( keyPwHash, 0, key, 0, 16 );
                Buffer.BlockCopy( ivPwHash, 0, key, 16, 16 );
                Buffer.BlockCopy( keyPwHash, 0, iv, 0, 16 );
            }
        }
    }
}
