/*
 * Declares every sequence as a static Seq with its scene list, and tracks the current and previous
 * sequence so a screen can return to where it came from. GetSeqenceByName searches s_list, filled
 * through AddToSeqList, and SetSeqPrev must be called on each transition for EntryLoadingPrev to
 * know the way back.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シーケンス一覧 : 各シーケンスのシーン(先頭がメイン、以降はオーバーレイ)とロード中のダウンロード関数
/// </summary>
public class SeqList {
	/// <summary>
	/// Declared before the Seq fields, so static initialisation creates it before any of them is
	/// constructed.
	/// </summary>
	private static List<Seq> s_list = new List<Seq>();
	/// <summary>
	/// Only SetSeqPrev writes these two.
	/// </summary>
	private static Seq s_current;
	private static Seq s_prev;

	/// <summary>
	/// The second SceneInfo argument is true for every scene after the first; for Map, GameMain is
	/// the main scene and Menu, UIMapMainDialog and MapNotice are overlays.
	/// </summary>
	private static Seq.SceneInfo[] Scenes(params string[] names) {
		Seq.SceneInfo[] scenes = new Seq.SceneInfo[names.Length];
		for (int i = 0; i < names.Length; i++) {
			scenes[i] = new Seq.SceneInfo(names[i], i > 0);
		}
		return scenes;
	}

	public static Seq Level0 = new Seq("Level0", false, ScreenOrientation.LandscapeLeft, Scenes("Level0"));
	public static Seq Login = new Seq("Login", false, ScreenOrientation.LandscapeLeft, Scenes("Seq_Login"));
	public static Seq Download = new Seq("Download", true, ScreenOrientation.LandscapeLeft, Scenes("DB_DownloadAll"));
	public static Seq Title = new Seq("Title", false, ScreenOrientation.LandscapeLeft, Scenes("TitleMain"));
	public static Seq Map = new Seq("Map", true, ScreenOrientation.LandscapeLeft, Scenes("GameMain", "Menu", "UIMapMainDialog", "MapNotice"));
	/// <summary>
	/// Battle, AvatarEdit, AvatarRegister and UnitTraining also pass a download function to run
	/// during loading.
	/// </summary>
	public static Seq Battle = new Seq("Battle", true, ScreenOrientation.LandscapeLeft, Scenes("BattleManager"), BattleEntrance.DownloadInLoading);
	public static Seq Mafia = new Seq("Mafia", true, ScreenOrientation.LandscapeLeft, Scenes("MafiaMain"));
	public static Seq MafiaLeague = new Seq("MafiaLeague", true, ScreenOrientation.LandscapeLeft, Scenes("MafiaLeagueMain"));
	public static Seq AvatarEdit = new Seq("AvatarEdit", true, ScreenOrientation.LandscapeLeft, Scenes("AvatarEdit"), DBAccess_Avatar.DownloadInLoading);
	public static Seq AvatarRegister = new Seq("AvatarRegister", true, ScreenOrientation.LandscapeLeft, Scenes("AvatarRegister"), DBAccess_Avatar.DownloadInLoading);
	public static Seq ItemShop = new Seq("ItemShop", true, ScreenOrientation.LandscapeLeft, Scenes("ItemShop"));
	public static Seq Present = new Seq("Present", true, ScreenOrientation.LandscapeLeft, Scenes("Present"));
	public static Seq Ranking = new Seq("Ranking", true, ScreenOrientation.LandscapeLeft, Scenes("RankingBoad"));
	public static Seq UnitMake = new Seq("UnitMake", true, ScreenOrientation.LandscapeLeft, Scenes("UnitMake"));
	public static Seq FormationEdit = new Seq("FormationEdit", true, ScreenOrientation.LandscapeLeft, Scenes("FormationEditManagerMain"));
	public static Seq UnitEvolution = new Seq("UnitEvolution", true, ScreenOrientation.LandscapeLeft, Scenes("UnitEvolution"));
	public static Seq UnitEvolutionEffect = new Seq("UnitEvolutionEffect", false, ScreenOrientation.LandscapeLeft, Scenes("Seq_UnitEvolutionEffect"));
	public static Seq UnitEvolutionEffectEnd = new Seq("UnitEvolutionEffectEnd", false, ScreenOrientation.LandscapeLeft, Scenes("Seq_UnitEvolutionEffectEnd"));
	public static Seq UnitEvolutionResult = new Seq("UnitEvolutionResult", false, ScreenOrientation.LandscapeLeft, Scenes("UnitEvolutionResult"));
	public static Seq UnitTraining = new Seq("UnitTraining", true, ScreenOrientation.LandscapeLeft, Scenes("UnitTrainingRoot"), DBAccess_UnitTraining.DownloadInLoading);
	public static Seq UnitTrainingEffect = new Seq("UnitTrainingEffect", false, ScreenOrientation.LandscapeLeft, Scenes("Seq_UnitTrainingEffect"));

	public static void AddToSeqList(Seq seq) {
		s_list.Add(seq);
	}

	/// <summary>
	/// Returns the first match, or null when no sequence with that name was added.
	/// </summary>
	public static Seq GetSeqenceByName(string name) {
		return s_list.Find(seq => seq.name == name);
	}

	/// <summary>遷移したシーケンスを記録する (ひとつ前は EntryLoadingPrev で戻る先)</summary>
	public static void SetSeqPrev(Seq seq) {
		// Entering the current sequence again leaves both fields alone, so a repeat never makes a
		// sequence its own previous one.
		if (s_current != seq) {
			s_prev = s_current;
			s_current = seq;
		}
	}

	/// <summary>
	/// Goes back to the previous sequence, or to Map when none has been recorded.
	/// </summary>
	public static void EntryLoadingPrev(bool touchOff) {
		(s_prev ?? Map).EntryLoading(touchOff);
	}
}
