// Part of the Unity engine stand-in: SystemInfo, the device facts the game reads. deviceUniqueIdentifier is fixed per
// machine (a hash of the machine's id, as Unity derives it from hardware on desktop players).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public const string unsupportedIdentifier = "n/a";
        static string s_Id;

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id != null) return s_Id;
                string seed = null;
                foreach (var f in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
                {
                    try { if (File.Exists(f)) { seed = File.ReadAllText(f).Trim(); if (seed.Length > 0) break; } } catch { }
                }
                if (string.IsNullOrEmpty(seed)) seed = Environment.MachineName;
                using (var sha = SHA1.Create())
                {
                    var h = sha.ComputeHash(Encoding.UTF8.GetBytes("UnityEngine.SystemInfo:" + seed));
                    var sb = new StringBuilder();
                    foreach (var b in h) sb.Append(b.ToString("x2"));
                    s_Id = sb.ToString();
                }
                return s_Id;
            }
        }
    }
}
