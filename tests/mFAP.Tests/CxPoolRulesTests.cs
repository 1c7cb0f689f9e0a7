using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ObvaZo.Mobile.CxPool;
using OtpNet;
using Xunit;

namespace mFAP.Tests
{
    // Rules of the library that need no platform.
    public class CxPoolRulesTests
    {
        /// <summary>
        /// A 15-character salt, used as it stands in all three stored forms.
        /// </summary>
        const string Salt = "0123456789ABCDE";

        static string Hex(byte[] hash) => Convert.ToHexString(hash);

        [Fact]
        public void CheckPasswordAcceptsTheNewAndBothOldHashForms()
        {
            // The stored forms are "Cx440" + base64 SHA-512 + salt, salt + hex MD5 of ASCII, and
            // "FEFF" + salt + hex MD5 of UTF-16. Each hashes salt + lower-case user name +
            // password.
            string sha = "Cx440" + Convert.ToBase64String(SHA512.HashData(Encoding.UTF8.GetBytes(Salt + "anna" + "secret"))) + Salt;
            string md5Ascii = Salt + Hex(MD5.HashData(Encoding.ASCII.GetBytes(Salt + "anna" + "secret")));
            string md5Unicode = "FEFF" + Salt + Hex(MD5.HashData(Encoding.Unicode.GetBytes(Salt + "anna" + "secret")));

            foreach (string saved in new[] { sha, md5Ascii, md5Unicode })
            {
                Assert.True(CxSec.CheckPassword("secret", saved, "Anna"));
                // The password is compared case-sensitively; the user name is part of the hash.
                Assert.False(CxSec.CheckPassword("Secret", saved, "Anna"));
                Assert.False(CxSec.CheckPassword("secret", saved, "Otto"));
            }
        }

        [Fact]
        public void ColumnTypeIsMappedWithoutItsSize()
        {
            Assert.Equal(DataTypeEnum.adVarWChar, CxDatabase.MakeAdoTypeFromSqliteType("NVARCHAR(254)"));
            // The size in brackets is dropped before mapping; DECIMAL maps to adEmpty.
            Assert.Equal(DataTypeEnum.adEmpty, CxDatabase.MakeAdoTypeFromSqliteType("DECIMAL(10,2)"));
        }

        [Fact]
        public void OneTimePasswordIsTheTotpOfTheBase32Key()
        {
            const string key = "JBSWY3DPEHPK3PXP";
            var totp = new Totp(Base32Encoding.ToBytes(key), 30, OtpHashMode.Sha1, 6);
            // Codes are taken before and after the call, so the test also passes when a 30 s step
            // ends in between.
            string before = totp.ComputeTotp(DateTime.UtcNow);
            string code = Authenticator.GenerateOneTimePassword(key, 6, 30);
            Assert.Contains(code, new[] { before, totp.ComputeTotp(DateTime.UtcNow) });
        }

        [Fact]
        public void ZipOpensOnlyWithItsPassword()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            string file = Path.Combine(dir, "syncArtikel.xml");
            File.WriteAllText(file, "<CxSyncTable/>");
            string zip = Path.Combine(dir, "data.zip");
            CxZip.DoZip(zip, new[] { file }, "mandat-pw");

            CxZip.DoUnzip(zip, Path.Combine(dir, "out"), "mandat-pw", out List<string> files);
            Assert.Equal("<CxSyncTable/>", File.ReadAllText(Assert.Single(files)));

            Assert.ThrowsAny<Exception>(() => CxZip.DoUnzip(zip, Path.Combine(dir, "bad"), "wrong", out _));
        }
    }
}
