/*
 * Holds the per-user lockout state and stored password part, persisted as one application setting.
 * Store serializes the static Default instance to XML and encrypts the UTF-16 bytes with DPAPI for
 * the current Windows user. It then saves the result as Base64. Load reverses these steps and
 * replaces Default.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Xml.Serialization;
using USettings = TorlaTor.Properties.Settings;
using UtilsAppGUI = Utils;

namespace TorlaTor
{
    public class UserProfile
    {
        /// <summary>
        /// Read by PasswordBlocker and replaced wholesale by Load, so references taken before Load
        /// go stale.
        /// </summary>
        public static UserProfile Default = new UserProfile();

        public int AutoLockInterval { get; set; }

        public byte[] PartialPassword { get; set; }

        public DateTime PasswordLockedToTime { get; set; }

        public int FailedAttempts { get; set; }



        // Additional entropy for DPAPI protection.
        private static readonly byte[] entropyData = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };


        /// <summary>
        /// An empty setting leaves Default unchanged. Bad Base64, data protected for another user
        /// or malformed XML all end in the warning box, also with Default unchanged.
        /// </summary>
        public static void Load()
        {
            try
            {
                if (!string.IsNullOrEmpty(USettings.Default.UserProfile))
                {

                    byte[] protectedSecret = Convert.FromBase64String(USettings.Default.UserProfile);
                    // Decrypt the protected data.
                    byte[] plainSecret = ProtectedData.Unprotect(protectedSecret, entropyData, DataProtectionScope.CurrentUser);
                    // Encoding.Unicode must match the encoding Store uses, or the XML will not
                    // parse.
                    string serObject = Encoding.Unicode.GetString(plainSecret);
                    XmlSerializer serializer = new XmlSerializer(typeof(UserProfile));
                    using (StringReader reader = new StringReader(serObject))
                    {
                        UserProfile.Default = (UserProfile)serializer.Deserialize(reader);
                    }
                }
            }
            catch
            {
                UtilsAppGUI.MsgBox.Show(null, "Can't load configuration file.", "IxroTo",
                                        UtilsAppGUI.MsgBox.Buttons.OK,
                                        UtilsAppGUI.MsgBox.Icon.Warning);
            }
        }

        /// <summary>
        /// Errors are shown, not thrown, so callers cannot tell whether the save succeeded.
        /// </summary>
        public static void Store()
        {
            try
            {
                string serXml = string.Empty;
                XmlSerializer serializer = new XmlSerializer(typeof(UserProfile));
                using (StringWriter writer = new StringWriter())
                {
                    serializer.Serialize(writer, Default);
                    serXml = writer.ToString();
                }
                byte[] plainSecret = Encoding.Unicode.GetBytes(serXml);
                byte[] protectedSecret = ProtectedData.Protect(plainSecret, entropyData, DataProtectionScope.CurrentUser);
                USettings.Default.UserProfile = Convert.ToBase64String(protectedSecret);
                USettings.Default.Save();
            }
            catch
            {
                UtilsAppGUI.MsgBox.Show(null, "Can't store configuration file.", "IxroTo",
                                        UtilsAppGUI.MsgBox.Buttons.OK,
                                        UtilsAppGUI.MsgBox.Icon.Warning);
            }
        }

        /// <summary>
        /// Appends PartialPassword after the ASCII bytes of the password; "abc" with a 32-byte part
        /// gives 35 bytes. Non-ASCII characters become '?', and a null PartialPassword throws.
        /// </summary>
        public static byte[] GetCombinedPasswordArray(string userPassword)
        {
            var pwdBytes = Encoding.ASCII.GetBytes(userPassword);
            var retBytes = new byte[checked(pwdBytes.Length + Default.PartialPassword.Length)];
            pwdBytes.CopyTo(retBytes, 0);
            Default.PartialPassword.CopyTo(retBytes, pwdBytes.Length);
            return retBytes;
        }

        /// <summary>
        /// Store writes Default, so this reset is persisted only when this instance is Default.
        /// </summary>
        public void ClearUserData()
        {
            PartialPassword = new byte[32];
            FailedAttempts = 0;
            PasswordLockedToTime = DateTime.MinValue;

            Store();
            USettings.Default.Save();
        }

    }
}
