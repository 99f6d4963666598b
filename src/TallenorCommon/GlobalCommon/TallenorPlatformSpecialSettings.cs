using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TallenorCommon.GlobalCommon
{
    /// <summary>
    /// Settings that differ by platform.
    /// </summary>
    public static class TallenorPlatformSpecialSettings
    {
        private const string MACHINE_ID_PATH = "/etc/machine-id";
        private static string mUUID;

        /// <summary>
        /// The device's id, the same on every start of this machine: derived from the machine id
        /// (a machine without one gets the id of an empty machine id).
        /// </summary>
        public static string UUID
        {
            get
            {
                if (string.IsNullOrEmpty(mUUID))
                {
                    mUUID = LoadDeviceId();
                }
                return mUUID;
            }
        }

        // The device's version of a resource: a screen taller than 768 pixels takes the "_hd" art when
        // there is one, else the resource itself.
        public static T LoadResourceMatchDevice<T>(string pResourceName) where T : UnityEngine.Object
        {
            T tResource = UnityEngine.Screen.height > 768 ? UnityEngine.Resources.Load<T>(pResourceName + "_hd") : null;
            return tResource ?? UnityEngine.Resources.Load<T>(pResourceName);
        }

        private static string LoadDeviceId()
        {
            string tMachineId = File.Exists(MACHINE_ID_PATH) ? File.ReadAllText(MACHINE_ID_PATH).Trim() : string.Empty;
            // The machine id is not handed out as it is, only a hash of it with the game's own text.
            using (SHA256 tSha = SHA256.Create())
            {
                byte[] tHash = tSha.ComputeHash(Encoding.UTF8.GetBytes("game_device_id:" + tMachineId));
                byte[] tBytes = new byte[16];
                Array.Copy(tHash, tBytes, 16);
                return new Guid(tBytes).ToString();
            }
        }
    }
}
