/*
 * Formats remaining milliseconds as a clock and counts frame time in whole milliseconds.
 */
using UnityEngine;

/// <summary>
/// 残り時間 (ミリ秒) の表示と経過時間
/// </summary>
public class Timer
{
	// 1:02:03 / 02:03 (秒は切り上げ)
	public static string ConvertString(long milliSec)
	{
		// Rounds up: 1 ms gives 00:01, and 3723000 ms gives 1:02:03.
		long sec = (milliSec + 999) / 1000;
		long h = sec / 3600;
		long m = (sec / 60) % 60;
		long s = sec % 60;
		if (h > 0) {
			return string.Format("{0}:{1:00}:{2:00}", h, m, s);
		}
		return string.Format("{0:00}:{1:00}", m, s);
	}

	// このフレームの経過ミリ秒 (ミリ秒未満の端数は fraction に持ち越す)
	public static long ElapsedMilliSec(ref float fraction)
	{
		float ms = Time.deltaTime * 1000 + fraction;
		long elapsed = (long)ms;
		// Keeps the rest: 16.7 ms returns 16 and carries 0.7.
		fraction = ms - elapsed;
		return elapsed;
	}
}
