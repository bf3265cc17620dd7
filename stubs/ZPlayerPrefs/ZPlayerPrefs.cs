// Stand-in for ZPlayerPrefs (encrypted PlayerPrefs): stores through PlayerPrefs, keys and values encrypted with Initialize's password and salt.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

// The password and salt are those given to Initialize (built-in ones before that). A key is stored as the hex
// HMAC-SHA256 of its name; a value as base64 of IV + AES-CBC ciphertext + HMAC tag. Data written under one password
// and salt can be neither found nor read under another.
public static class ZPlayerPrefs
{
    const string DEFAULT_PASSWORD = "ZPlayerPrefs built-in password";
    const string DEFAULT_SALT = "ZPlayerPrefs built-in salt";
    const int ITERATIONS = 10000;

    static byte[] nameKey;      // HMAC key for key names
    static byte[] cipherKey;    // AES-256 key for values
    static byte[] tagKey;       // HMAC key for value tags

    static ZPlayerPrefs() { derive(DEFAULT_PASSWORD, DEFAULT_SALT); }

    public static void Initialize(string newPassword, string newSalt)
    {
        if (newPassword == null) throw new ArgumentNullException("newPassword");
        if (newSalt == null) throw new ArgumentNullException("newSalt");
        derive(newPassword, newSalt);
    }

    static void derive(string password, string salt)
    {
        byte[] saltBytes = SHA256.HashData(Encoding.UTF8.GetBytes("ZPlayerPrefs:" + salt));
        byte[] material = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), saltBytes, ITERATIONS, HashAlgorithmName.SHA256, 96);
        nameKey = material[0..32];
        cipherKey = material[32..64];
        tagKey = material[64..96];
    }

    static string storedKey(string key)
    {
        if (key == null) throw new ArgumentNullException("key");
        return Convert.ToHexString(HMACSHA256.HashData(nameKey, Encoding.UTF8.GetBytes(key))).ToLowerInvariant();
    }

    static string encrypt(string value)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = cipherKey;
            aes.GenerateIV();
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value ?? ""), aes.IV, PaddingMode.PKCS7);
            byte[] body = new byte[aes.IV.Length + cipher.Length];
            Buffer.BlockCopy(aes.IV, 0, body, 0, aes.IV.Length);
            Buffer.BlockCopy(cipher, 0, body, aes.IV.Length, cipher.Length);
            byte[] tag = HMACSHA256.HashData(tagKey, body);
            byte[] stored = new byte[body.Length + tag.Length];
            Buffer.BlockCopy(body, 0, stored, 0, body.Length);
            Buffer.BlockCopy(tag, 0, stored, body.Length, tag.Length);
            return Convert.ToBase64String(stored);
        }
    }

    // The plain value, or null when the stored value was not written under this password and salt.
    static string decrypt(string stored)
    {
        try
        {
            byte[] data = Convert.FromBase64String(stored);
            if (data.Length < 16 + 16 + 32) return null;
            byte[] body = data[0..(data.Length - 32)];
            byte[] tag = data[(data.Length - 32)..];
            if (!CryptographicOperations.FixedTimeEquals(tag, HMACSHA256.HashData(tagKey, body))) return null;
            using (Aes aes = Aes.Create())
            {
                aes.Key = cipherKey;
                byte[] plain = aes.DecryptCbc(body[16..], body[0..16], PaddingMode.PKCS7);
                return Encoding.UTF8.GetString(plain);
            }
        }
        catch (FormatException) { return null; }
        catch (CryptographicException) { return null; }
    }

    static string read(string key)
    {
        string name = storedKey(key);
        if (!PlayerPrefs.HasKey(name)) return null;
        return decrypt(PlayerPrefs.GetString(name, ""));
    }

    public static bool HasKey(string key) { return read(key) != null; }

    public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(storedKey(key)); }

    public static void SetString(string key, string value) { PlayerPrefs.SetString(storedKey(key), encrypt(value)); }

    public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

    public static string GetString(string key) { return read(key) ?? ""; }

    public static int GetInt(string key)
    {
        string value = read(key);
        int result;
        if (value != null && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result)) return result;
        return 0;
    }
}
