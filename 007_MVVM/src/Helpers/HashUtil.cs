using System.Security.Cryptography;
using System.Text;

namespace Helpers
{
    public static class HashUtil
    {
        /// <summary>MD5 of the UTF-8 text as 32 lower-case hex digits (the form passwords are stored in).</summary>
        public static string GetMd5Hash(MD5 md5Hash, string input)
        {
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input ?? string.Empty));
            var builder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                builder.Append(data[i].ToString("x2"));
            }
            return builder.ToString();
        }
    }
}
