/*
 * Encrypts and decrypts strings with Triple DES in ECB mode, using the MD5 hash of a key as the
 * cipher key and Base64 as the text form. The device ID is the main key. Encrypt also writes that
 * key to a file under the persistent data path, and Decrypt falls back to the file's key when the
 * device ID fails, so data written under an earlier ID can still be read. lastFileKey holds the
 * key last read from or written to the file, so the file is rewritten only when that key differs
 * from the device ID.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using UnityEngine;

public class StringEncryption
{
    public static string Decrypt(string strEncrypted)
    {
        string r = Decrypt(strEncrypted, Config.DevicesID);
        // The byte-key Decrypt returns null on any failure, and that null triggers the file-key
        // fallback; an exception in the fallback is swallowed and null is returned.
        if (r == null && File.Exists(keyFile) )
        {
            try
            {
                var by = File.ReadAllBytes(keyFile);
                for (int i = 0; i < by.Length && i < SerialNumberMD5.Length; i++)
                {
                    by[0] = (byte)(by[0] ^ SerialNumberMD5[0]);
                }
                // Remembering the file key makes the next Encrypt see that it differs from the
                // device ID and rewrite the file with the current ID.
                lastFileKey = Encoding.ASCII.GetString(by);
                return Decrypt(strEncrypted, by);
            }
            catch { }
        }
        return r;
    }
    public static string Decrypt(string strEncrypted,byte[] byKey)
    {
        try
        {
            // MD5 yields 16 bytes, which TripleDES takes as a two-part key; the default PKCS7
            // padding stays in place.
            TripleDESCryptoServiceProvider oByTripleDES = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider oByMD5Hash = new MD5CryptoServiceProvider();
            //Convert the string to byte data and create key byte                        
            byte[] bydataByKey = oByMD5Hash.ComputeHash(byKey);
            //Setting
            oByTripleDES.Key = bydataByKey;
            oByTripleDES.Mode = CipherMode.ECB;
            //Get the bytes to deencrypt from string
            byte[] bydataToDecrypt = Convert.FromBase64String(strEncrypted);
            //Decryption
            ICryptoTransform oICryptoTransform = oByTripleDES.CreateDecryptor();
            // A wrong key, bad padding or invalid Base64 throws inside this block, is logged, and
            // the method then returns null.
            string strDecrypted = Encoding.UTF8.GetString(oICryptoTransform.TransformFinalBlock(bydataToDecrypt, 0, bydataToDecrypt.Length));
            oByTripleDES = null;
            return strDecrypted;
        }
        catch (Exception ex)
        {
            Debug.LogError("Decrypt: " + ex.ToString());
        }
        return null;
    }
    public static string Decrypt(string strEncrypted, string strKey)
    {
        // ASCII encoding turns each non-ASCII character of the key into '?', so keys that differ
        // only in such characters hash alike.
        byte[] bytesBuff = Encoding.ASCII.GetBytes(strKey);
        return Decrypt(strEncrypted, bytesBuff);
    }
    //对称加密
    public static string Encrypt(string strToEncrypt)
    {
        string r = Encrypt(strToEncrypt, Config.DevicesID);
        // Rewrites the key file only when the remembered key differs from the current device ID; a
        // write failure is logged and the ciphertext is still returned.
        if (lastFileKey != Config.DevicesID )
        {
            try
            {
                var by = Encoding.ASCII.GetBytes(Config.DevicesID);
                for (int i = 0; i < by.Length && i < SerialNumberMD5.Length; i++)
                {
                    by[0] = (byte)(by[0] ^ SerialNumberMD5[0]);
                }
                File.WriteAllBytes(keyFile, by);
                lastFileKey = Config.DevicesID;
            }
            catch(Exception ex) { Debug.LogError(ex.ToString()); }
        }
        return r;
    }

    public static string Encrypt(string strToEncrypt, string strKey)
    {
        try
        {
            TripleDESCryptoServiceProvider oByTripleDES = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider oByMD5Hash = new MD5CryptoServiceProvider();
            //Convert the string to byte data and create key byte
            string strKeyToByKey = strKey;

            byte[] bydataByKey = oByMD5Hash.ComputeHash(Encoding.ASCII.GetBytes(strKeyToByKey));
            oByMD5Hash = null;
            //Setting
            oByTripleDES.Key = bydataByKey;
            oByTripleDES.Mode = CipherMode.ECB;
            //Get the bytes to deencrypt from string
            byte[] bydataToEncrypt = Encoding.UTF8.GetBytes(strToEncrypt);
            //Encryption
            ICryptoTransform oICryptoTransform = oByTripleDES.CreateEncryptor();
            return Convert.ToBase64String(oICryptoTransform.TransformFinalBlock(bydataToEncrypt, 0, bydataToEncrypt.Length));
        }
        catch (Exception ex)
        {
            Debug.LogError("Encrypt: " + ex.ToString());
        }
        return null;
    }

    /// <summary>
    /// Key file path under Application.persistentDataPath, shared by Encrypt and Decrypt.
    /// </summary>
    static string keyFile =  Application.persistentDataPath + "/PlayerGameStatus.key";
    static string lastFileKey = string.Empty;
    static string _SerialNumberMD5;
    static string _AndroidIdMD5 = null;

    public static string AndroidIdMD5
    {
        get
        {
            return string.Empty;
        }
    }

    public static string SerialNumberMD5
    {
        get
        {
            return string.Empty;
        }
    }
}
