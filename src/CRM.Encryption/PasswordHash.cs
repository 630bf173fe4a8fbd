/*
 * Hash draws a fresh 16-byte random salt and stores it with the iteration count beside a 32-byte
 * derived key. Verify re-derives the key using the salt and count read back from the stored
 * string, so hashes made under another count still check.
 */
using System;
using System.Security.Cryptography;

namespace CRM.Encryption
{
    // Salted password hashes (PBKDF2-SHA256), stored as "iterations:salt:hash" in Base64.
    public static class PasswordHash
    {
        private const int Iterations = 100000;

        public static string Hash(string password)
        {
            byte[] salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(salt);
            return Iterations + ":" + Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(Derive(password, salt, Iterations));
        }

        public static bool Verify(string password, string stored)
        {
            string[] parts = stored.Split(':');
            // Parts that are not valid Base64, or a count that is not a number, throw instead of
            // returning false.
            if (parts.Length != 3) return false;
            byte[] expected = Convert.FromBase64String(parts[2]);
            byte[] actual = Derive(password, Convert.FromBase64String(parts[1]), int.Parse(parts[0]));
            // Starts from the length difference and ORs in every byte pair without stopping early.
            // So unequal lengths fail, and the time taken does not depend on where the first
            // mismatch is.
            int diff = expected.Length ^ actual.Length;
            for (int i = 0; i < expected.Length && i < actual.Length; i++) diff |= expected[i] ^ actual[i];
            return diff == 0;
        }

        private static byte[] Derive(string password, byte[] salt, int iterations)
        {
            using (var kdf = new Rfc2898DeriveBytes(password, salt, iterations, HashAlgorithmName.SHA256)) return kdf.GetBytes(32);
        }
    }
}
