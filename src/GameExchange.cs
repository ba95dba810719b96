/*
 * Sends exchange-code requests to a game server whose base URL comes from the GAME_SERVER_URL
 * environment variable, and turns the reply into a reward table. GetExchangeCode and
 * PostExchangeCode build the same parameter set with a different method value and pass it to
 * HttpResponse, which picks the GET or POST helper. Both helpers first resolve the host by DNS.
 * They then start a Unity WWW request and poll it every 500 ms until it finishes or the shared
 * 12-second timeout passes, returning an empty string on any failure. Only GET replies are parsed:
 * JsonParse turns them into five reward counts keyed by GameExchangeConfig names.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net;

public class GameExchange
{
    //超时时间12秒
    static int timeout = 12000;

    /// <summary>
    /// Read once, when the class is first used; if the variable is unset, a local default address
    /// is used. Both public calls append /exchange to it.
    /// </summary>
    public static string URLConvert = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8700";
    
    /// <summary>创建字符串
    /// 
    /// </summary>
    /// <param name="url"></param>
    /// <param name="parameters"></param>
    /// <returns></returns>
    static string CreateGetHttpResponse(string url, Hashtable parameters, int timeout)
    {
        string httpResult = string.Empty;

        try
        {
            Uri serviceUri = new Uri(url);
            // The DNS lookup is a precheck: no addresses, or an exception such as a malformed URI,
            // ends the call with an empty string before any request is made.
            IPAddress[] addresses = Dns.GetHostAddresses(serviceUri.Host); //需要坚持的url
            if (addresses.Length == 0)
            {
                Debug.Log("CreateGetHttpResponse cannot find: " + serviceUri.Host);
                return httpResult;
            }
            else
            {
                Debug.Log("CreateGetHttpResponse try to reach: " + addresses[0].ToString());
                Debug.Log("CreateGetHttpResponse found: " + serviceUri.Host);
            }
        }
        catch (Exception ex)
        {
            Debug.Log("CreateGetHttpResponse failed: " + ex.Message);
            return httpResult;
        }

        // Elapsed time is measured from here, after the DNS check, so lookup time does not count
        // toward the timeout.
        double startTime = DateTime.Now.TimeOfDay.TotalMilliseconds;
        //封装请求数据  
        try
        {
			WWW www;
			// With a form, Unity's WWW sends the fields as a POST body; only a null table gives a
			// plain request to the bare URL. Every value is stored through ToString.
			if (parameters != null)
			{
				WWWForm form = new WWWForm();
				
				foreach (string paraName in parameters.Keys)
				{
					form.AddField(paraName, parameters[paraName].ToString());
				}
				www = new WWW(url, form);
			}
			else
			{
				www = new WWW(url);
			}
            

            // Polls with 500 ms sleeps that block the calling thread; against the 12000 ms limit
            // that is about 24 checks before the loop gives up and returns an empty string.
            while (!www.isDone)    //超时检测  
            {
                if (DateTime.Now.TimeOfDay.TotalMilliseconds - startTime > timeout)
                {
                    Debug.Log("CreateGetHttpResponse time out: " + (DateTime.Now.TimeOfDay.TotalMilliseconds - startTime));
                    return httpResult;
                }
                System.Threading.Thread.Sleep(500);
            }

            // Reaching here means the request finished and its body text becomes the result; any
            // exception while building or reading the request leaves the empty string.
            httpResult = www.text;

        }
        catch (Exception ex)
        {
            Debug.Log("CreateGetHttpResponse error: " + ex.Message);
        }

        return httpResult;
    }

    
    /// <summary>推出
    /// 
    /// </summary>
    /// <param name="url"></param>
    /// <param name="parameters"></param>
    /// <returns></returns>
    static string CreatePostHttpResponse(string url, Hashtable parameters, int timeout)
    {
        string httpResult = string.Empty;

        try
        {
            Uri serviceUri = new Uri(url);
            IPAddress[] addresses = Dns.GetHostAddresses(serviceUri.Host); //需要坚持的url
            if (addresses.Length == 0)
            {
                Debug.Log("CreatePostHttpResponse cannot find: " + serviceUri.Host);
                return httpResult;
            }
            else
            {
                Debug.Log("CreatePostHttpResponse try to reach: " + addresses[0].ToString());
                Debug.Log("CreatePostHttpResponse found: " + serviceUri.Host);
            }
        }
        catch (Exception ex)
        {
            Debug.Log("CreatePostHttpResponse failed: " + ex.Message);
            return httpResult;
        }

        WWWForm form = new WWWForm();

        // This loop has no null check, so parameters must not be null for POST calls.
        foreach (string paraName in parameters.Keys)
        {
            form.AddField(paraName, parameters[paraName].ToString());
        }

        double startTime = DateTime.Now.TimeOfDay.TotalMilliseconds;

        try
        {
            WWW www = new WWW(url, form);

            Debug.Log("url: " + www.url);

            while (!www.isDone)    //超时检测  
            {
                if (DateTime.Now.TimeOfDay.TotalMilliseconds - startTime > timeout)
                {
                    Debug.Log("CreatePostHttpResponse time out: " + (DateTime.Now.TimeOfDay.TotalMilliseconds - startTime));
                    return httpResult;
                }
                System.Threading.Thread.Sleep(500);
            }

            httpResult = www.text;

        }
        catch (Exception ex)
        {
            Debug.Log("CreatePostHttpResponse error: " + ex.Message);
        }
        return httpResult;
    }


    /// <summary>
    /// 游戏兑换码初始化
    /// </summary>
    /// <param name="appId">APP ID</param>
    /// <param name="deviceId">Device ID</param>
    /// <param name="code">Game Exchange Code</param>
    /// <returns></returns>
    public static Hashtable GetExchangeCode(string appId, string deviceId, string code)
    {
        Hashtable parameter = new Hashtable();
        // The method field is "1" here and "2" in PostExchangeCode; the appId, deviceId and code
        // fields are otherwise identical.
        string url = URLConvert + "/exchange";
        parameter.Add("method", "1");
        parameter.Add("appId", appId);
        parameter.Add("deviceId", deviceId);
        parameter.Add("code", code);
        return HttpResponse(url, MethodType.Get, parameter);
    }
    /// <summary>
    /// Returns null for an empty reply and for every POST call, whatever the server answers; a
    /// non-empty GET reply is logged and handed to JsonParse, which can itself return null.
    /// </summary>
    static Hashtable HttpResponse(string url, MethodType type, Hashtable parameters)
    {
        string httpResult = string.Empty;
        if (type == MethodType.Get)
        {
            //采用get方式提交数据
            httpResult = CreateGetHttpResponse(url, parameters, timeout);
        }
        else
        {
            httpResult = CreatePostHttpResponse(url, parameters, timeout);
        }
        if (!string.IsNullOrEmpty(httpResult))
        {
            Debug.Log("httpResult: " + httpResult);

            if (type == MethodType.Get)
            {
                return JsonParse(httpResult);
            }
        }
        return null;
    }

    /// <summary>
    /// Parses the reply by position, not as real JSON; it returns null only when the text has
    /// neither '[' nor ']' and contains ResponseError.
    /// </summary>
    static Hashtable JsonParse(string jsonStr)
    {
        Hashtable tParameter = new Hashtable();

        int firstIndex = jsonStr.LastIndexOf("[");
        int lastIndex = jsonStr.LastIndexOf("]");
        if(firstIndex == -1 && lastIndex == -1 && jsonStr.Contains(GameExchangeConfig.ResponseError))
        {
            return null;
        }

        // All braces are dropped so that fields can be split on commas alone; commas inside values
        // would shift the field positions.
        jsonStr = jsonStr.Replace("{", string.Empty).Replace("}", string.Empty);
        char[] splitChar = { ',' };
        char[] splitChar2 = { ':' };
        // Takes the sixth comma-separated field (index 5) and the text after its first colon. For
        // example, a sixth field "k":"100-5-0-2-1" becomes 100-5-0-2-1 once quotes are stripped.
        // Fewer fields or no colon throws IndexOutOfRangeException.
        string[] jsonRewards = jsonStr.Split(splitChar)[5].Split(splitChar2);
        jsonRewards[1] = jsonRewards[1].Replace("\"", string.Empty);
        char[] splitChar1 = { '-' };
        // Dash-separated parts are read in a fixed order. 100-5-0-2-1 gives gold 100, emerald 5,
        // nitrogen 0, invincible 2, missile 1, all kept as strings. Fewer than five parts throws.
        string[] rewards = jsonRewards[1].Split(splitChar1);

        tParameter.Add(GameExchangeConfig.GoodsGoldKey, rewards[0]);
        tParameter.Add(GameExchangeConfig.GoodsEmeraldKey, rewards[1]);
        tParameter.Add(GameExchangeConfig.GoodsNitrogenKey, rewards[2]);
        tParameter.Add(GameExchangeConfig.GoodsInvincibleKey, rewards[3]);
        tParameter.Add(GameExchangeConfig.GoodsMissileKey, rewards[4]);
        return tParameter;
    }

    /// <summary>
    /// 游戏兑换码完成
    /// </summary>
    /// <param name="appId"></param>
    /// <param name="deviceId"></param>
    /// <param name="code"></param>
    /// <returns></returns>
    public static Hashtable PostExchangeCode(string appId, string deviceId, string code)
    {
        // HttpResponse returns null for POST, so this call always yields null; callers get no
        // result even on success.
        Hashtable parameter = new Hashtable();

        string url = URLConvert + "/exchange";
        parameter.Add("method", "2");
        parameter.Add("appId", appId);
        parameter.Add("deviceId", deviceId);
        parameter.Add("code", code);

        return HttpResponse(url, MethodType.Post, parameter);

    }

}
