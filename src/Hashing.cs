/*
 * Turns a string into its SHA-256 hash as hex text, the form in which passwords are stored.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace PokerGameNEAProj
{
    public static class Hashing
    {
        // SHA-256 of the string, written as hex.
        public static string HashStr(string str)
        {
            using (SHA256 sha = SHA256.Create())
            {
                // BitConverter writes bytes as dash-separated pairs, so removing the dashes leaves
                // 64 uppercase hex digits.
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(str))).Replace("-", "");
            }
        }
    }
}
