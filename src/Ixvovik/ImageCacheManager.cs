/*
 * Supplies sprites for image URLs, using a memory cache, then files on disk, then a download.
 * GetImage hashes the URL with Util.MD5, and that hash is both the memory-cache key and the saved
 * file name. On a hit the callback runs before GetImage returns. On a miss the callback is stored
 * under the task id from RADownloadMgr, and OnDownloadFinish later loads the saved file and calls
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixvovik
{
	public class SpriteInfo
	{
		public Sprite _sprite;
	}

	public class ImageCacheManager
	{
		/// <summary>
		/// File paths are built by joining these folders directly to file names, with no separator
		/// added.
		/// </summary>
		private readonly string _playerIconSavePath = CommonConstants.STRING_PLAYERICON_SAVEPATH ;
		private readonly string _advSavePath = CommonConstants.STRING_ADVERTISE_PIC_SAVEPATH ;
		private readonly string _iconEx = "jpg" ;

		/// <summary>
		/// Created lazily on first access to Instance.
		/// </summary>
		static ImageCacheManager _mgr = null ;
		public static ImageCacheManager Instance 
		{
			get 
			{
				if ( _mgr == null )
					_mgr = new ImageCacheManager() ;

				return _mgr ;
			}
		}

		/// <summary>
		/// Decoded sprites keyed by the MD5 of their URL; SetInfo keeps the first entry stored for
		/// a key.
		/// </summary>
		private Dictionary<string , SpriteInfo> _imgCache = new Dictionary<string, SpriteInfo>() ;
		/// <summary>
		/// Callbacks waiting on a download, keyed by the task id returned from AddDownloadTask.
		/// </summary>
		private Dictionary<int , Action<GetImageErrCode  ,Sprite>> _callBackCache = new Dictionary<int , Action<GetImageErrCode  , Sprite>>() ;

		public void RemoveDownloadTask(int taskId)
		{
			RADownloadMgr.Instance().RemoveDownloadTask(taskId);
		}

		public int GetADVImagePng(string url , Action<GetImageErrCode  ,Sprite> callback)
		{
			return GetImage(url , callback , _advSavePath , "png") ;
		}

		public int GetADVImage(string url , Action<GetImageErrCode  ,Sprite> callback)
		{
			return GetImage(url , callback , _advSavePath , _iconEx) ;
		}

		public int GetPlayerIcon(string url , Action<GetImageErrCode  ,Sprite> callback)
		{
			return GetImage(url , callback , _playerIconSavePath , _iconEx) ;
		}

		/// <summary>
		/// Returns 0 when nothing is downloaded (empty URL or cache hit); otherwise returns the
		/// task id, which RemoveDownloadTask accepts.
		/// </summary>
		public int GetImage(string url , Action<GetImageErrCode  , Sprite> callback , string downloadSavePath , string extendName)
		{
			if ( url == null || url == string.Empty)
			{
				if(callback != null)
					callback(GetImageErrCode.fail , null) ;

				return 0 ;
			}

			int taskKey = 0 ;
			// The memory cache ignores folder and extension, so a URL first loaded as png is
			// returned from memory even when later requested as jpg.
			string key = 
				Util.MD5(url);

			SpriteInfo info = GetInfo( key ,  downloadSavePath ,  extendName );
			if ( info != null )
			{
				if(callback != null)
					callback(GetImageErrCode.success , info._sprite) ;
			}else
			{
				// Saves as "<hash>.<extension>" under downloadSavePath, the same name GetInfo
				// checks for on disk next time.
				taskKey = RADownloadMgr.Instance().AddDownloadTask(url , downloadSavePath , 
					string.Format("{0}.{1}" , key , extendName) , null , OnDownloadFinish) ;
				// Dictionary.Add throws if this task id is already stored.
				_callBackCache.Add(taskKey , callback) ;
			}
			
			return taskKey ;
		}

		private void OnDownloadFinish(RADownloadTask task , DownloadResponse response)
		{
			// Both failure paths report fail with a null sprite through the stored callback.
			if ( response.errCode == DownloadError.NONE)
			{
				//成功
				string key = Util.MD5(task.url) ;
				string fullName = string.Format("{0}{1}" , task.savePath , task.fileName) ;
				SpriteInfo info = AddSpriteInfo(key , fullName) ;

				if ( info != null)
				{
					DoCallbackWithCache(task.taskID , GetImageErrCode.success , info._sprite) ;
				}else
				{
					DoCallbackWithCache(task.taskID , GetImageErrCode.fail , null) ;
				}
			}else
			{
				DoCallbackWithCache(task.taskID , GetImageErrCode.fail , null) ;
			}
		}

		private SpriteInfo GetInfo(string key , string path, string extendName)
		{
			// Memory is checked first; a file left by an earlier download is decoded and cached,
			// so it is not fetched again.
			if ( _imgCache.ContainsKey(key) )
			{
				return _imgCache[key] ;
			}
			else
			{
				//判断是否本地存在文件，如果有则需要读取文件

				string full = 
					string.Format("{0}{1}.{2}" , path , key , extendName) ;

				if ( FileUtil.IsExist(full) )
				{
					SpriteInfo info = AddSpriteInfo(key , full) ;
					if ( info != null )
						return info ;
				}
			}

			return null ;
		}

		private void SetInfo(string key, SpriteInfo info)
		{
			if ( _imgCache.ContainsKey(key) )
			{
				Debug.Log(string.Format("ImageCacheManager SetInfo key={0} warning" , key)) ;
				return ;
			}

			_imgCache[key] = info;
		}

		private void DoCallbackWithCache(int key , GetImageErrCode ec,  Sprite img)
		{
			Action<GetImageErrCode , Sprite> callback = GetCallback(key) ;
			if ( callback != null )
			{
				callback(ec, img);
			}
		}

		private Action<GetImageErrCode , Sprite> GetCallback(int key)
		{
			// An unknown id is logged and yields null, so DoCallbackWithCache does nothing.
			if ( _callBackCache.ContainsKey(key) )
			{
				return _callBackCache[key]  ;
			}

			Debug.Log(string.Format("ImageCahceManager GetCallback key={0} err" ,key)) ;
			return null ;
		}

		private void SetCallback(int key, Action<GetImageErrCode , Sprite> callback)
		{
			if ( _callBackCache.ContainsKey(key))
			{
				Debug.Log(string.Format("ImageCahceManager SetCallback key={0} err" , key)) ;
				return ;
			}

			_callBackCache[key] = callback ;
		}

		private SpriteInfo AddSpriteInfo(string key , string fullName)
		{
			Sprite img = LoadImage(fullName);

			if ( img != null)
			{
				SpriteInfo info = new SpriteInfo() ;
				info._sprite = img ;
				SetInfo(key , info) ;

				return info ;
			}

			return null ;
		}

		private Sprite LoadImage(string fullPath)
		{
			if ( FileUtil.IsExist(fullPath) )
			{
				byte[] bytes = FileUtil.ReadFile(fullPath) ;

				// The 1x1 size is replaced when LoadImage decodes the bytes.
				var texture = new Texture2D(1, 1, TextureFormat.RGB24, false);
				texture.LoadImage(bytes);

				// The sprite covers the whole texture, pivots at its centre and uses 100 pixels
				// per unit.
				Sprite sprite = Sprite.Create(texture,
					new Rect(0, 0, texture.width, texture.height),
					new Vector2(0.5f, 0.5f),
					100f, 0, SpriteMeshType.FullRect);

				if ( sprite == null )
				{
					Debug.Log(string.Format("ImageCacheManger LoadImage path={0} err" , fullPath));
					return null ;
				}

				return sprite ;
			}

			Debug.Log(string.Format("ImageCacheManger LoadImage1 path={0} err" ,fullPath)) ;
			return null;
		}
	}
}
