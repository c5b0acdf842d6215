/*
 * Fetches the server's game version text with WWW and stores it in HConstant.SERVIER_GAME_VERSION.
 * The returned process completes on success and on error alike, so a waiting coroutine never
 * stalls; after an error the version stays as it was.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace FrameWork.HotUpdate
{
    public class MyWWWDownloader:Singleton<MyWWWDownloader>
    {

        public  AsyncLoadProcess StartDownLoad(string url)
        {
            AsyncLoadProcess process = new AsyncLoadProcess();
            StartCoroutine(Down(url,process));
            return process;
        }
        
        
        IEnumerator Down(string url,AsyncLoadProcess process)
        {
            
            WWW www = new WWW(url);
            yield return www;
            if (www.error == null)
            {
                Debug.Log("游戏最新版本获取完毕："+www.text);
                HConstant.SERVIER_GAME_VERSION = www.text;
                process.SetComplete();
            }
            else
            {
                Debug.Log("下载异常："+ www.error);
                process.SetComplete();
            }
        }
    }
}
