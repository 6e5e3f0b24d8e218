// Stand-in for Unity's SystemInfo (not Unity's code): a device id that stays the same on this machine for this user.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                var seed = Environment.MachineName + "/" + Environment.UserName;
                return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
            }
        }
    }
}
