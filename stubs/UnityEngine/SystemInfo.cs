// Stand-in for UnityEngine's SystemInfo: facts about the machine; the device id is stable per machine.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        static string msDeviceId;

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (msDeviceId == null)
                {
                    // A SHA-1 hash of the machine and user names, so it stays the same on every
                    // run for that account.
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    msDeviceId = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return msDeviceId;
            }
        }

        /// <summary>
        /// deviceModel, graphicsDeviceName and graphicsMemorySize return fixed values in this stub.
        /// </summary>
        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static string graphicsDeviceName { get { return "None"; } }
        public static int graphicsMemorySize { get { return 0; } }
    }
}
