/*
 * Computes a time-based one-time password: the current UTC time is counted in steps of period
 * seconds, that step number is signed with HMAC-SHA1 under the Base32-decoded key, and four hash
 * bytes picked by the hash's last nibble become a code of the requested digit count.
 */
using System;
using System.Security.Cryptography;
using OtpNet;

namespace ObvaZo.Mobile.CxPool
{
    public class Authenticator
    {
        private const long unixEpochTicks = 621355968000000000;
        private const long ticksToSeconds = TimeSpan.TicksPerSecond;
        private static int step = 30;
        private static int totpSize = 6;

        #region Static

        public static String GenerateOneTimePassword(String key, int digits,int period)
        {
            // digits and period go into static fields that CalculateTimeStepFromTimestamp and
            // Digits read, so they must be set before the time step is computed.
            totpSize=digits;
            step = period;
            // Convert input secret key to bytes
            byte[] bytes = Base32Encoding.ToBytes(key);

            // Hmac SHA1
            byte[] timeBytes = GetBigEndianBytes(CalculateTimeStepFromTimestamp(DateTime.UtcNow));
            HMACSHA1 hmac = new HMACSHA1() { Key = bytes };
            byte[] hash = hmac.ComputeHash(timeBytes);

            // Last 4 bits
            int offset = hash[hash.Length - 1] & 0xf;

            // Take 4 bytes starting at offset as a 32-bit integer in big-endian byte order
            int binaryCode = (hash[offset] & 0x7f) << 24
               | (hash[offset + 1] & 0xff) << 16
               | (hash[offset + 2] & 0xff) << 8
               | (hash[offset + 3] & 0xff);

            return Digits(binaryCode, totpSize);
        }

        #endregion

        #region Privates and internals

        private static byte[] GetBigEndianBytes(long input)
        {

            byte[] data = BitConverter.GetBytes(input);
            Array.Reverse(data);
            return data;
        }

        private static long CalculateTimeStepFromTimestamp(DateTime timestamp)
        {
            // Example: 90 seconds after the Unix epoch with a 30-second step gives step 3; integer
            // division drops the remainder, so the code changes only at step boundaries.
            Int64 unixTimestamp = (timestamp.Ticks - unixEpochTicks) / ticksToSeconds;
            unixTimestamp /= Authenticator.step;

            return unixTimestamp;
        }

        private static string Digits(long input, int digitCount)
        {
            // Example: 1234567 with six digits gives 234567, and a smaller remainder such as 4567
            // is padded to 004567.
            return ((int)input % (int)Math.Pow(10, digitCount)).ToString().PadLeft(digitCount, '0');
        }
        #endregion


    }
}
