/*
 * Keeps a static table from key to row, filled from tab-separated text assets. Later files and
 * later lines overwrite earlier rows with the same key, and lines with fewer than three columns
 * are skipped. GetString returns column 1 for Japanese and column 2 otherwise, turning a literal
 * \n into a newline. It returns the key itself when the key is missing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ローカライズ : Resources/Localize/ のテキスト表 (1行 = キー TAB 日本語 TAB 英語) を読んで Define.language の文字列を返す
/// </summary>
public class Localize {
	private static Dictionary<string, string[]> s_table = new Dictionary<string, string[]>();

	/// <summary>読み込んだ表を捨てて共通の表だけにする</summary>
	public static void Init() {
		s_table.Clear();
		LoadFile("LocalizeText_Common");
	}

	public static void LoadFile(string fileName) {
		TextAsset asset = Resources.Load("Localize/" + fileName, typeof(TextAsset)) as TextAsset;
		if (asset == null) {
			Debug.LogWarning("Localize : not found " + fileName);
			return;
		}
		foreach (string line in asset.text.Split('\n')) {
			string[] cols = line.TrimEnd('\r').Split('\t');
			if (cols.Length >= 3) {
				s_table[cols[0]] = cols;
			}
		}
	}

	/// <summary>キーの文字列 (見つからない時はキーそのもの)</summary>
	public static string GetString(string key) {
		string[] cols;
		if (!s_table.TryGetValue(key, out cols)) {
			return key;
		}
		return (Define.language == Define.LANGUAGE_JAP ? cols[1] : cols[2]).Replace("\\n", "\n");
	}
}
