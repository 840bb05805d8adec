using System;
using System.Text;

namespace MivoNia
{
    /// <summary>
    /// Keyed byte substitution for the encrypted files (.henc/.benc/.senc), offline project data
    /// and probe firmware. The key (the probe serial number as ASCII, or the four bytes of an
    /// integer key) shuffles a 256-entry table the way the RC4 key schedule does. A byte's
    /// substitute does not depend on its position, so any part of an encrypted file decrypts on
    /// its own, which the per-part download and verify rely on. dst gets src's first len bytes
    /// transformed, or stays null when there is no key.
    /// </summary>
    public static class Encryption
    {
        public static void ByteDataEncryption(int len, string key, byte[] src, ref byte[] dst)
        {
            dst = Transform(len, Encoding.ASCII.GetBytes(key ?? string.Empty), src, false);
        }

        public static void ByteDataDecryption(int len, string key, byte[] src, ref byte[] dst)
        {
            dst = Transform(len, Encoding.ASCII.GetBytes(key ?? string.Empty), src, true);
        }

        public static void ByteDataEncryption(int len, int key, byte[] src, ref byte[] dst)
        {
            dst = Transform(len, BitConverter.GetBytes(key), src, false);
        }

        public static void ByteDataDecryption(int len, int key, byte[] src, ref byte[] dst)
        {
            dst = Transform(len, BitConverter.GetBytes(key), src, true);
        }

        /// <summary>
        /// The key number that MakeEnFile checks before it encrypts: FNV-1a over the serial
        /// number, 0 for an empty one.
        /// </summary>
        public static UInt32 SW_GetEncrptionKey(string atlinkSN)
        {
            if (string.IsNullOrEmpty(atlinkSN))
                return 0;
            UInt32 hash = 2166136261;
            foreach (byte b in Encoding.ASCII.GetBytes(atlinkSN))
                hash = (hash ^ b) * 16777619;
            return hash;
        }

        private static byte[] Transform(int len, byte[] key, byte[] src, bool decrypt)
        {
            if (key.Length == 0 || src == null || len < 0 || len > src.Length)
                return null;
            byte[] table = new byte[256];
            for (int i = 0; i < 256; i++)
                table[i] = (byte)i;
            for (int i = 0, j = 0; i < 256; i++)
            {
                j = (j + table[i] + key[i % key.Length]) & 0xFF;
                byte t = table[i]; table[i] = table[j]; table[j] = t;
            }
            byte[] inverse = new byte[256];
            for (int i = 0; i < 256; i++)
                inverse[table[i]] = (byte)i;
            byte[] dst = new byte[len];
            for (int n = 0; n < len; n++)
                dst[n] = decrypt ? inverse[src[n]] : table[src[n]];
            return dst;
        }
    }
}
