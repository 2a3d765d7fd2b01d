/*
 * Writes any server result to the Unity log as JSON, prefixed with ResultLogger.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// サーバーから受け取った結果のログ出力
/// </summary>
public class ResultLogger
{
	public static void logArraylist(ArrayList list)
	{
		logObject(list);
	}

	public static void logObject(object obj)
	{
		Debug.Log("ResultLogger : " + MiniJSON.jsonEncode(obj));
	}
}
