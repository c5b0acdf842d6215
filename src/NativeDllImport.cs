/*
 * Binds the native rasign library's signature_hmac export, which takes two ids, a URL, a uint
 * timestamp and data and returns a string.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class NativeDllImport
{
	[DllImport ("rasign")]
	public static extern string signature_hmac (int method_id, 
	                                            int key_id, 
	                                            string url, 
	                                            uint timestamp, 
	                                            string data);
}
