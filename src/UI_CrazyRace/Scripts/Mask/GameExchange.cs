using UnityEngine;
using System.Collections;

public class GameExchange
{
	/// <summary>
	/// Milliseconds, compared against elapsed time-of-day milliseconds in both helpers.
	/// </summary>
	private static int timeout = 12000;

	public static string URLConvert = "https://exchange.example" ;

	public  static Hashtable GetExchangeCode(string appId,string deviceId, string code)
	{
		Hashtable hash = new Hashtable();
		string url = URLConvert+"/exchange";
		// The "method" field is the only difference between the two requests: "1" here and "2" in
		// PostExchangeCode.
		hash.Add("method","1");
		hash.Add("appId", appId);
		hash.Add("deviceId",deviceId);
		hash.Add("code",code);
		Hashtable backGoods = HttpResponse(url,MethodType.Get,hash);
        return backGoods;
    }

	public  static Hashtable PostExchangeCode(string appId,string deviceId, string code)
	{
		Hashtable hash = new Hashtable();
		string url = URLConvert+"/exchange";
		hash.Add("method",  "2");
		hash.Add("appId", appId);
		hash.Add("deviceId",deviceId);
		hash.Add("code",code);
		Hashtable backGoods =  HttpResponse(url,MethodType.Post,hash);
		return backGoods;
    }

    static Hashtable HttpResponse(string url,MethodType type,Hashtable parameters)
    {
        string HttpResult = string.Empty;
        if (type == MethodType.Get)
        {
            HttpResult = CreateGetHttpResponse(url, parameters, timeout);
        }
        else
        {
            HttpResult = CreatePostHttpResponse(url, parameters, timeout);
        }
        // Empty covers a DNS miss, a timeout and a caught exception, because the helpers return
        // string.Empty in each case.
        if (string.IsNullOrEmpty(HttpResult))
        {
            return null;
		}
		Debug.Log("httpResult: "+HttpResult);
        // A POST reply is logged but never parsed, so PostExchangeCode returns null even when text
        // came back.
        if (type == MethodType.Get)
        {
            //解析
			return JsonParse(HttpResult);
		}
		return null;
    }


	static string CreatePostHttpResponse(string url, Hashtable parameters, int timeout)
	{
		string HttpResult = string.Empty;
		try 
		{
			System.Uri testUri = new System.Uri(url);
			// The DNS lookup happens before any request. If it finds no address or throws, the
			// helper returns empty text without contacting the server.
			System.Net.IPAddress[] host = System.Net.Dns.GetHostAddresses(testUri.Host);
			if (host.Length == 0)
			{
				Debug.Log("CreatePostHttpResponse cannot find: "+testUri.Host);
				return HttpResult;
			}
			else 
			{
				Debug.Log("CreatePostHttpResponse try to reach: "+host[0].ToString());
				Debug.Log("CreatePostHttpResponse found: "+testUri.Host);
			}
		}
		catch (System.Exception e)
		{
			Debug.Log("CreatePostHttpResponse failed: "+e.Message);
			return HttpResult;
		}
		
		WWWForm form = new WWWForm();
		foreach(string k in parameters.Keys)
		{
			form.AddField(k,parameters[k].ToString());
		}

		// Start time in milliseconds since midnight; the polling loop measures elapsed time
		// against it.
		double time = System.DateTime.Now.TimeOfDay.TotalMilliseconds;
		try
		{
			WWW www = new WWW(url, form);
			Debug.Log("url: "+www.url);
			
			// This blocks the caller. It sleeps 500 ms between isDone checks, so it can wait
			// roughly 12.5 s before giving up with empty text.
			while(!www.isDone)
			{
				if ((System.DateTime.Now.TimeOfDay.TotalMilliseconds - time) > timeout)
				{
					Debug.Log("CreatePostHttpResponse time out: "+(System.DateTime.Now.TimeOfDay.TotalMilliseconds - time).ToString());
					return HttpResult;
				}
				System.Threading.Thread.Sleep(500);
			}
			HttpResult = www.text;
		}
		catch(System.Exception ex)
		{
			Debug.Log("CreatePostHttpResponse error: "+ex.Message);
		}
		return HttpResult;
	}

	/// <summary>
	/// Creates the get http response.
	/// </summary>
	/// <returns>The get http response.</returns>
	/// <param name="url">URL.</param>
	/// <param name="parameters">Parameters.</param>
	/// <param name="timeout">Timeout.</param>
	static string CreateGetHttpResponse(string url, Hashtable parameters, int timeout)
	{
		string HttpResult = string.Empty;
		try 
		{
			System.Uri testUri = new System.Uri(url);
			System.Net.IPAddress[] host = System.Net.Dns.GetHostAddresses(testUri.Host);
			if (host.Length == 0)
			{
				Debug.Log("CreateGetHttpResponse cannot find: "+testUri.Host);
				return HttpResult;
			}
			else 
			{
				Debug.Log("CreateGetHttpResponse try to reach: "+host[0].ToString());
				Debug.Log("CreateGetHttpResponse found: "+testUri.Host);
			}
		}
		catch (System.Exception e)
		{
			Debug.Log("CreateGetHttpResponse failed: "+e.Message);
			return HttpResult;
		}

        System.DateTime currTime = System.DateTime.Now;
        System.TimeSpan ts = currTime.TimeOfDay;
        double time = ts.TotalMilliseconds;

		try
		{
			
			WWW www = null;
			// With null parameters a plain WWW(url) is made; otherwise every entry is sent as a
			// form field using its ToString value.
			if(parameters!=null)
			{
				WWWForm form = new WWWForm();
				foreach(string k in parameters.Keys)
				{
					form.AddField(k,parameters[k].ToString());
				}
				www = new WWW(url, form);
			}else{
				www = new WWW(url);
			}

			while(!www.isDone)
			{
				if ((System.DateTime.Now.TimeOfDay.TotalMilliseconds - time) > timeout)
				{
					Debug.Log("CreateGetHttpResponse time out: "+(System.DateTime.Now.TimeOfDay.TotalMilliseconds - time).ToString());
					return HttpResult;
				}
				System.Threading.Thread.Sleep(500);
			}
			HttpResult = www.text;
		}
		catch(System.Exception ex)
		{
			Debug.Log("CreateGetHttpResponse error: "+ex.Message);
		}
		return HttpResult;
	}
	
	static Hashtable JsonParse(string jsonStr)
	{
		Hashtable _items = new Hashtable();
		int openIndex = jsonStr.LastIndexOf("[");
		int closeIndex = jsonStr.LastIndexOf("]");
		// A reply with no brackets that contains "ERROR" (GameExchangeConfig.ResponseError) means
		// the code was rejected, and null is returned.
		if(openIndex==-1&&closeIndex==-1&&jsonStr.Contains("ERROR"))
		{
			return null;
		}
		// After braces are stripped, the sixth comma-separated entry is read as key:value. Its
		// unquoted value is split on '-' into five counts. For example, "100-2-0-1-3" gives gold
		// "100", emerald "2", nitrogen "0", invincible "1" and missile "3". Fewer than six entries
		// or five parts throws IndexOutOfRangeException.
		jsonStr = jsonStr.Replace("{",string.Empty).Replace("}",string.Empty);
		string [] array = jsonStr.Split(',');
		string [] platform = array[5].Split(':');
		platform[1] = platform[1].Replace("\"",string.Empty);
        string[] rewardType = platform[1].Split('-');
        _items.Add("gold", rewardType[0]);
        _items.Add("emerald", rewardType[1]);
        _items.Add("nitrogen", rewardType[2]);
        _items.Add("invincible", rewardType[3]);
        _items.Add("missile", rewardType[4]);

		return _items;
	}


	
}

/// <summary>
/// Constants shared with callers; the Goods*Key names equal the keys JsonParse adds.
/// </summary>
public class GameExchangeConfig
{
	public const string ResponseError="ERROR";
	
	public const int ExchangeCodeLength=16;//礼品码的长度	
	
	public const string GoodsGoldKey="gold";
	public const string GoodsEmeraldKey="emerald";
	public const string GoodsMissileKey="missile";
	public const string GoodsInvincibleKey="invincible";
    public const string GoodsNitrogenKey = "nitrogen";
}
