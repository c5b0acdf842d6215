/*
 * Static file helpers for checking existence, reading, writing, hashing, creating folders,
 * deleting, loading an AssetBundle from a file's bytes, and unpacking a zip archive into
 * Application.persistentDataPath. Existence checks accept either a file or a directory at the
 * path. Decompress relies on IsInsideDir to skip any entry whose resolved path would land outside
 * persistentDataPath.
 */
using System.IO;
using System.Text;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

namespace Ixvovik
{
	public class FileUtil
	{
		public FileUtil ()
		{
		}
	
		public static bool IsExist (string path)
		{
			//文件夹是否存在				文件是否存在
			return Directory.Exists (path) || File.Exists (path);
		}
	
		public static string GetMD5 (string path)
		{
			// A missing path yields an empty string rather than an exception.
			if (!IsExist (path)) {
				return string.Empty;
			}
	
			var md5Hash = new System.Security.Cryptography.MD5CryptoServiceProvider ();
			var fs = new FileStream (path, FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
			md5Hash.ComputeHash (fs);
			fs.Close ();
	 
			byte[] hash = md5Hash.Hash;                                    
			StringBuilder strbul = new StringBuilder ();
			// Each of the 16 hash bytes becomes two lowercase hex digits, so the result is 32
			// characters; for example, byte 0x0A appends "0a".
			foreach (byte b in hash) {
				strbul.Append (string.Format ("{0:x2}", b));
			}        
	                                                    
			return strbul.ToString ();                                                            
		}
	 
		public static void WriteFile (string file, byte[] bytes)
		{
			FileStream fs = new FileStream (file, FileMode.Create);
			fs.Write (bytes, 0, bytes.Length);
			fs.Flush ();
			fs.Close ();
		}
		  
		public static byte[] ReadFile (string file)
		{
			// Returns null when nothing exists at the path.
			if (IsExist (file)) {
				FileStream fs = File.OpenRead (file);
				byte[] bytes = new byte[fs.Length];
				fs.Read (bytes, 0, bytes.Length);
				fs.Close ();
				return bytes;
			}
			return null;
		}
		  
		public static string GetContent (string file)
		{
			return File.ReadAllText (file);
		}
		  
		public static int GetSize (string file)
		{
			FileInfo fi = new FileInfo (file);
			return (int)fi.Length;
		}
	
		// 创建文件夹
		public static bool CreateDir (string path)
		{
			// Also returns true when something already exists at the path, without creating
			// anything.
			if (!IsExist (path)) {
				DirectoryInfo dirInfo = Directory.CreateDirectory (path);
				return null != dirInfo;
			}
			return true;
		}
	
		// 删除文件
		public static bool DelFile (string file)
		{
			// Returns false, not an exception, when nothing exists at the path.
			if (IsExist (file)) {
				File.Delete (file);
				return true;
			}
			return false;
		}

		// 根据文件路径获取AssetBundle
		public static AssetBundle CreateAssetBundleFromFile (string path)
		{
			FileStream fs = File.OpenRead (path);
			byte[] bytes = new byte[fs.Length];
			fs.Read (bytes, 0, bytes.Length);
			fs.Close ();
			AssetBundle bundle = AssetBundle.LoadFromMemory (bytes);
			return bundle;
		}

		public static void Decompress (string file)
		{
			ZipFile zip_file = null;

			try {
				FileStream fs = File.OpenRead (file);
				zip_file = new ZipFile (fs);

				foreach (ZipEntry zip_entry in zip_file) {
					// Directory entries are skipped; the folders they need are created from each
					// file entry's own path below.
					if (zip_entry.IsFile == false)
						continue;

					string entry_file_path = zip_entry.Name;
					string full_zip_path = Path.Combine (Application.persistentDataPath, entry_file_path);
					// An entry such as "../x" resolves outside persistentDataPath and is skipped.
					if (!IsInsideDir (Application.persistentDataPath, full_zip_path))
						continue;

					byte[] buffer = new byte[4096];
					Stream zip_stream = zip_file.GetInputStream (zip_entry);

					string directory_name = Path.GetDirectoryName (full_zip_path);

					if (directory_name.Length > 0)
						Directory.CreateDirectory (directory_name);

					using (FileStream streamWriter = File.Create (full_zip_path)) {
						StreamUtils.Copy (zip_stream, streamWriter, buffer);
					}
				}
			} finally {
				if (zip_file != null) {
					// Setting IsStreamOwner makes Close also close the FileStream opened above.
					zip_file.IsStreamOwner = true;
					zip_file.Close ();
				}
			}
		}

		private static bool IsInsideDir (string baseDir, string path)
		{
			// An empty or null base falls back to the current directory.
			string root = Path.GetFullPath (string.IsNullOrEmpty (baseDir) ? "." : baseDir);
			// The trailing separator stops "/data/app" from matching a sibling such as
			// "/data/appx/file".
			if (!root.EndsWith (Path.DirectorySeparatorChar.ToString ()) && !root.EndsWith (Path.AltDirectorySeparatorChar.ToString ()))
				root += Path.DirectorySeparatorChar;
			return Path.GetFullPath (path).StartsWith (root, System.StringComparison.Ordinal);
		}
	}
}
