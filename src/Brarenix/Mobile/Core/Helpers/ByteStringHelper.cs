/*
 * Reads a byte array as ASCII text; bytes above 127 become '?'.
 */
using System.Text;

namespace Brarenix.Mobile.Core.Helpers
{
    public static class ByteStringHelper
    {
        public static string FromAsciiBytes(byte[] bytes)
        {
            return Encoding.ASCII.GetString(bytes);
        }
    }
}
