using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class JsonDataStoreProcessor
{
    private const string DATA_ENCRYPT_KEY = "PLACEHOLDER_DATA_ENCRYPT_KEY_32B";
    private static RijndaelManaged _encryptAlgorithm;

    private static JsonDataStoreProcessor _dataStoreProcessor = null;

    public static JsonDataStoreProcessor SharedInstance {
        get {
            if (_dataStoreProcessor == null) {
                _dataStoreProcessor = new JsonDataStoreProcessor();
            }
            return _dataStoreProcessor;
        }
    }

    public RijndaelManaged DataEncryptAlgorithm()
    {
        _encryptAlgorithm = new RijndaelManaged();
        _encryptAlgorithm.Key = Encoding.UTF8.GetBytes(DATA_ENCRYPT_KEY);
        _encryptAlgorithm.Mode = System.Security.Cryptography.CipherMode.CBC;
        _encryptAlgorithm.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

        return _encryptAlgorithm;
    }

    public string EncryptData(string dataToEncrypt)
    {
        byte[] result = Encoding.UTF8.GetBytes(dataToEncrypt);

        RijndaelManaged algorithm = DataEncryptAlgorithm();
        byte[] encrypted = algorithm.CreateEncryptor().TransformFinalBlock(result, 0, result.Length);

        byte[] iv = algorithm.IV;
        byte[] output = new byte[iv.Length + encrypted.Length];
        Buffer.BlockCopy(iv, 0, output, 0, iv.Length);
        Buffer.BlockCopy(encrypted, 0, output, iv.Length, encrypted.Length);

        return Convert.ToBase64String(output, 0, output.Length);
    }

    public string DecryptData(string dataToDecrypt)
    {
        try {
            byte[] result = Convert.FromBase64String(dataToDecrypt);

            RijndaelManaged algorithm = DataEncryptAlgorithm();
            int ivLength = algorithm.BlockSize / 8;
            byte[] iv = new byte[ivLength];
            Buffer.BlockCopy(result, 0, iv, 0, ivLength);
            algorithm.IV = iv;

            byte[] decrypted = algorithm.CreateDecryptor().TransformFinalBlock(result, ivLength, result.Length - ivLength);

            return Encoding.UTF8.GetString(decrypted);
        }
        catch {
            return String.Empty;
        }
    }

    public bool Save(string jsonData, string path, bool isEncrypt = true)
    {
        string tempPath = path + ".tmp";

        try {
            using (StreamWriter sw = File.CreateText(tempPath))
            {
                if (isEncrypt)
                {
                    sw.Write(EncryptData(jsonData));
                }
                else
                {
                    sw.Write(jsonData);
                }
            }

            if (File.Exists(path))
            {
                File.Delete(path);
            }
            File.Move(tempPath, path);
        }
        catch {
            return false;
        }

        return true;
    }

    public string Load(string path, bool isEncrypt = true)
    {
        if (!File.Exists(path))
        {
#if UNITY_EDITOR
            UnityEngine.Debug.LogWarning(path + " 파일은 존재 하지 않습니다.");
#endif

            return String.Empty;
        }

        using (StreamReader sr = File.OpenText(path))
        {
            string readData = sr.ReadToEnd();

#if UNITY_EDITOR
            UnityEngine.Debug.Log((path + " Data Load : " + readData));
#endif
            if (string.IsNullOrEmpty(readData))
            {
                return String.Empty;
            }

            return isEncrypt ? DecryptData(readData) : readData;
        }
    }

    public void DeleteOldVersion(string pathOldVersion)
    {
        if (File.Exists(pathOldVersion))
        {
            File.Delete(pathOldVersion);
        }
    }
}
