/*
 * Plays the final mission event and then returns to the title screen. Start looks up and hides the
 * event panel, the "tobeContinued" object and a transparent black background. It then builds one
 * MissionData child per table row and opens the event panel with the fifth row. Update waits for
 * the panel to be deactivated, then shows the background and text and starts FadeOut, which
 * darkens the background and finally calls GameEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionGameEnd : MonoBehaviour
{
	#region paramator
	private List<MissionData>	MData;
	private MissionEventDataSetter m_event;

	private GameObject missionEvent;
	private GameObject tobeContinued;
	private GameObject BackGround;

	private bool EventOpen;

	private float alpha;
	#endregion

	#region mono method
	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		missionEvent	= GameObject.Find("MissionEvent");
		// Both lookups run before MissionEvent is deactivated, because GameObject.Find returns
		// only active objects.
		m_event			= GameObject.Find("EventButton/Common_Button01").GetComponent<MissionEventDataSetter>();
		missionEvent.SetActiveRecursively(false);

		tobeContinued	= GameObject.Find("tobeContinued");
		tobeContinued.active = false;

		BackGround		= GameObject.Find("UI_BackGround");
		BackGround.active = false;
		BackGround.renderer.material.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);

		EventOpen = false;

		MissionDataCreate();
		CallEventPanel();
	}

	/// <summary>
	/// イベントウィンドウが閉じたのを検知し背景のフェードを開始する
	/// </summary>
	void Update()
	{
		// Clearing EventOpen makes this branch run only once, so FadeOut is scheduled a single
		// time.
		if (EventOpen && !missionEvent.active)
		{
			EventOpen = false;

			BackGround.active = true;
			tobeContinued.active = true;
			InvokeRepeating("FadeOut", 0.5f, 0.1f);
		}
	}

	//-----------------------------------------------
	// 背景フェードアウト
	//-----------------------------------------------
	/// <summary>
	/// 繰り返しFadeOut関数に置いて背景をフェードアウトさせる
	/// </summary>
	private void FadeOut()
	{
		// Starting from 0, alpha rises by 0.025 every 0.1 s after a 0.5 s delay and reaches 0.8
		// after about 32 ticks, roughly 3.6 s in; it is then snapped to fully opaque and GameEnd
		// follows one second later.
		alpha += 0.025f;
		BackGround.renderer.material.color = new Color(0.0f, 0.0f, 0.0f, alpha);

		if (alpha >= 0.8f)
		{
			alpha = 1.0f;
			CancelInvoke("FadeOut");
			BackGround.renderer.material.color = new Color(0.0f, 0.0f, 0.0f, alpha);
			Invoke("GameEnd", 1.0f);
		}
	}

	/// <summary>
	/// ゲーム終了
	/// </summary>
	private void GameEnd()
	{
		Debug.Log("to be continued!...");
		// タイトルに飛ばす
		SeqList.Title.EntryLoading(true);
	}
	#endregion

	#region event method
	//-----------------------------------------------
	// ミッションダウンロードデータの作成
	//-----------------------------------------------
	/// <summary>
	/// Tableからミッションデータを作成する
	/// </summary>
	private void MissionDataCreate()
	{
		// ダウンロードデータの作成
		MissionDownload.MakeDefaultData();
		
		//テーブル情報を取得本当はサーバからダウンロードしてくる
		ArrayList missionData = MissionDownload.LoadMissionData();
		ResultLogger.logArraylist(missionData);
		
		// データの作成
		MData = new List<MissionData>();
		MData.Clear();
		
		// Each row becomes its own instance of the MissionData prefab, parented under this object
		// and named "MissionData" plus its MissionID.
		foreach(Hashtable ht in missionData)
		{
			GameObject prefab = Resources.Load("Prefabs/MissionData") as GameObject;
			GameObject mdata = Instantiate(prefab) as GameObject;
			mdata.transform.parent = transform;
			MissionData md = mdata.GetComponent<MissionData>();
			md.init(ht);
			// ミッションデータリストに連結
			MData.Add(md);
			mdata.name = "MissionData" + md.MissionID;
		}
	}
	#endregion

	#region ミッションイベント呼び出しメソッド
	//-----------------------------------------------
	// ミッションイベント呼び出し
	//-----------------------------------------------
	//メソッドを呼ぶと一定時間後にイベント画面を開く
	//イベントが終了するとこのゲームを終了させる
	private void CallEventPanelInvoke()
	{
		Invoke("CallEventPanel", 1.0f);
	}

	/// <summary>
	/// ミッションイベント呼び出し
	/// </summary>
	private void CallEventPanel()
	{
		// イベントパネルを表示
		missionEvent.SetActiveRecursively(true);
		MissionWindow.SetEventOpen(missionEvent);
		// MData[4] is the fifth table row, so the table must have at least five rows or this line
		// throws.
		m_event.setData(true, MData[4], false);
		EventOpen		= true;
	}
	#endregion
}
