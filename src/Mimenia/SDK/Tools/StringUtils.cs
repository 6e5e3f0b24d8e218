using System;
using System.Security.Cryptography;
using System.Text;

namespace Mimenia.SDK.Tools
{
    /// <summary>
    ///     String helpers.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>The MD5 of the text with the salt after it, as lower-case hex</summary>
        public static string Md5Sum(string _text, string _salt)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(_text + _salt))).ToLowerInvariant();
        }
    }
}
