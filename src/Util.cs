/*
 * Static helpers with no shared state: turning LitJson data into a long-to-int dictionary or a
 * Hashtable, MD5 hex digests of strings and files, RGB colors from hex strings, and
 * platform-specific folder paths for saved data and bundled content.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Security.Cryptography;
using System.IO;

using System.Text;

using UnityEngine;

public class Util
{
    public Util()
    {
    }

    /// <summary>
    /// 解析 LitJson 为 dict
    /// 格式:{ "110013001031" : 30000,"110013001030":30000 }
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    static public Dictionary<long, int> ParseJsonData(LitJson.JsonData data)
    {
        Dictionary<long, int> result = new Dictionary<long, int>();

        LitJson.JsonReader json = new LitJson.JsonReader(data.ToJson());
        long key = -1;
        int value = -1;
        // Walks the token stream rather than the object. Tokens with a null Value are skipped, and
        // the rest alternate as key then value, with -1 marking that no key is pending, so
        // {"110013001031":30000} yields the long key 110013001031 mapped to 30000.
        while (json.Read())
        {
            if (json.Value == null)
            {
                continue;
            }
            if (key == -1)
            {
                key = Convert.ToInt64(json.Value);
            }
            else if (value == -1)
            {
                value = Convert.ToInt32(json.Value);
                result.Add(key, value);
                key = -1;
                value = -1;
            }
        }

        return result;
    }

    /// <summary>
    /// 解析 LitJson 为 Hashtable
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    static public Hashtable ParseJsonDataToHashTable(LitJson.JsonData data)
    {
        Hashtable temp = new Hashtable();

        foreach(string key in data.Keys)
        {
            // Values are copied as JsonData without conversion, and only top-level keys are read.
            temp.Add(key, data[key.ToString()]);
        }

        return temp;
    }

    static public string MD5(string strIn)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] byteNew = Encoding.GetEncoding("UTF-8").GetBytes(strIn);
        byte[] md5Data = md5.ComputeHash(byteNew);
        string MD5Result = string.Empty;
        for (int i = 0; i < md5Data.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, giving a 32-character string for the
            // 16-byte digest.
            MD5Result += md5Data[i].ToString("x2");
        }
        return MD5Result;
    }

    public static Color Parse(string hexstring)
    {

        if (hexstring.StartsWith("#"))
        {
            hexstring = hexstring.Substring(1);
        }

        if (hexstring.StartsWith("0x"))
        {
            hexstring = hexstring.Substring(2);
        }



        // The first six hex digits after an optional '#' or '0x' are red, green and blue. Further
        // digits are ignored and alpha is always 255, so "#FF000080" gives opaque red; fewer than
        // six digits make Substring throw.
        byte r = byte.Parse(hexstring.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hexstring.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hexstring.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

        return new Color32(r, g, b, 255);
    }

    static public string DataPath
    {
        get
        {
            string gameName = Ixvovik.CommonConstants.GAME_NAME;
            if (Application.isMobilePlatform)
            {
                return Application.persistentDataPath + "/" + gameName + "/";
            }
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                // In the macOS editor, dataPath ends in the Assets folder, so cutting after its
                // last '/' puts the data folder next to Assets: "/proj/Assets" gives "/proj/" plus
                // the game name.
                int i = Application.dataPath.LastIndexOf('/');
                return Application.dataPath.Substring(0, i + 1) + gameName + "/";
            }

            return "c:/" + gameName + "/";
        }
    }

    public static string AppContentPath()
    {
        string path = string.Empty;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                // The Android path is a jar URL inside the package, so it has to be read through
                // Unity's web request APIs rather than file IO.
                path = "jar:file://" + Application.dataPath + "!/assets/";
                break;
            case RuntimePlatform.IPhonePlayer:
                path = Application.dataPath + "/Raw/";
                break;
            default:
                path = Application.dataPath + "/StreamingAssets/";
                break;
        }
        return path;
    }

    static public string md5file(string file)
    {
        try
        {
            FileStream fs = new FileStream(file, FileMode.Open);
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(fs);
            fs.Close();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (Exception ex)
        {
            // Any failure, including a missing file, is rethrown as a plain Exception that carries
            // only the original message.
            throw new Exception("md5file() fail, error:" + ex.Message);
        }
    }
}
