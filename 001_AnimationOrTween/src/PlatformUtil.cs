using UnityEngine;

/// <summary>
/// 端末ごとの違い
/// </summary>
public class PlatformUtil
{
	// 保存データを置くフォルダ
	public static string GetDataPath()
	{
		return Application.persistentDataPath;
	}
}
