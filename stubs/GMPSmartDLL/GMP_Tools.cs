// Stand-in for the vendor's GMP3 wrapper and the ÖKC (fiscal cash register); not the real one.
// Text helpers for the byte buffers the device fills.

using System.Text;

namespace Lib_GMPSmartDLL_Utility
{
    public static class GMP_Tools
    {
        // Code page 1254 text up to the first zero byte.
        public static string SetEncoding(byte[] bytes)
        {
            return Encoding.GetEncoding(1254).GetString(bytes, 0, TextLength(bytes));
        }

        // ASCII text up to the first zero byte.
        public static string GetStringFromBytes(byte[] bytes)
        {
            return Encoding.ASCII.GetString(bytes, 0, TextLength(bytes));
        }

        private static int TextLength(byte[] bytes)
        {
            int length = 0;
            while (length < bytes.Length && bytes[length] != 0)
            {
                length++;
            }
            return length;
        }
    }
}
