/*
 * Holds a static path-to-index dictionary. Reg looks up the object at the path and returns early
 * when it exists and the path is already a key.
 */
using System.Collections.Generic;
using UnityEngine;


public class SiblingIndexManager:MonoBehaviour
{
   static Dictionary<string, int> _idxDic = new Dictionary<string, int>();

	public static void Reg(string path, int index)
	{
		GameObject go = GameObject.Find(path);

		if(go != null && _idxDic.ContainsKey(path))
		{
            //暂时不保存位置信息，每次回到大厅都翻转位置将导致异常
			return;
		}
	}
}
