/*
 * Picks size-prefix strings for rank and page-number labels by how many digits the number has.
 */
using UnityEngine;

public class RankingDefine {
	
	public static string[][] orderScale={
		new string[]{"<1.7> ","<1>"},
		new string[]{"<1.5>","<0.9>"},
		new string[]{"<1.3>","<0.9>"},
		new string[]{"<1.2>","<0.9>"},
		new string[]{"<1.2>","<0.9>"},
		new string[]{"<1>","<0.8>"},
		new string[]{"<0.95>","<0.75>"},
		new string[]{"<0.9>","<0.7>"}
	};
	
	public static string[] pageNumScale={
		"<1>","<0.9>","<0.8>","<0.6>","<0.5>","<0.45>","<0.4>"
	};
	
	/// <summary>
	/// Row 0 is kept for first place; other orders use their digit count capped at 7, e.g. order 5
	/// → row 1, order 123 → row 3.
	/// </summary>
	public static string[] getOrderFontScale(int order){
		
		int index=0;
		if(order!=1){
			index=order.ToString().Length;
			if(index>7)index=7;
		}
		return orderScale[index];
	}
	
	public static string getPageNumFontScale(int pageNum){
		
		int index=0;
		index=pageNum.ToString().Length-1;
		if(index>6)index=6;
		return pageNumScale[index];
	}
}
