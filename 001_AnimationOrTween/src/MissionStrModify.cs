/*
 * Fills "<?key?>" tags in mission text and splits the result into pages. TagModify and
 * TagModify_SeparatePage call tagReplace repeatedly until a pass changes nothing. userName and
 * teamName come from game state and go through ReplaceCodeChara; other keys come from the
 * Hashtable. SeparatePage cuts "{chara*face}text{-}" segments into matching lists of
 * MissionBustUpData and page text, and NumModify zero-pads numbers for display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
///　「<?XXX?>」と記載されてる文字列の「<?XXX?>」を欲する情報に置換して表示する関数郡
/// 
/// 例
///	mission table 13番
///	説明:	昨日、<?userName?>さんは待ち合わせに現れなかったねぇ。
///			い〜けないんだ、<?userName?>さんって・・・
///
///	置換:	昨日、〇〇さんは待ち合わせに...
/// </summary>
public class MissionStrModify
{
	#region // 置換タグリスト

	private static Dictionary<string, int> mi = null;

	#endregion

	/// <summary>
	/// 文字列修正
	/// </summary>
	/// <param name="argStr">Arg string.</param>
	/// <param name="data">Data.</param>
	public static string TagModify(string argStr, Hashtable data)
	{
		string resultStr = argStr;
		if (resultStr == null)
		{
			return string.Empty;
		}

		string befStr = string.Empty;

		// Each tagReplace pass handles only the first tag, so the loop repeats. An unknown first
		// tag leaves the string unchanged and ends the loop, so any later tags stay as written.
		do
		{
			befStr = resultStr;
			resultStr = tagReplace(resultStr, data);
		} while (!resultStr.Equals(befStr));

		// タグ指示がなくなっていたら文字列を返す
		return resultStr;
	}

	/// <summary>
	/// 文字列修正
	/// </summary>
	/// <param name="argStr">Arg string.</param>
	/// <param name="data">Data.</param>
	public static void TagModify_SeparatePage(string argStr, Hashtable data, List<string> page, List<MissionBustUpData> chID)
	{
		string resultStr = argStr;
		if (resultStr == null)
		{
			return;
		}
		
		string befStr = string.Empty;
		
		do
		{
			befStr = resultStr;
			resultStr = tagReplace(resultStr, data);
		} while (!resultStr.Equals(befStr));

		SeparatePage(resultStr, page, chID);
	}

	/// <summary>
	/// タグ置換
	/// </summary>
	/// <param name="source"></param>
	/// <param name="data"></param>
	/// <returns></returns>
	private static string tagReplace(string source, Hashtable data)
	{
		string result = source;

		string head = "<?";
		string tail = "?>";

		// タグが存在するか確認
		int headIndex = source.IndexOf(head);
		if (headIndex == -1)
		{
			return result;
		}

		// タグが存在するか確認
		int tailIndex = source.IndexOf(tail);
		if (tailIndex == -1)
		{
			return result;
		}

		// タグの中にある指示文を取得
		string key = source.Substring(headIndex + head.Length, tailIndex - (headIndex + head.Length));
		if (key.Length <= 0)
		{
			return result;
		}
		
		switch (key)
		{
			case "userName":	// ユーザ名
				return source.Replace(head + key + tail, ReplaceCodeChara(ReplaceCodeChara(GangJalsato.GetUserName())));
				
			case "teamName":	// チーム名
				return source.Replace(head + key + tail, ReplaceCodeChara(ReplaceCodeChara(GameResData.mafiaData.mafiaName)));
		}

		// タグに書かれた置換タグが存在するかチェック
		if (!data.ContainsKey(key))
		{
			return result;
		}

		// 置換を行う
		string val = data[key].ToString();
		// Values from data are inserted as they are, so a value that itself contains a tag is
		// resolved on the next pass.
		return result = source.Replace(head + key + tail, val);
	}

	/// <summary>
	/// Example: "{12*3}Hi{-}{5*1}Bye{-}" adds charaID 12, faceID 3 and page "Hi", continues on
	/// "{5*1}Bye{-}", then adds 5, 1 and "Bye". Text outside such segments is dropped, and the
	/// first malformed segment ends parsing while keeping the pages already added.
	/// </summary>
	private static void SeparatePage(string source, List<string> page, List<MissionBustUpData> chID)
	{
		string head = "{";
		string tail = "}";
		string cut  = "*";
		string sepa = "{-}";

		string result = source;

		// ページを分割する
		while(true)
		{
			// ID記入欄の始まり
			int headIndex = result.IndexOf(head);
			if (headIndex == -1)
			{
				break;
			}
			// ID記入欄の終わり
			int tailIndex = result.IndexOf(tail);
			if (tailIndex == -1)
			{
				break;
			}
			// 切り分け記号
			int sepaIndex = result.IndexOf(sepa);
			if (sepaIndex == -1)
			{
				break;
			}
			// IDリストと台詞の切り分け記号
			int cutIndex = result.IndexOf(cut);
			if (cutIndex == -1)
			{
				break;
			}
			MissionBustUpData data = new MissionBustUpData();

			string temp = result.Substring(headIndex + head.Length, cutIndex - (headIndex + head.Length));
			// 数字以外が入ってたら弾く
			string num = temp.Trim("1234567890".ToCharArray());
			if (num.Length > 0)
			{
				break;
			}
			data.charaID = (int)UInt32.Parse(temp, System.Globalization.NumberStyles.Integer);

			temp = result.Substring(cutIndex + cut.Length, tailIndex - (cutIndex + cut.Length));
			// 数字以外が入ってたら弾く
			num = temp.Trim("1234567890".ToCharArray());
			if (num.Length > 0)
			{
				break;
			}
			data.faceID = (int)UInt32.Parse(temp, System.Globalization.NumberStyles.Integer);

			chID.Add(data);

			// 両記号の間の文字を獲得
			string subStr = result.Substring(tailIndex + tail.Length, sepaIndex - (tailIndex + tail.Length));

			page.Add(subStr);

			result = result.Substring(sepaIndex + sepa.Length);
		}
	}

	/// <summary>
	/// Swaps the ASCII characters used by the tag and page markup for full-width forms, so an
	/// inserted user or team name cannot open a tag or a page marker.
	/// </summary>
	private static string ReplaceCodeChara(string str)
	{
		str = str.Replace("<", "＜");
		str = str.Replace(">", "＞");
		str = str.Replace("[", "［");
		str = str.Replace("]", "］");
		str = str.Replace("{", "｛");
		str = str.Replace("}", "｝");
		str = str.Replace("\\", "＼");
		str = str.Replace("*", "＊");
		return str;
	}

	/// <summary>
	/// 整数の大きさ、最短で表示させる事から大きさを足した数までの数字を「0」で埋めて表示させる 
	/// </summary>
	/// <param name="num">整数の値</param>
	/// <param name="digit">欲しい表記の大きさ(最大：4　最小：1)</param>
	public static string NumModify(int num, int digit)
	{
		// 最短数値設定だった場合は抜ける
		if (digit <= 1)
		{
			return num.ToString();
		}

		// 最大表示桁数制限
		if (digit > 4)
		{
			digit = 4;
		}

		// 必要な制限桁数と同じだった場合は抜ける
		int calnum = 1;
		// calnum starts at 10^(digit-1). For num 42 and digit 4, 42/1000 and 42/100 are 0, adding
		// "00"; then 42/10 is 4 and the loop stops, giving "0042". For num 7 and digit 3 the
		// result is "007".
		for (int i = 1; i < digit; i++)
		{
			calnum *= 10;
		}

		string keta = string.Empty;
		for (int i = digit; i > 1; i--)
		{
			if ((num / calnum) > 0)
			{
				break;
			}
			keta += "0";
			calnum /= 10;
		}
		return keta += num.ToString();
	}
}
