using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

// settings and results shared with the loader, encrypted in the registry.
internal sealed class ConfigStore {
    // AES-256 key made from the password.
    private readonly byte[] encryptionKey;

    public ConfigStore(string password) {
        encryptionKey = Support.HashHelper.ComputeHash(password);
    }

    /// <summary>
    /// A value that is missing or not a whole number gives the default.
    /// </summary>
    public int GetValue(string section, string name, int defaultValue) {
        int functionReturnValue = defaultValue;
        if (!int.TryParse(GetValue(section, name, string.Empty), out functionReturnValue)) functionReturnValue = defaultValue;
        return functionReturnValue;
    }

    public string GetValue(string section, string name, string defaultValue) {
        // read the encrypted value of HKEY_CURRENT_USER\Software\<section>.
        using (RegistryKey sectionKey = Registry.CurrentUser.OpenSubKey(@"Software\" + section)) {
            string storedText = sectionKey?.GetValue(name) as string;
            if (storedText == null) return defaultValue;
            return Decrypt(storedText);
        }
    }

    public void SetValue(string section, string name, string value) {
        // write the value encrypted, as Base64 text.
        using (RegistryKey sectionKey = Registry.CurrentUser.CreateSubKey(@"Software\" + section)) {
            sectionKey.SetValue(name, Encrypt(value));
            // the loader reads it from another process.
            sectionKey.Flush();
        }
    }

    private string Encrypt(string plainText) {
        // a fresh IV leads the cipher text.
        using (Aes cipher = Aes.Create()) {
            cipher.Key = encryptionKey;
            byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
            using (MemoryStream cipherStream = new MemoryStream()) {
                cipherStream.Write(cipher.IV, 0, cipher.IV.Length);
                using (CryptoStream encryptStream = new CryptoStream(cipherStream, cipher.CreateEncryptor(), CryptoStreamMode.Write)) {
                    encryptStream.Write(plainBytes, 0, plainBytes.Length);
                }
                return Convert.ToBase64String(cipherStream.ToArray());
            }
        }
    }

    private string Decrypt(string storedText) {
        // split the IV from the cipher text.
        byte[] storedBytes = Convert.FromBase64String(storedText);
        using (Aes cipher = Aes.Create()) {
            cipher.Key = encryptionKey;
            byte[] initVector = new byte[cipher.BlockSize / 8];
            Array.Copy(storedBytes, initVector, initVector.Length);
            cipher.IV = initVector;
            using (ICryptoTransform decryptor = cipher.CreateDecryptor()) {
                byte[] plainBytes = decryptor.TransformFinalBlock(storedBytes, initVector.Length, storedBytes.Length - initVector.Length);
                return Encoding.UTF8.GetString(plainBytes);
            }
        }
    }
}
