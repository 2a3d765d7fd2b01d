using System.IO;
using UnityEngine;

/// <summary>
/// Static wrappers over System.IO and Resources. Exceptions that are not caught here reach the
/// caller.
/// </summary>
public class FileIo
{
	//======================================================
	//! @brief        ファイルが存在するかどうかを返却
	//! @param        filename    ファイル名
	//! @return       true        存在
	//! @return       false       存在しない
	//======================================================
	public static bool IsExist( string filename )
	{
		return File.Exists(filename);
	}

	//======================================================
	//! @brief        ディレクトリ作成
	//! @param        dirpath     ディレクトリパス
	//! @return       なし
	//======================================================
	public static void MakeDir( string dirpath )
	{
		if ( !Directory.Exists(dirpath) )
		{
			// This also creates any missing parent directories.
			Directory.CreateDirectory(dirpath);
		}
	}

	//======================================================
	//! @brief        ファイル削除
	//! @param        filename    ファイル名
	//! @return       なし
	//======================================================
	public static void DeleteFile( string filename )
	{
		// A missing file is not an error, but a missing directory throws.
		File.Delete(filename);
	}
	
	//======================================================
	//! @brief        ファイルサイズ取得
	//! @param        filename    ファイル名
	//! @return       long        ファイルサイズ
	//======================================================
	public static long GetSize( string filename )
	{
		// -1 signals failure. FileNotFoundException derives from IOException, so a missing file
		// also yields -1.
		try {
			FileInfo info = new FileInfo(filename);
			return info.Length;
		} catch(IOException e) {
			Debug.Log(e);
			return -1L;
		}
	}
	
	//======================================================
	//! @brief        リソースファイルを読み込んで戻す
	//! @param        filename    読み込みたいファイル名
	//! @return       バイト配列  ファイルの中身
	//======================================================
	public static byte[] ReadResourceFile( string filename)
	{
		// The path is relative to a Resources folder and is given without the extension.
		TextAsset asset = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
		byte [] buff = asset.bytes;
		return buff;
	}
	
	//======================================================
	//! @brief        ファイルランダムリード
	//! @param        filename    ファイル名
	//! @param        offset      ファイル先頭からのオフセットバイト
	//! @param        length      バイト数
	//! @return       バイト配列  ファイルの中身
	//======================================================
	public static byte[] RandomReadFile( string filename, int offset, int length )
	{
		// Opening happens outside the try, so a missing file throws instead of returning null.
		using (FileStream file = 
		    new FileStream(filename, FileMode.Open, FileAccess.Read))
		{
			try {	
				file.Seek(offset, SeekOrigin.Begin);
				byte [] buff = new byte [length];	
				file.Read(buff, 0, length);
				file.Flush();
				file.Close();
				return buff;
			} catch(IOException e) {
				Debug.Log(e);
				return null;
			}
		}
	}
	
	//======================================================
	//! @brief        ファイルリード
	//! @param        ファイル名
	//! @return       バイト配列
	//======================================================
	public static byte[] ReadFile( string filename )
	{
		return File.ReadAllBytes(filename);
	}
	
	//======================================================
	//! @brief        ファイルライト
	//! @param        filename    ファイル名
	//! @param        buff        書き込み内容
	//! @return       true        書き込み完了
	//======================================================
	public static bool WriteFile( string filename, byte[] buff )
	{
		// An existing file is overwritten. The result is always true, and failures surface as
		// exceptions.
		File.WriteAllBytes(filename, buff);
		return true;
	}
}
