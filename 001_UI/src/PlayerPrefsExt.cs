/*
 * Stores key/value settings in an in-memory Hashtable and persists them to one file as JSON,
 * encrypted with Rijndael and Base64-encoded. The static constructor derives the key and loads the
 * file before any member is used. Setters only change memory, so values are written to the file
 * only when Save rewrites the whole file. Numbers are stored as strings and parsed back by the
 * getters, which fall back to the default on a missing or unparsable entry.
 */
using System.Collections;
using UnityEngine;
using System.IO;
using System;
using System.Security.Cryptography;
using System.Globalization;

public static class PlayerPrefsExt
{
    /// <summary>
    /// Static field initializers run before the static constructor body, so Load already has a
    /// path.
    /// </summary>
    private static string filepath = Application.persistentDataPath + "/rrdataJaneD.txt";

    private static bool isDarty  = false;
    private static Hashtable data  = new Hashtable();

    /// <summary>
    /// Replaced in the static constructor before use; its UTF-8 bytes become the Rijndael key, so
    /// its byte length must be one Rijndael accepts (16, 24 or 32).
    /// </summary>
    private static string KEY = "YOUR_DEFAULT_KEY";
    private static string RR_MD5_KEY = "YOUR_MD5_SALT";


    static PlayerPrefsExt()
    {
        // The key depends on Utils.GetUUID as well as the salt, and it must be set before Load,
        // which decrypts with it.
        KEY = Encription.Md5Sum(RR_MD5_KEY + Utils.GetUUID());
        Load();
    }

    public static bool HasKey(string key)
    {
        return data.ContainsKey(key);
    }

    public static void DeleteKey(string key)
    {
        try
        {
            if (data.ContainsKey(key))
            {
                data.Remove(key);
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    public static void DeleteAll()
    {
        data.Clear();
        // Clearing leaves the same single root entry a new file starts with; nothing is written
        // until Save.
        data.Add("root", "root");
    }

    public static void SetLong(string key, long value)
    {
        try
        {
            if (data.ContainsKey(key))
            {
                data[key] = value.ToString();
            }
            else
            {
                data.Add(key, value.ToString());
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    public static long GetLong(string key, long defaultValue = 0)
    {
        try
        {
            long result = defaultValue;
            if (data.ContainsKey(key))
            {
                // A non-string value makes 'as string' give null, so TryParse fails and the
                // default is returned, just as for text like "abc".
                if (!long.TryParse(data[key] as string, out result)) result = defaultValue;
            }

            return result;
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
            return defaultValue;
        }
    }

    //---------------------------------------------------------
    //      Int set/get
    //---------------------------------------------------------

    public static void SetInt(string key, int value)
    {
        try
        {
            if (data.ContainsKey(key))
            {
                data[key] = value.ToString();
            }
            else
            {
                data.Add(key, value.ToString());
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        try
        {
            int result = defaultValue;
            if (data.ContainsKey(key))
            {
                if (!int.TryParse(data[key] as string, out result)) result = defaultValue;
            }

            return result;
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
            return defaultValue;
        }
    }

    //---------------------------------------------------------
    //      String set/get
    //---------------------------------------------------------

    public static void SetString(string key, string value)
    {
        try
        {
            if (data.ContainsKey(key))
            {
                data[key] = value;
            }
            else
            {
                data.Add(key, value);
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    public static string GetString(string key, string defaultvalue = "")
    {
        try
        {
            if (data.ContainsKey(key))
            {
                // Returns null, not the default, if the stored value is not a string.
                return data[key] as string;
            }
            else
            {
                return defaultvalue;
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
            return defaultvalue;
        }
    }

    //---------------------------------------------------------
    //      Float set/get
    //---------------------------------------------------------

    public static void SetFloat(string key, float value)
    {
        try
        {
            if (data.ContainsKey(key))
            {
                // Invariant culture keeps '.' as the decimal mark, so 1.5 is saved as "1.5" and
                // GetFloat parses it back whatever the device locale.
                data[key] = value.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                data.Add(key, value.ToString(CultureInfo.InvariantCulture));
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    public static float GetFloat(string key, float defaultvalue = 0)
    {
        try
        {
            float result = defaultvalue;
            if (data.ContainsKey(key))
            {
                if (!float.TryParse(data[key] as string, NumberStyles.Float, CultureInfo.InvariantCulture, out result)) result = defaultvalue;
            }

            return result;
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
            return defaultvalue;
        }
    }

    //---------------------------------------------------------

    public static void Save()
    {
        try
        {
            // Write errors are logged and swallowed; the in-memory values stay as they are.
            EncryptFileAndWrite();
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    private static void Load()
    {
        try
        {
            // On first run the file is created, filled with an encrypted table holding only the
            // root entry, then read back through the normal decrypt path.
            if (!File.Exists(filepath))
            {
                using (StreamWriter sw = File.CreateText(filepath))
                {
                    data.Add("root", "root");
                    sw.Close();
                    EncryptFileAndWrite();
                }
            }

            DecryptFileAndLoad();   
        }
        catch (Exception ex)
        {
            // If reading throws, data keeps what it held before (the empty table, or root on a
            // first run), and a copy goes to .bak before the next Save overwrites the file.
            Debug.Log(ex.Message);
            // keep the unreadable file: the next Save writes over it
            if (File.Exists(filepath)) File.Copy(filepath, filepath + ".bak", true);
        }
    }

    private static void EncryptFileAndWrite()
    {
        string json =  data.toJson();
        string encripted = Encrypt(json, KEY);
        File.WriteAllText(filepath, encripted);
    }

    private static void DecryptFileAndLoad()
    {
        string encripted = File.ReadAllText(filepath);
        string json = Decrypt(encripted, KEY);
        // Replaces the whole table with the file's contents.
        data = json.hashtableFromJson();
    }

    private static string Encrypt(string toEncrypt, string encryptionKey)
    {
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(encryptionKey);
        byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        // ECB with PKCS7 padding and no IV, so Decrypt needs only the same key and these same
        // settings.
        rDel.Mode = System.Security.Cryptography.CipherMode.ECB;
        rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        // Base64 lets the ciphertext be stored with File.WriteAllText as plain text.
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    private static string Decrypt(string toDecrypt, string decryptionKey)
    {
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(decryptionKey);
        byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = System.Security.Cryptography.CipherMode.ECB;
        rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return System.Text.Encoding.UTF8.GetString(resultArray);
    }
}
