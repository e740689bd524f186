using System.Security.Cryptography;
using System.IO;
using System.Text;
using System;
using System.Collections.Generic;
using BestHTTP;

/// <summary>
/// 联网帮助类
/// </summary>
public class NetworkHelper
 : SingletonBase<NetworkHelper>
{

    private const string host = "http://data.renvavex.example:";
    private int port = 3001;

    public string CreateUrl = string.Empty;
    public string UpdateUrl = string.Empty;
    public string RewardUrl = string.Empty;
    public string NearUrl = string.Empty;
    public string TopUrl = string.Empty;
    public string UpdateSeasonUrl = string.Empty;
    public string HightUrl = string.Empty;

    public string SeasonUrl = string.Empty;
    public string SeasonReawardUrl = string.Empty;
    public string SeasonReawardRuleUrl = string.Empty;
    public string TimeUrl = string.Empty;
    public string UpdateNewSeasonUrl = string.Empty;
    public string NewSeasonUrl = string.Empty;

    public NetworkHelper()
    {
        port = 3001;
        string server = Environment.GetEnvironmentVariable("RANKING_SERVER") ?? host + port;

        CreateUrl = server + "/i/users/create";
        UpdateUrl = server + "/i/users/update";
        RewardUrl = server + "/i/users/reward";
        NearUrl = server + "/o/users/near";
        TopUrl = server + "/o/users/top";
        UpdateSeasonUrl = server + "/i/users/updateseason";
        HightUrl = server + "/o/users/top";

        SeasonUrl = server + "/o/users/season";
        SeasonReawardUrl = server + "/i/users/seasonreward";
        SeasonReawardRuleUrl = server + "/i/seasonrewards/rule";
        TimeUrl = server + "/gettime";
        UpdateNewSeasonUrl = server + "/i/users/updatenewseason";
        NewSeasonUrl = server + "/o/users/newseason";
    }

    public void SendRequest(string url, HTTPMethods methodType, Action<HTTPRequest, HTTPResponse> callback, Dictionary<string, string> fieldDict)
    {
        HTTPRequest request = new HTTPRequest(new Uri(url), methodType, callback);

        foreach (string fieldKey in fieldDict.Keys)
        {
            request.AddField(fieldKey, fieldDict[fieldKey]);
        }

        request.Send();
    }


    public bool IsNetworkReachabe()
    {
        return UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable;
    }

    public string GetUserId()
    {
        return UnityEngine.SystemInfo.deviceUniqueIdentifier;
    }

    public string GetPlatform()
    {
        PlatformType platform = PlatformType.android;

#if UNITY_EDITOR
        platform = PlatformType.android;
#elif UNITY_ANDROID
        platform = PlatformType.android;
#elif UNITY_IOS
        platform = PlatformType.ios;
#endif

        return platform.ToString();
    }

    public string GetUserPassword()
    {
        return Md5(GetUserId());
    }

    public string Md5(string input)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] data = Encoding.UTF8.GetBytes(input);

        byte[] hashBytes = md5.ComputeHash(data);

        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < hashBytes.Length; i++)
        {
            builder.Append(hashBytes[i].ToString("x2"));
        }

        return builder.ToString();
    }

    //加密方法
    public string EncryptDES(string encryptString, string encryptKey)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        byte[] byKey = null;
        byte[] byIV = null;
        byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);

        //选择UTF8编码
        byKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
        byIV = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));

        MemoryStream ms = new MemoryStream();

        //实例化加密流(参数:内存流,DES加密转换对象,流模式)
        CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(byKey, byIV), CryptoStreamMode.Write);

        //开始加密操作
        cs.Write(inputByteArray, 0, inputByteArray.Length);
        cs.FlushFinalBlock();
        cs.Close();
        return Convert.ToBase64String(ms.ToArray());

    }

    //解密方法
    public string DecryptDES(string decryptString, string decryptKey)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        byte[] byKey = null;
        byte[] byIV = null;
        byte[] inputByteArray = Convert.FromBase64String(decryptString);

        //选择UTF8编码 
        byKey = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
        byIV = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));

        MemoryStream ms = new MemoryStream();

        //定义流
        CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(byKey, byIV), CryptoStreamMode.Write);
        cs.Write(inputByteArray, 0, inputByteArray.Length);

        //转码操作
        cs.FlushFinalBlock();
        cs.Close();

        return Encoding.UTF8.GetString(ms.ToArray());
    }


}
