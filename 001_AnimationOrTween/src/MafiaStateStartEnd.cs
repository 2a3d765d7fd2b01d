/*
 * Runs the open and close sequence of the mafia info and mafia league screens as a per-frame step
 * machine. Another script raises START_INOUT_MAFIA or START_INOUT_LEAGUE, and Update starts a
 * screen from step 0 or ends it from step 20. Opening turns the screen's InOutPanelUnion on, calls
 * StartMain and waits at step 12 until the panel reports on. Closing broadcasts OnCloseMafiaAll,
 * starts map loading and returns to step 0. A static MafiaInfos object is shared through static
 * accessors.
 */
using UnityEngine;

public class MafiaStateStartEnd : MonoBehaviour {
	public GameObject goMafiaStateMain;						// マフィア情報シーン本体
	public GameObject prefabMafiaStateMain;					// マフィア情報シーンプレハブ

	public GameObject goMafiaLeagueMain;					// マフィアリーグトップシーン本体
	public GameObject prefabMafiaLeagueMain;				// マフィアリーグトップシーンプレハブ

	public GameObject goAvatar;								// アバター表示用オブジェクト

	public GameObject goMafiaStateBG;	// 背景

	private MafiaInfos mafiaInfos;
	/// <summary>
	/// Static so the static accessors below can reach it; Awake reuses an existing object named
	/// MafiaInfos before instantiating the prefab.
	/// </summary>
	private static GameObject goMafiaInfos = null;
	public GameObject mafiaInfosPrefab;

	private int step;
	private int mode;
	private float timecout;

	public bool START_INOUT_MAFIA = false;	// スタートマフィアシーン
	public bool START_INOUT_LEAGUE = false;	// スタートマフィアリーグシーン

	public static bool isBattlereturn = false;

	public static bool isMafiaRegisterOnly = false;

    private InOutPanelUnion iop;


	void Awake()
	{
		goMafiaStateMain = GameObject.Find("MafiaStateMain");
		goMafiaLeagueMain = GameObject.Find("MafiaLeagueMain");
		if (mafiaInfos == null) {
			goMafiaInfos = GameObject.Find ("MafiaInfos");
			if (goMafiaInfos == null) {
				goMafiaInfos = Instantiate (mafiaInfosPrefab) as GameObject;
				goMafiaInfos.name = "MafiaInfos";
			}
			mafiaInfos = goMafiaInfos.GetComponent<MafiaInfos> ();
		}

		step=0;
	}

	void Update ()
	{
		if( START_INOUT_MAFIA )
		{
			if( step == 0 ){				// マフィアシーン出力開始
				MafiaStateStart();
			}
			if( step == 20 ){				// マフィアシーン出力終了
				MafiaStateEnd();
			}
			// The flag is cleared in the same frame whatever the step, so a request made while
			// step is neither 0 nor 20 is dropped, not queued.
			START_INOUT_MAFIA = false;		// スタートマフィアシーンフラグを落とす
		}
		if( START_INOUT_LEAGUE )
		{
			if( step == 0 ){				// マフィアリーグシーン出力開始
				MafiaLeagueStart();
			}
			if( step == 20 ){				// マフィアリーグシーン出力終了
				MafiaLeagueEnd();
			}
			START_INOUT_LEAGUE = false;		// スタートマフィアリーグシーンフラグを落とす
		}
		switch( step )
		{
			case 0:
				break;
			case 10:
				step = 11;
				break;
			case 11:
				iop.SetOn( 0, true );
				// mode was set by MafiaStateStart (0) or MafiaLeagueStart (1), which also pointed
				// iop at that same screen's panel union.
				if( mode == 0 ){			// マフィアモード
					goMafiaStateMain.GetComponent<MafiaStateMain>().StartMain();
				}else						// リーグモード
				{
					goMafiaLeagueMain.GetComponent<MafiaLeagueMain>().StartMain();
				}
				step = 12;
				break;
			case 12:
				if( iop.IsOn() ){
					step=20;
				}
				break;
			case 20:
				break;
			case 30:
				step = 31;
				break;
			case 31:
				// Calls OnCloseMafiaAll on every component of this object and its children that
				// defines it.
				BroadcastMessage( "OnCloseMafiaAll" );
				step = 32;
				break;
			case 32:
				SeqList.Map.EntryLoading( true );
				step=0;
				break;
		}
	}

	// マフィアシーンの演出開始
	public void MafiaStateStart()
	{
		mode=0;
		if( goMafiaStateMain == null )
		{
			goMafiaStateMain = Instantiate(prefabMafiaStateMain) as GameObject;
		}
		goMafiaStateMain.name = "MafiaStateMain";
		goMafiaStateMain.transform.parent = gameObject.transform;	// 親オブジェクト設定
		goMafiaStateMain.transform.localScale = Vector3.one;
		goMafiaStateMain.transform.localPosition = Vector3.zero;
		iop = goMafiaStateMain.GetComponent<InOutPanelUnion>();
		step=10;
	}

	// マフィアシーンのフェードアウト
	public void MafiaStateEnd()
	{
		step = 30;
	}


	// マフィアリーグシーンの演出開始
	public void MafiaLeagueStart()
	{
		mode=1;
		if( goMafiaLeagueMain == null )
		{
			goMafiaLeagueMain = Instantiate(prefabMafiaLeagueMain) as GameObject;
		}
		goMafiaLeagueMain.name = "MafiaLeagueMain";
		goMafiaLeagueMain.transform.parent = gameObject.transform;	// 親オブジェクト設定
		goMafiaLeagueMain.transform.localScale = Vector3.one;
		goMafiaLeagueMain.transform.localPosition = Vector3.zero;
		iop = goMafiaLeagueMain.GetComponent<InOutPanelUnion>();
		step=10;
	}

	// マフィアリーグシーンのフェードアウト
	public void MafiaLeagueEnd()
	{
		step = 30;
	}

	// マフィア→リーグ
	public void MafiaStateToLeague()
	{
		// Swaps screens without closing: the league panel slides in and the state panel out, and
		// jumping to step 12 skips step 11's SetOn. Both screen objects must already exist.
		goMafiaLeagueMain.GetComponent<InOutPanelUnion>().InStart();
		goMafiaStateMain.GetComponent<InOutPanelUnion>().OutStart(true);
		iop = goMafiaLeagueMain.GetComponent<InOutPanelUnion>();
		goMafiaLeagueMain.GetComponent<MafiaLeagueMain>().StartMain();
		step=12;
	}


	// ========= ここから外部参照用メッセージ受信 =========

	// マフィア登録のみ
	public static void MafiaStartRegisterOnly()
	{
		isMafiaRegisterOnly = true;
	}

	public static void goMafiaInfosActive( bool active )
	{
		if (goMafiaInfos != null) {
			goMafiaInfos.SetActiveRecursively (active);
		}
	}

	// マフィア情報画面の取得
	public static GameObject getGoMafiaInfos()
	{
		if (goMafiaInfos != null) {
			return goMafiaInfos;
		}

		return null;
	}

	// マフィア情報取得
	public static MafiaInfos getMafiaInfos()
	{
		if (goMafiaInfos != null) {
			return goMafiaInfos.GetComponent<MafiaInfos>();
		}

		return null;
	}
}
