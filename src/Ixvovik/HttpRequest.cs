using System;
using System.Collections.Generic;
using BestHTTP;

namespace Ixvovik {
/// <summary>
/// sdk网络请求封装类
/// </summary>
public class HttpRequest {
	//请求携带的id
	public int requestId = 0;

	//请求到网络和回调处理结束
	public Action<HttpRequest > finishCallback;

	/// <summary>
	/// Initializes a new instance of the <see cref="HttpRequest"/> class.
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="method">Method.</param>
	/// <param name="requestParameters">Request parameters.</param>
	/// <param name="callback">Callback.</param>
	/// <param name="errorCallback">Error callback.</param>
	public HttpRequest(string url, string method, Dictionary<string, string> requestParameters, Action<string, HttpRequest , BestHTTP.HTTPResponse> callback, Action<int, HttpRequest > errorCallback) {
		_url = url;
		_method = method;
		_requestParameters = requestParameters;
		this._successCallback = callback;
		_failedCallback = errorCallback;
	}

	//请求的超时时间
	public float timeOut{ get; set; }

	//请求是否放入background
	public bool isBackground{ get; set; }

	/// <summary>
	/// Gets the URL.
	/// </summary>
	/// <returns>The URL.</returns>
	public string GetUrl() {
		return _url;
	}

	/// <summary>
	/// Send this instance.
	/// </summary>
	public void Send() {
		//如果是POST，创建request对象，并把参数赋值
		if (_method == "post") {
			// Only the exact lowercase strings "post" and "get" are accepted; any other method,
			// including "POST", logs an error and returns without sending or calling any callback.
			_request = new BestHTTP.HTTPRequest(new System.Uri(_url), HTTPMethods.Post);
			if (_requestParameters != null) {
				foreach (string key in _requestParameters.Keys) {
					string value;
					// Each parameter is sent as a form field; a null value from the dictionary is
					// passed through as is.
					_requestParameters.TryGetValue(key, out value);
					_request.AddField (key, value);
				}
			}
		} else if (_method == "get") {
			//如果是GET，创建request对象
			string url = _url;
			_request = new BestHTTP.HTTPRequest(new System.Uri(url));
		} else {
			//send message failed
			Debug.LogError ("invalid send type :" + _method);
			return;
		}

		//回调处理
		_request.Callback = (HTTPRequest request, HTTPResponse response)=>{
			try{
				switch (request.State)
				{
				case HTTPRequestStates.Finished:
					// Only status 200 counts as success; any other finished status, such as 204 or
					// 301, goes to the failure callback with that code.
					int responseCode = response.StatusCode;
					if(responseCode == 200)
					{
						if (_successCallback != null) {
							Debug.Log ("response.DataAsText:" + response.DataAsText);
							Debug.Log ("response:" + response);
							_successCallback (response.DataAsText, this, response);
						}
					}else
					{
						if(_failedCallback != null)
							_failedCallback(responseCode, this);
					}
					break;

				case HTTPRequestStates.Error:
					// A transport error can arrive with no response, so -1 stands in for the
					// status code, the same value used for a timeout.
					int errorNo = response == null ? -1 : response.StatusCode;
					if (_failedCallback != null)
						_failedCallback(errorNo, this);
					break;
				case HTTPRequestStates.ConnectionTimedOut:
					//send message failed, connet time out
					if(_failedCallback != null)
						_failedCallback(-2, this);
					break;
				case HTTPRequestStates.TimedOut:
					//send message failed, time out
					if(_failedCallback != null)
						_failedCallback(-1, this);
					break;
				// Aborted requests call neither the success nor the failure callback, but
				// finishCallback still runs below.
				case HTTPRequestStates.Aborted:
					//send message failed, request aborted
					Debug.LogWarning("http request aborted!");
					break;
				default:
					if(_failedCallback != null)
						_failedCallback(-3, this);
					break;
				}

				// finishCallback runs after every outcome, success or failure, as long as the
				// chosen callback did not throw.
				if(finishCallback != null)
					finishCallback(this);
			}catch(System.Exception e)
			{
				//处理完回调之后，会关闭请求, 如果清单回调内部timeout, 则catch请求关闭的异常
				string errorLog = string.Format("Http callback error {0} \n {1}", e.Message, e.StackTrace);
				// An exception from any callback is logged here so it does not escape the request
				// callback; finishCallback is skipped in that case.
				Debug.LogError(errorLog);
			}
		};

		//设置版本号
		AddDeviceTypeHead ();
		_request.AddHeader ("Version", CommonConstants.STRING_GAME_VERSION);

		//执行发送动作
		_request.DisableCache = true;
		//设置超时时间
		_request.Timeout = TimeSpan.FromSeconds (this.timeOut);
		_request.ConnectTimeout = TimeSpan.FromSeconds (this.timeOut);
		_request.Send();
	}

	/// <summary>
	/// Adds the device type head.
	/// </summary>
	public void AddDeviceTypeHead(){
		// DeviceType is always sent as "1".
		int platformValue = 1;
		_request.AddHeader ("DeviceType", ""+platformValue);
	}

	/// <summary>
	/// Abort this instance.
	/// </summary>
	public void Abort() {
		if (_request != null) {
			_request.Abort ();
		}
	}

	/// <summary>
	/// Adds the signature head.
	/// </summary>
	public void AddSignatureHead(){
		// This header is only added when the caller invokes this method after Send has created the
		// request; before that _request is null.
		_request.AddHeader ("Signature", "__NOVO_SIG_DEBUG__");
	}

	private string _url;
	private string _method;
	private Dictionary<string, string> _requestParameters;

	//成功回调
	private Action<string, HttpRequest , BestHTTP.HTTPResponse> _successCallback;

	//失败回调
	private Action<int, HttpRequest > _failedCallback;

	//请求对象
	BestHTTP.HTTPRequest _request;
}
}
