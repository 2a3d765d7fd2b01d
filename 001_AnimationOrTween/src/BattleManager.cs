/*
 * Runs one battle scene as a per-frame state machine: Update dispatches on proc, and each Proc
 * method steps its own subProc counter, setting it back to 0 whenever it hands over to the next
 * proc. Initialize runs once as a coroutine. It waits for the download component, loads the
 * background and BGM, and builds both decks, formations, avatars and BattlePlayer objects before
 * moving to Ready. Each turn, ProcInterval runs the janken and card selection. ProcMain then plays
 * specials and normal attacks for the player side and then the enemy side, summing damage in
 * damageInTurn and applying it to the defending BattlePlayer. After a KO or the third turn,
 * ProcResult poses the winner, reports results and waits for uploads and the jingle before showing
 * the result UI or fading out the tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleManager : MonoBehaviour {
	/// <summary>
	/// Found at runtime in Awake through BattleEntrance, so it is excluded from serialization;
	/// battleDownload comes from the same GameObject as the entrance.
	/// </summary>
	[System.NonSerialized]
	public BattleEntrance	battleEntrance		= null;
	[System.NonSerialized]
	public BattleDownload	battleDownload		= null;
	[System.NonSerialized]
	public BattlePlayer[]	battlePlayer;
	public BattleTutorial	tutorial;
	public BattleField		battleField;
	[System.NonSerialized]
	public BattleAvatar[]	battleAvatar;
	public GameObject		cameraMain;
	private BattleCameraScript battleCamera;
	
	public BattleUIManager	uiMgr;
	public BattleUIPlayerStatus[]	uiPlayer;
	public BattleUIHPbar[]	uiHPbar;
	public BattleUITurn		uiTurn;
	public BattleUIWind		uiWind;
	public BattleUIJanken	uiJanken;
	public BattleUIJankenCtrl	uiJankenCtrl;
	public BattleUIResult	uiResult;
	/// <summary>
	/// Indexed by the attacking side, so each side scrolls its special-attack name in its own
	/// panel.
	/// </summary>
	public BattleUISpName[]	uiSpName;
	public BattleUIWipe		uiWipe;
	/// <summary>
	/// Shows the summed damage of a whole attack phase; AttackHitDamage waits for its animation to
	/// finish before going on.
	/// </summary>
	public BattleUIDamageNum	uiDamageNumSp	= null;

	public GameObject		goAttackSetMark;

	public BattleUIFlyingLogo	uiFlying;
	public Transform		uiRoot;
	
	public AudioBGM			audioBGM;
	public AudioSE			audioSE;
	public AudioJingle		audioJingle;
	
	/// <summary>
	/// The player's selectable unit cards; ProcInterval and OnClick_Fight loop over the first five
	/// entries directly, so at least five are expected.
	/// </summary>
	public BattleUnitCard[] unitCard;
	
	
	//   管理用変数   //
	private eBattleProc proc;
	/// <summary>
	/// Step counter inside the current proc; in ProcMain it is cast to eBattleMainProc, so its
	/// numeric values there follow that enum's order.
	/// </summary>
	private int subProc						= 0;
	/// <summary>
	/// Tracks where the turn is inside the AttackStart step, so that each return to subProc 0
	/// resumes the turn at the right side and attack kind.
	/// </summary>
	private eAttackPhase attackPhase;
	/// <summary>
	/// Set by both SetPlayerJanken and OnClick_Fight, and read by ProcInterval for the janken
	/// choice and then the attack button; it is cleared between the two uses.
	/// </summary>
	private bool isClickBtn					= false;
	private int turnNum						= 0;
	BattleField.eSide attackSide;
	BattleField.eSide defenceSide;
	private BattleUnit attackUnit			= null;
	/// <summary>
	/// Filled in pairs with hitUnitsInTurn so that index i of both lists is one attacker and its
	/// target; AttackAll relies on this pairing when it creates hit effects.
	/// </summary>
	private List<BattleUnit> attackUnitsInTurn;
	BattleUnit[] attackUnits				= null;
	private GameObject attackUnitObj		= null;
	private BattleUnit hitUnit				= null;
	private List<BattleUnit> hitUnitsInTurn;
	/// <summary>
	/// Total damage of the current side's attacks (specials plus normals), applied in one piece to
	/// the defending BattlePlayer in AttackHit and reset at each side's turn init.
	/// </summary>
	private int damageInTurn				= 0;
	/// <summary>
	/// Set in TurnEnd either by a KO or by comparing HP after the last turn, then used to pick the
	/// posing side and the win flag in ProcResult.
	/// </summary>
	private BattleField.eSide winner;
	
	public BattleFormation[]	battleForm;
	public BattleDeckData[]		battleDeck;
	
	private Animation attackAnim;
	private GameObject hitEffect;
	private List<GameObject> hitEffects;
	/// <summary>
	/// Frame-time accumulator used by the result steps; it is zeroed before each timed step.
	/// </summary>
	private float time;
	private string bgFilePath;
	
	/// <summary>
	/// Order of one turn: Ready, then the player's init, specials and normals, then the same for
	/// the enemy, then TurnEnd. Phases are advanced by assignment, never by increment.
	/// </summary>
	private enum eAttackPhase {
		Ready,
		PlayerTurnInit,
		PlayerSP,
		PlayerNormal,
		EnemyTurnInit,
		EnemySP,
		EnemyNormal,
		TurnEnd,
	}
	
	/// <summary>
	/// Update advances Initialize with proc++, so Initialize must stay directly before
	/// InitializeWait.
	/// </summary>
	private enum eBattleProc {
		Initialize,
		InitializeWait,
		Ready,
		Start,
		TurnInterval,
		Main,
		Result,
		FadeOut,
	}
	
	/// <summary>
	/// ProcMain casts subProc to this enum, and the code jumps with raw numbers (1 AttackAll, 2
	/// AttackHit, 3 AttackHitDamage, 4 AttackKO, 5 AttackSpIn, 6 AttackSpName, 7 AttackSp, 8
	/// AttackSpClose, 9 AttackSpOut, 10 TurnEnd, 11 UnitOut). Reordering members changes where
	/// those jumps land.
	/// </summary>
	private enum eBattleMainProc {
		AttackStart,
		AttackAll,
		AttackHit,
		AttackHitDamage,
		AttackKO,
		AttackSpIn,
		AttackSpName,
		AttackSp,
		AttackSpClose,
		AttackSpOut,
		TurnEnd,
		UnitOut,
	}
	
	private static BattleManager _instance = null;
	/// <summary>
	/// True only when the player side won; TurnEnd sets the winner, and a tie on HP after the last
	/// turn goes to the player.
	/// </summary>
	private bool isWin {
		get { return winner == BattleField.eSide.Player; }
	}
	
	
	/// <summary>
	/// Sets the frame rate cap, clears the cached instance so GetInstance searches again in this
	/// scene, and resolves the download component and the audio objects. Audio components not set
	/// in the inspector are looked up by GameObject name. The hit and turn lists are created here
	/// because ProcMain clears and fills them without null checks.
	/// </summary>
	void Awake() {
		Application.targetFrameRate	 = 30;
		
		_instance = null;
		
		if (battleDownload == null) {
			this.battleEntrance = BattleEntrance.GetInstance();
			if (this.battleEntrance) {
				this.battleDownload = this.battleEntrance.gameObject.GetComponent<BattleDownload>();
				Debug.Log("battleEntrance is found");
			} else {
				Debug.LogWarning("battleEntrance is null");
			}
		}
		
		// 取得できなかったら探しに行く
		if (audioBGM == null) { audioBGM = GameObject.Find("AudioBGM").GetComponent<AudioBGM>();}
		if (audioSE == null)  { audioSE = GameObject.Find("AudioSE").GetComponent<AudioSE>();}
		if (audioJingle == null) { audioJingle = GameObject.Find("AudioJingle").GetComponent<AudioJingle>(); }
		
		// cameraMain must be assigned in the inspector; every camera animation in the battle goes
		// through this component.
		battleCamera = cameraMain.GetComponent<BattleCameraScript>();

		this.hitEffects = new List<GameObject>();
		this.attackUnitsInTurn = new List<BattleUnit>(5);
		this.hitUnitsInTurn = new List<BattleUnit>(5);
	}
	
	// プロシージャ前の現れるBG読み込み
	IEnumerator LoadBG() {
		//背景から取得してみる
		GameObject goBg = GameObject.Find("BattleBG_a/BattleBG_a");
		// If the scene already holds the BattleBG_a object, no background is loaded. Otherwise the
		// bundle name is picked by battle type and downloaded, retrying until the manager returns
		// it. It is then loaded as an additive level and unloaded from the manager.
		Debug.Log("GameObject.Find(BattleBG_a) == " + (goBg != null));
		string bgName = "BattleBG_b";

		if (goBg == null) {
			switch (BattleEntrance.battleType) {
			case BattleDef.eBattleType.AreaExpand:		bgName = "BattleBG_b";		break;
			case BattleDef.eBattleType.Occupation:		bgName = "BattleBG_b";		break;
			case BattleDef.eBattleType.SurpriseAttack:	bgName = "BattleBG_b";		break;
			case BattleDef.eBattleType.MafiaLeague:		bgName = "BattleBG_a";		break;
			case BattleDef.eBattleType.Mission:			bgName = "BattleBG_b";		break;
			case BattleDef.eBattleType.Tutorial:		bgName = "BattleBG_b";		break;
			}																						

			string url = AssetBundleDownload.getUrl(bgName);
			int version = AssetBundleDownload.getVer(bgName);
			UnityEngine.AssetBundle BG_ab = AssetBundleManager.getAssetBundle(url, version);
			// Each pass starts a download coroutine and waits for it; the loop exits only once
			// getAssetBundle returns a bundle, so a download that keeps failing keeps this
			// coroutine waiting.
			while (BG_ab == null) {
				yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url, version));
				BG_ab = AssetBundleManager.getAssetBundle(url, version);
				if (BG_ab != null) {
					Debug.Log("AssetBundle Loaded -> " + BG_ab.name);
				}
			}

			UnityEngine.AsyncOperation async = Application.LoadLevelAdditiveAsync(bgName);
			yield return async;
			Debug.Log("Scene Loaded -> " + bgName);
			AssetBundleManager.Unload(url, version, false);
			
		}
	}

	/// <summary>
	/// Wind and HP bar UI stay hidden until ProcInterval turns them on at the start of the first
	/// turn.
	/// </summary>
	void Start () {
		uiWind.gameObject.SetActiveRecursively(false);
		uiHPbar[0].gameObject.SetActiveRecursively(false);
		uiHPbar[1].gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Initialize is advanced to InitializeWait before the coroutine starts, so the coroutine is
	/// started only once. InitializeWait does nothing until the coroutine itself sets proc to
	/// Ready.
	/// </summary>
	void Update () {
		switch(proc) {
		case eBattleProc.Initialize:
			proc++;
			StartCoroutine(Initialize());
			break;
		case eBattleProc.InitializeWait: break;
		case eBattleProc.Ready:		ProcReady();	break;
		case eBattleProc.Start:		ProcStart();	break;
		case eBattleProc.TurnInterval:	ProcInterval();	break;
		case eBattleProc.Main:	ProcMain();	break;
		case eBattleProc.Result:	ProcResult();	break;
		case eBattleProc.FadeOut:	ProcFadeOut();	break;
		}
	}
	
	/// <summary>
	/// Setup order matters: decks are read before formations are built from them, and avatars and
	/// BattlePlayer objects come after the field is initialized. Formation and avatar setup are
	/// awaited one after another because they may load asset bundles.
	/// </summary>
	IEnumerator Initialize() {
		// //ダウンロードが終わるまで待つ
		Debug.Log("BattleManager:DownloadWait Start");
		// battleDownload can be null when no BattleEntrance exists, and then this loop waits on
		// every frame.
		while(battleDownload == null || !battleDownload.isFinish) {
			yield return null;
		}
		Debug.Log("BattleManager:DownloadWait End");
		
		// 背景を読み込んで表示する
		yield return StartCoroutine(LoadBG());
		
		// BGM
		BattleDBEnemyInfo deckData = BattleDBEnemyInfo.GetInstance();
		// If several keys match bgmName, the last match wins. With no name or no match, a random
		// pick between two fixed track indices is used.
		int bgmId = -1;
		if (!string.IsNullOrEmpty(deckData.bgmName)) {
			for (int i = 0; i < AudioBGM.bgmAssetBundleKey.Length; i++) {
				if (AudioBGM.bgmAssetBundleKey[i] == deckData.bgmName) {
					bgmId = i;
				}
			}
		}
		if (bgmId < 0) {
			bgmId = Random.Range(0,2) == 0 ? 1 : 3;
		}
		audioBGM.isFadeIn = audioBGM.isFadeOut = false;
		audioBGM.Play(bgmId);
		
		Localize.LoadFile("LocalizeText_Battle");

		
		battleField.Initialize();
		
		battleCamera.SetIsMafiaFlag(battleField.isMafiaPlayer, battleField.isMafiaEnemy);
		// The opening camera is started, stopped after one frame while the decks and units are
		// built, and started again at the end, so it plays from the start once loading is done.
		battleCamera.Play(BattleCameraScript.eAnimation.Opening, BattleField.eSide.Player, 4);
		
		yield return new WaitForEndOfFrame();
		cameraMain.animation.Stop();
		
		battleDeck = new BattleDeckData[2];
		battleDeck[0] = gameObject.AddComponent<BattleDeckData>();
		battleDeck[1] = gameObject.AddComponent<BattleDeckData>();
		battleDeck[0].InitializePlayer();				// Playerの編成読み込み
		battleDeck[1].InitializeEnemy();				// Enemyの編成読み込み
		battleForm = new BattleFormation[2];
		battleForm[0] = gameObject.AddComponent<BattleFormation>();
		battleForm[1] = gameObject.AddComponent<BattleFormation>();
		battleForm[0].battleField = battleField;
		battleForm[1].battleField = battleField;
		
		// 編成はAssetBundle読み込みがあるので、コルーチンにしている
		yield return StartCoroutine(battleForm[0].Init(battleDeck[0]));		// Playerの編成を反映	
		yield return StartCoroutine(battleForm[1].Init(battleDeck[1]));		// Enemyの編成を反映	

		//アバター
		battleAvatar = new BattleAvatar[2];
		// The avatar objects are looked up by child name under each side's field, so those child
		// names must exist in the field hierarchy.
		battleAvatar[0] = battleField.playerField.FindChild("PlayerAvater").GetComponent<BattleAvatar>();
		yield return StartCoroutine(battleAvatar[0].Init(BattleField.eSide.Player));		// Playerのアバター生成
		battleAvatar[1] = battleField.enemyField.FindChild("EnemyAvater").GetComponent<BattleAvatar>();
		// In a MafiaLeague battle the enemy avatar is built as an avatar unit; in all other battle
		// types it is built as a boss. This type is later checked in GetAttackDamage for the
		// cheering bonus.
		if (BattleEntrance.battleType == BattleDef.eBattleType.MafiaLeague) {
			yield return StartCoroutine(battleAvatar[1].Init(BattleField.eSide.Enemy, BattleUnitData.eUnitType.Avater));	// Enemyのアバター生成
		} else {
			yield return StartCoroutine(battleAvatar[1].Init(BattleField.eSide.Enemy, BattleUnitData.eUnitType.Boss));	// Enemyのアバター生成
		}
		
		// BattlePlayerの生成
		battlePlayer = new BattlePlayer[2];
		// Each BattlePlayer gets its own GameObject and the HP bar and status UI of its side
		// before Initialize is called.
		GameObject[] goPlayer = new GameObject[2];
		goPlayer[0] = new GameObject("BattlePlayer(Player)");
		battlePlayer[0] = goPlayer[0].AddComponent<BattlePlayer>();
		battlePlayer[0].uiHPBar		= uiHPbar[0];
		battlePlayer[0].uiPlayer	= uiPlayer[0];
		battlePlayer[0].Initialize(BattleField.eSide.Player);
		goPlayer[1] = new GameObject("BattlePlayer(Enemy)");
		battlePlayer[1] = goPlayer[1].AddComponent<BattlePlayer>();
		battlePlayer[1].uiHPBar		= uiHPbar[1];
		battlePlayer[1].uiPlayer	= uiPlayer[1];
		battlePlayer[1].Initialize(BattleField.eSide.Enemy);
		
		battleCamera.Play(BattleCameraScript.eAnimation.Opening, BattleField.eSide.Player, 4);
		
		subProc = 0;
		proc = eBattleProc.Ready;
	}
	
	/// <summary>
	/// Step 0 waits for the opening camera to start and step 1 waits for it to end, then the battle
	/// moves to Start. Holding Fire1 skips the opening to Start with the first move camera. With
	/// the debug skip flag set, it goes straight to Result instead; that check comes first, so it
	/// wins over the normal skip.
	/// </summary>
	void ProcReady() {
		switch(subProc) {
		case 0: if(battleCamera.IsPlaying(BattleCameraScript.eAnimation.Opening)) { subProc++; }		break;
		case 1: if(!battleCamera.IsPlaying(BattleCameraScript.eAnimation.Opening)) { subProc++; }		break;
		case 2:
			subProc = 0;
			proc = eBattleProc.Start;
			break;
		}
		
		if (Define.debug_battle_skip && Input.GetButton("Fire1")) {
			cameraMain.animation.Stop();
			battleCamera.Play(BattleCameraScript.eAnimation.Main, BattleField.eSide.Player, 4);
			subProc = 0;
			proc = eBattleProc.Result;
			return;
		}
		
		if (Input.GetButton("Fire1")) {
			cameraMain.animation.Stop();
			battleCamera.Play(BattleCameraScript.eAnimation.MainMove1, BattleField.eSide.Player, 4);
			subProc = 0;
			proc = eBattleProc.Start;
			return;
		}
		

		
	}
	
	/// <summary>
	/// Starts the tutorial talk and waits until it ends before the first turn interval. This is
	/// always called, so it relies on BattleTutorial to handle a non-tutorial battle.
	/// </summary>
	void ProcStart() {
		switch(subProc) {
		case 0:
			tutorial.StartTutorial();
			subProc++;
			break;
		case 1:
			if (tutorial.isTalking == false) {
				tutorial.ClearProc(BattleTutorial.eProc.T1_TalkStart);
				subProc = 0;
				proc = eBattleProc.TurnInterval;
			}
			break;
		}
	}
	
	/// <summary>
	/// One turn's setup and input, one step per subProc value. Step 0 resets the turn state and
	/// shows the UI. Step 1 waits for the turn logo, shows the turn number and slides in the
	/// enemy's AI-chosen units. Steps 2 to 4 handle the janken choice, steps 5 to 7 the card
	/// selection and attack button, and step 8 waits for the UI before handing over to Main.
	/// </summary>
	void ProcInterval() {
		
		switch(subProc) {
		case 0:
			// ターン開始
			if (battleCamera.IsPlaying(BattleCameraScript.eAnimation.MainMove1)) {
				battleCamera.Play(BattleCameraScript.eAnimation.MainMove1, BattleField.eSide.Player, 4);
			}
			uiPlayer[0].gameObject.SetActiveRecursively(true);
			uiPlayer[1].gameObject.SetActiveRecursively(true);
			battleForm[0].TurnUpdate(unitCard);
			battleForm[1].TurnUpdate(null);
			uiHPbar[0].gameObject.SetActiveRecursively(true);
			uiHPbar[1].gameObject.SetActiveRecursively(true);
			
			// damageInTurn and isSkipEffect are cleared here as well as in each side's turn init,
			// so nothing carries over from the previous turn's last phase.
			damageInTurn = 0;
			
			uiWind.gameObject.SetActiveRecursively(true);
			uiWind.TurnUpdate();
			isClickBtn = false;
			attackSide = BattleField.eSide.Player;
			defenceSide = BattleField.eSide.Enemy;
			isSkipEffect = false;
			
			uiMgr.ChangeSeq(BattleUIManager.eSeq.StartIn);
			
			uiFlying.StartEffect(turnNum);
			
			attackPhase = eAttackPhase.Ready;
			subProc++;
			break;
		case 1:
			if (!uiFlying.isPlaying) {
				uiTurn.turnNum = turnNum;
				uiTurn.gameObject.SetActiveRecursively(true);
				
				uiJankenCtrl.StartBeforeSelectIn();
				battleForm[1].EnemyAISelectUnits(turnNum);
				battleForm[1].SlideInSelectUnits();
				
				subProc++;
			}
			break;
		case 2:
			// Units出現後、ジャンケンの出現
			if (uiJankenCtrl.isEnd) {
				uiJanken.gameObject.SetActiveRecursively(true);
				uiJanken.OnSelectable();
				// In the tutorial all three janken icons start with their colliders off, and step
				// 3 turns on only the icon the script expects for turns 0 and 1, or all three on
				// turn 2.
				if (tutorial.isEnable) {
					uiJanken.goIcons[0].collider.enabled = false;
					uiJanken.goIcons[1].collider.enabled = false;
					uiJanken.goIcons[2].collider.enabled = false;
					if (turnNum == 0) {
						tutorial.StartProc(BattleTutorial.eProc.T1_Talk1);
					}
					else if (turnNum == 1) {
						tutorial.StartProc(BattleTutorial.eProc.T2_Talk1);
					}
					else if (turnNum == 2) {
						tutorial.StartProc(BattleTutorial.eProc.T3_Talk1);
					}
				}
				subProc++;
			}
			break;
		case 3:
			if (!tutorial.isEnable) {
				subProc++;
			}
			else {
				if (!tutorial.isTalking) {
					if (turnNum == 0) {
						tutorial.StartProc(BattleTutorial.eProc.T1_SelectJanken);
						uiJanken.goIcons[0].collider.enabled = true;
					}
					else if (turnNum == 1) {
						tutorial.StartProc(BattleTutorial.eProc.T2_SelectJanken);
						uiJanken.goIcons[2].collider.enabled = true;
					}
					else if (turnNum == 2) {
						uiJanken.goIcons[0].collider.enabled = true;
						uiJanken.goIcons[1].collider.enabled = true;
						uiJanken.goIcons[2].collider.enabled = true;						
					}
					subProc++;
				}
			}
			break;
		case 4:
			// 戦うボタンを押したら
			if (isClickBtn == true) {
				if (tutorial.isEnable) {
					tutorial.ClearProc(BattleTutorial.eProc.T1_SelectJanken);
					tutorial.ClearProc(BattleTutorial.eProc.T2_SelectJanken);
				}
				subProc++;
			}
			break;
		case 5:
			// じゃんけん後、セレクト画像出現
			if (uiJankenCtrl.isEnd) {
				isClickBtn = false;				// 上の処理で使ったので、リセット
				// Cards are enabled first and then, in the tutorial, disabled again; the tutorial
				// script is then expected to enable the right cards.
				for(int i=0; i<5; i++) {
					unitCard[i].SetEnableClick(true, false);
				}
				goAttackSetMark.SetActiveRecursively(true);
				
				// カメラ動く
				battleCamera.Play(BattleCameraScript.eAnimation.MainMove2, BattleField.eSide.Player, 4);
				
				if (tutorial.isEnable) {
					for(int i=0; i<5; i++) {
						unitCard[i].SetEnableClick(false, false);
					}
					if (turnNum == 0) {
						tutorial.StartProc(BattleTutorial.eProc.T1_Talk2);
					}
					else if (turnNum == 1) {
						tutorial.StartProc(BattleTutorial.eProc.T2_Talk2);
					}
					else if (turnNum == 2) {
						
					}
					subProc++;
				}
				else {
					subProc++;
				}
			}
			break;
		case 6:
			if (tutorial.isEnable) {
				if (!tutorial.isTalking) {
					if (turnNum == 0) {
						tutorial.StartProc(BattleTutorial.eProc.T1_SelectCard);
					}
					else if (turnNum == 1) {
						tutorial.StartProc(BattleTutorial.eProc.T2_SelectCard1);
					}
					else if (turnNum == 2) {
						tutorial.StartProc(BattleTutorial.eProc.T3_SelectCard1);
					}
					subProc++;
				}
			}
			else {
				subProc++;
			}
			break;
		case 7:
			tutorial.CardSelectUpdate();
			
			// 攻撃ボタンが押される (開始のクリック受付)
			if (isClickBtn || IsNothingSelectableCards()) {
				uiJanken.gameObject.SetActiveRecursively(false);
				goAttackSetMark.SetActiveRecursively(false);
				uiMgr.ChangeSeq(BattleUIManager.eSeq.StartAttack);
				for(int i=0; i<unitCard.Length; i++) {
					unitCard[i].PlayAttackOut();
				}
				
				// All three slash-card tutorial steps are cleared whatever the turn number;
				// clearing ones that never started is left to BattleTutorial.
				tutorial.ClearProc(BattleTutorial.eProc.T1_SlashCard);
				tutorial.ClearProc(BattleTutorial.eProc.T2_SlashCard);
				tutorial.ClearProc(BattleTutorial.eProc.T3_SlashCard);
				subProc++;
			}
			
			break;
		case 8:
			// Main starts only once the UI manager's start-attack sequence has finished.
			if (!uiMgr.isEnable) {
				proc = eBattleProc.Main;
				subProc = 0;
			}
			break;
		}
	}
	
	/// <summary>
	/// subProc picks the step and, inside AttackStart, attackPhase picks what the turn does next.
	/// Specials take the 5 to 9 path and come back to 0. Normal attacks take the 1 to 3 path and
	/// come back to 0. A KO goes 4 then 10, and an unchanged side with no damage jumps to 10.
	/// </summary>
	void ProcMain() {
		switch((eBattleMainProc)subProc) {
		case eBattleMainProc.AttackStart:
			switch(attackPhase) {
			// 初期化
			case eAttackPhase.Ready:
				// Ready only exists to move into the player's turn init on the next frame.
				attackPhase = eAttackPhase.PlayerTurnInit;
				break;
			
			// 初期化（だんだんめんどくさくなるので分割）
			case eAttackPhase.PlayerTurnInit:
				// Each side's turn starts with empty hit and attack lists, so hit effects and
				// parallel indices only cover that side's attacks.
				hitEffects.Clear();
				attackUnitsInTurn.Clear();
				hitUnitsInTurn.Clear();
				damageInTurn = 0;
				
				attackPhase = eAttackPhase.PlayerSP;
				uiMgr.PlayTurnSide((int)BattleField.eSide.Player);
				battleCamera.attackTurn = BattleField.eSide.Player;
				isSkipEffect = false;
				break;
				
			// 必殺技
			case eAttackPhase.PlayerSP: {
				attackSide = BattleField.eSide.Player;
				defenceSide = BattleField.eSide.Enemy;
				attackUnits = GetSpAttackUnits(attackSide);
				
				if (attackUnits != null) {
					attackUnit = attackUnits[0];
					attackUnit.isSpAttack = true;
					
					attackUnitsInTurn.Add(attackUnit);
					Debug.Log("SpAttackStart ->" + attackUnit.name);
					attackUnit.isSpAttack = true;
					attackUnit.isEndAct = true;
					attackUnitObj = attackUnit.goModel;
					
					// The target is fixed now, before the special animation, so that AttackSpOut
					// and the later hit effect use the same unit.
					hitUnit = SearchAttackTarget();
					hitUnitsInTurn.Add(hitUnit);
										
					uiSpName[(int)attackSide].StartScrollIn(attackUnit.param.specialName);
					subProc = 5;
				}
				else {
					uiHPbar[0].gameObject.SetActiveRecursively(true);
					uiHPbar[1].gameObject.SetActiveRecursively(true);
					uiTurn.gameObject.SetActiveRecursively(true);
					attackPhase = eAttackPhase.PlayerNormal;
				}
				break;
			}
			
			// 必殺技 敵ターン開始（だんだんめんどくさくなるので分割）
			case eAttackPhase.EnemyTurnInit:
				Debug.Log("敵のターン開始！");

				hitEffects.Clear();
				attackUnitsInTurn.Clear();
				hitUnitsInTurn.Clear();
				damageInTurn = 0;
				
				attackPhase = eAttackPhase.EnemySP;
				uiMgr.PlayTurnSide((int)BattleField.eSide.Enemy);
				battleCamera.attackTurn = BattleField.eSide.Enemy;
				isSkipEffect = false;
				break;
			
			// Mirrors PlayerSP for the enemy side, ending in EnemyNormal instead of PlayerNormal.
			case eAttackPhase.EnemySP: {
				attackSide = BattleField.eSide.Enemy;
				defenceSide = BattleField.eSide.Player;
				attackUnits = GetSpAttackUnits(attackSide);
				
				if (attackUnits != null) {
					attackUnit = attackUnits[0];
					attackUnit.isSpAttack = true;
					
					attackUnitsInTurn.Add(attackUnit);
					Debug.Log("SpAttackStart ->" + attackUnit.name);
					attackUnit.isSpAttack = true;
					attackUnit.isEndAct = true;
					attackUnitObj = attackUnit.goModel;
					
					hitUnit = SearchAttackTarget();
					hitUnitsInTurn.Add(hitUnit);
										
					uiSpName[(int)attackSide].StartScrollIn(attackUnit.param.specialName);
					subProc = 5;
				}
				else {
					uiHPbar[0].gameObject.SetActiveRecursively(true);
					uiHPbar[1].gameObject.SetActiveRecursively(true);
					uiTurn.gameObject.SetActiveRecursively(true);
					attackPhase = eAttackPhase.EnemyNormal;
				}
				break;
			}
			
			// 通常攻撃
			case eAttackPhase.PlayerNormal:
				attackSide = BattleField.eSide.Player;
				defenceSide = BattleField.eSide.Enemy;
				attackUnits = GetAttackUnits(attackSide);
				
				if (attackUnits == null || attackUnits.Length == 0) {
					if (damageInTurn == 0) {
						attackPhase = eAttackPhase.EnemyTurnInit;
					}
					else {
						attackPhase = eAttackPhase.EnemyTurnInit;
						subProc = 1;
					}
				}
				else {
					Debug.Log("attackUnits.Length : " + attackUnits.Length);
					battleCamera.Play(BattleCameraScript.eAnimation.Attack, attackSide, 4);
					subProc = 1;
					attackPhase = eAttackPhase.EnemyTurnInit;
				}
				break;

			// 通常攻撃 敵ターン開始
			case eAttackPhase.EnemyNormal:
				attackSide = BattleField.eSide.Enemy;
				defenceSide = BattleField.eSide.Player;
				attackUnits = GetAttackUnits(attackSide);
				
				if (attackUnits == null || attackUnits.Length == 0) {
					if (damageInTurn == 0) {
						Debug.Log("ターン終了！");
						subProc = 10;
					}
					else {
						attackPhase = eAttackPhase.TurnEnd;
						subProc = 1;
					}
				}
				else {
					battleCamera.Play(BattleCameraScript.eAnimation.Attack, attackSide, 4);
					subProc = 1;
					attackPhase = eAttackPhase.TurnEnd;
				}
				break;
			
			// ターン終了処理
			case eAttackPhase.TurnEnd:
				Debug.Log("ターン終了！");
				uiMgr.PlayTurnSide(-1);
				subProc = 10;
				break;
			}
			break;
			
			// Waits for the attack camera, pressing Fire1 first switches to the damage camera.
			// Then, for every attacker, it picks a target, rolls damage, applies it to that unit
			// and adds it to damageInTurn. After that it sets up one hit effect per target not yet
			// marked, for specials and normals alike, and activates all effects together.
			case eBattleMainProc.AttackAll:
				SetSkipFlagWhenPlayerTouch();
				if (isSkipEffect) { battleCamera.Play(BattleCameraScript.eAnimation.DamageAll, defenceSide, 4); }
				if (!battleCamera.IsPlaying(BattleCameraScript.eAnimation.Attack)) {
					Debug.Log("AttackAllEnd");
					
					// ダメージ計算
					if (attackUnits != null) {
						for (int i = 0; i < attackUnits.Length; i++) {
							attackUnit = attackUnits[i];
							attackUnitsInTurn.Add(attackUnit);
							hitUnit = SearchAttackTarget();
							hitUnitsInTurn.Add(hitUnit);
							int damage = GetAttackDamage(attackUnits[i], hitUnit);
							hitUnit.Damage(damage);
							this.damageInTurn += damage;
						}
						Debug.Log("attackUnits.Length = " + attackUnits.Length);
					}
					Debug.Log("damageInTurn = " + this.damageInTurn);

					// エフェクトは突撃などがあるため、表示フラグリクエストを最後にまとめて行う
					if (this.attackUnitsInTurn != null) {
						for (int i = 0; i < this.attackUnitsInTurn.Count; ++i) {
							hitUnit = this.hitUnitsInTurn[i];
							// The isTarget mark stops a second effect on a target that several
							// attackers hit, so hitEffects can hold fewer entries than
							// attackUnitsInTurn.
							if (!hitUnit.isTarget) {
								hitUnit.isTarget = true;
								this.attackUnitsInTurn[i].InitHitEffect();
								hitEffect = this.attackUnitsInTurn[i].GetEffect();
								if (hitEffect == null) {
									Debug.LogError("hitEffect Error! : attackUnit = " + this.attackUnitObj.name);
								}
								this.hitEffects.Add(hitEffect);
								EffectCombine ef = hitEffect.GetComponent<EffectCombine>();
								ef.Init(this.attackUnitsInTurn[i].transform, hitUnit.goModel.transform.parent);
							}
						}
						Debug.Log("attackUnitsInTurn.Count = " + this.attackUnitsInTurn.Count);
						Debug.Log("hitEffects.Count = " + this.hitEffects.Count);
					}
					
					for (int i = 0; i < this.hitEffects.Count; ++i) {
						this.hitEffects[i].SetActiveRecursively(true);
					}
					
					battleCamera.Play(BattleCameraScript.eAnimation.DamageAll, defenceSide, 4);
					// The defending formation moves to its damage position here and moves back in
					// AttackHitDamage.
					battleForm[(int)defenceSide].SetDamagePos();
					subProc = 2;
				}
				break;
				
			case eBattleMainProc.AttackHit: {
				// 全ての AttackEffect がボールになってる事を検知したらプレイヤーにdmgを入れる
				foreach (GameObject go in hitEffects) {
					// A destroyed Unity object tests as false, so this step leaves the method
					// every frame until every hit effect has been destroyed, then applies the
					// summed damage at once.
					if (go) { return; }
				}
				
				battlePlayer[(int)defenceSide].SetDamage(damageInTurn);
				
				uiDamageNumSp.Play(damageInTurn, true);
				
				for (int i = 0; i < hitUnitsInTurn.Count; ++i) {
					hitUnit = hitUnitsInTurn[i];
					hitUnit.PlayDown();
				}
				time = 0f;
				subProc = 3;
				break;
			}
			
			// Waits for the damage number animation to finish. If the defending player is dead it
			// goes to AttackKO; otherwise the hit units return to idle and AttackStart resumes.
			// Camera and formation are reset in both cases.
			case eBattleMainProc.AttackHitDamage: {
				// ダメージアニメーションが終わったら
				if (uiDamageNumSp.IsPlaying()) { return; }
				uiDamageNumSp.gameObject.SetActiveRecursively(false);
				
				bool isDead = battlePlayer[(int)defenceSide].isDead;
				if (isDead) {
					subProc = 4;
				}
				else {
					for (int i = 0; i < hitUnitsInTurn.Count; ++i) {
						hitUnit = hitUnitsInTurn[i];
						hitUnit.PlayIdle();
					}
					subProc = 0;
				}
				battleCamera.ResetOffset();
				battleCamera.Play(BattleCameraScript.eAnimation.Main, BattleField.eSide.Player, 4);
				battleForm[(int)defenceSide].RetDamagePos();
				break;
			}
			
			// KO演出
			case eBattleMainProc.AttackKO:
				// SEが終わったら
				if (!audioSE.IsPlay()) {
					// 他にやることないはずなので、次のターンまで待つ
					uiMgr.PlayTurnSide(-1);
					// After the KO sound ends, the turn goes straight to TurnEnd, which then finds
					// the dead player and moves to Result.
					subProc = 10;
				}
				break;
			
			// 必殺技 出現まで （だんだんめんどくさくなるので分割）
			case eBattleMainProc.AttackSpIn:
				// Hides the HP bars and turn UI for the special camera, which always plays for the
				// player side. It then moves on the next frame to wait for the special name.
				SetSkipFlagWhenPlayerTouch();
				
				uiHPbar[0].gameObject.SetActiveRecursively(false);
				uiHPbar[1].gameObject.SetActiveRecursively(false);
				uiTurn.gameObject.SetActiveRecursively(false);
				battleCamera.Play(BattleCameraScript.eAnimation.SPAttack, BattleField.eSide.Player, 4);
				attackUnit.PlayAttackSpCameraFirstFrame();
				subProc = 6;
				break;
			
			// 必殺技の 出現
			case eBattleMainProc.AttackSpName:
				SetSkipFlagWhenPlayerTouch();
				
				if (isSkipEffect) { 
					uiSpName[(int)attackSide].SetAttackMotionEnd();
					subProc = 9;
				} else {
					if (uiSpName[(int)attackSide].proc == BattleUISpName.eProc.SpecialAttack) {
						attackUnit.PlayAttackSp(gameObject);
						attackAnim = attackUnitObj.animation;
						// Cleared before the motion starts, so that only an OnChangeCamera call
						// made during this special ends the AttackSp step early.
						isStartColorFadeIn = false;
						subProc = 7;
					}
				}
				break;
			
			// 必殺技 （だんだんめんどくさくなるので分割）
			case eBattleMainProc.AttackSp:
				SetSkipFlagWhenPlayerTouch();
	
				if (isSkipEffect) {
					attackUnit.CancelAttackMotion();
					uiSpName[(int)attackSide].SetAttackMotionEnd();
					if (Fade.fadeObject.isRunningFadeOut) { Fade.fadeObject.fadeSeconds = 0.1f; Fade.fadeObject.StartFadeIn(); }
					subProc = 9;
				} else {
					if (!attackAnim.IsPlaying("special00") || isStartColorFadeIn) {
						uiSpName[(int)attackSide].SetAttackMotionEnd();
						subProc = 8;
					}
				}
				break;
			
			// 必殺技 カメラがduelから戻る
			case eBattleMainProc.AttackSpClose:
				SetSkipFlagWhenPlayerTouch();

				if (isSkipEffect) {
					uiSpName[(int)attackSide].SetAttackMotionEnd();
					subProc = 9;
				}
				else {
					if (uiSpName[(int)attackSide].proc == BattleUISpName.eProc.MaskFadeOut) {
						attackUnit.StopAttackSpCamera();
						subProc = 9;
					}
				}
				break;
			
			// 必殺技 （だんだんめんどくさくなるので分割）
			case eBattleMainProc.AttackSpOut:
				SetSkipFlagWhenPlayerTouch();

				if (isSkipEffect) {
					
				}
				
				// The special's damage is only added to damageInTurn here; it reaches the
				// defending player later through AttackAll and AttackHit, which is why the
				// normal-attack phases check damageInTurn.
				int damageSp = GetAttackDamage(attackUnit, hitUnit);
				// トータルダメージを足しておく
				this.damageInTurn += damageSp;
		
				subProc = 0;
				break;
			
			// ターン終了
			case eBattleMainProc.TurnEnd:
				uiMgr.PlayTurnSide(-1);
				if (battlePlayer[0].isDead) {
					winner = BattleField.eSide.Enemy;
					battleCamera.Play(BattleCameraScript.eAnimation.Result, winner, 4);
					proc = eBattleProc.Result;
					subProc = 0;
				}
				else if (battlePlayer[1].isDead) {
					winner = BattleField.eSide.Player;
					battleCamera.Play(BattleCameraScript.eAnimation.Result, winner, 4);
					proc = eBattleProc.Result;
					subProc = 0;
				}
				else {
					turnNum++;
					if (turnNum >= 3) { // 最終ターンだったら
						// The labels pair the enemy BattlePlayer's totalDamage with P and the
						// player's with E.
						Debug.Log("attackDamage P vs E : " + battlePlayer[1].totalDamage + " vs " + battlePlayer[0].totalDamage);
						Debug.Log("nowHP P vs E : " + battlePlayer[0].hpNow + " vs " + battlePlayer[1].hpNow);
						
						if (battlePlayer[0].hpNow >= battlePlayer[1].hpNow) {
							winner = BattleField.eSide.Player;
						}
						else {
							winner = BattleField.eSide.Enemy;
						}

						
						battleCamera.Play(BattleCameraScript.eAnimation.Result, winner, 4);
						proc = eBattleProc.Result;
						subProc = 0;
					}
					else { // 2ターン目以降だったら、ユニットを次のと入れ替える
						battleForm[0].SlideOutSelectUnits();
						battleForm[1].SlideOutSelectUnits();
						subProc = 11;
					}
				}
				break;
				
			// The next turn interval starts only when neither formation still has an active unit
			// from the slide-out.
			case eBattleMainProc.UnitOut:
				if (!battleForm[0].IsUnitActive() && !battleForm[1].IsUnitActive()) {
					proc = eBattleProc.TurnInterval;
					subProc = 0;
				}
				break;
		}
	}
	
	// //プレイヤーが触れたら、スキップ用フラグを立てる
	bool isSkipEffect = false;
	/// <summary>
	/// Latches isSkipEffect for the rest of the current side's turn; only the turn init steps and
	/// ProcInterval clear it. It also returns whether Fire1 is held this frame.
	/// </summary>
	bool SetSkipFlagWhenPlayerTouch() {
		if (Input.GetButton("Fire1")) {
			isSkipEffect = true;
			return true;
		}
		return false;
	}
		
	// //ターン終了時に使う変数  ------
	GameObject[] comButtonL;				// 敵側ターン選択コンポーネントキャッシュ(プレイヤー側は、BattleFormation.csでキャッシュ)
	GameObject[] comButtonU;				
	
	// ------------------
	
	BattleUnit[] GetSpAttackUnits(BattleField.eSide attackSide) {
		// The SP attack phases treat a null result as no special left for that side.
		return battleForm[(int)attackSide].GetSpAttackUnits();
	}
	
	/// <summary>
	/// Returns true for an empty card array too, so a turn with no cards never waits for the attack
	/// button.
	/// </summary>
	bool IsNothingSelectableCards() {
		for(int i=0; i<unitCard.Length; i++) {
			if (unitCard[i].IsSelectable()) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Step 0 poses the winner, stops the BGM and starts the jingle. Step 1 reports mission
	/// results, step 2 waits for that save, and step 3 waits for the tutorial avatar upload. Step 4
	/// waits over a second before the battle upload, step 5 waits for that upload, and step 6 waits
	/// for the jingle before the result UI or the tutorial fade-out. Step 7 idles until OnClickNext
	/// or OnClickToShop.
	/// </summary>
	void ProcResult() {
		MissionClearCounter missionCounter = MissionClearCounter.GetInstance();

		switch(subProc) {
		case 0: // 勝ち負けのポーズをとる
			// The avatar gets 0 or 1 and each active unit flips it, so poses alternate; starting
			// from 1, the units get 0, 1, 0 in order.
			int isChangeSP = UnityEngine.Random.Range(0, 2);
			battleAvatar[(int)winner].battleUnit.PlayWin(isChangeSP);
			foreach (BattleUnit unit in battleDeck[(int)winner].units) {
				if (unit.gameObject.active) {
					isChangeSP ^= 1;
					unit.PlayWin(isChangeSP);
				}
			}
			audioBGM.Stop();		// SEが入らないため、BGM止めます
			audioJingle.Play(1);
			subProc++;
			break;

		case 1:
			if (missionCounter != null) {
				// The IDs of all units in the player's deck are passed to the mission checks,
				// whether or not they fought.
				int[] useCharacter = new int[this.battleDeck[0].unitNum];
				for (int i = 0; i < this.battleDeck[0].unitNum; ++i) {
					useCharacter[i] = this.battleDeck[0].units[i].param.unitId;
				}
			
				if (BattleEntrance.battleType == BattleDef.eBattleType.MafiaLeague) {
					missionCounter.ClearCheck_MatchingBattleWin(isWin, GameResData.avaterData.weaponId, useCharacter);
				}
				else {
					// ミッションIdを引数に
					int missionId = -1;
					// Only Mission and Occupation battles pass the enemy info ID as a mission ID;
					// every other non-league type passes -1.
					if (BattleEntrance.battleType == BattleDef.eBattleType.Mission
					 || BattleEntrance.battleType == BattleDef.eBattleType.Occupation) {
						BattleDBEnemyInfo deckData = BattleDBEnemyInfo.GetInstance();
						if (deckData) {
							missionId = deckData.id;
						}
						missionCounter.ClearCheck_BattleWin(isWin, GameResData.avaterData.weaponId, useCharacter, missionId);
					}
					else {
						missionCounter.ClearCheck_BattleWin(isWin, GameResData.avaterData.weaponId, useCharacter, -1);
					}
				}
			}
			
			time = 0.0f;
			subProc++;
			break;
		
		case 2:
			time += Time.deltaTime;
			// With no mission counter this step does not wait; otherwise it waits for the
			// counter's save request, then starts the avatar upload in a tutorial battle.
			if (missionCounter == null || missionCounter.saveData.checkWWW()) {
				// チュートリアル戦闘が終了したのでアバター情報をアップロードしておく
				if (BattleEntrance.battleType == BattleDef.eBattleType.Tutorial) {
					DBAccess_Avatar dbAvatar = DBAccess_Avatar.GetInstance();
					if (dbAvatar != null) {
						dbAvatar.Upload();
					}
				}
				time = 0.0f;
				subProc++;
			}
			break;
		
		case 3:
			time += Time.deltaTime;
			if (BattleEntrance.battleType == BattleDef.eBattleType.Tutorial) {
				DBAccess_Avatar dbAvatar = DBAccess_Avatar.GetInstance();
				if (dbAvatar != null) {
					if (!dbAvatar.Upload_IsFinish()) {
						return;
					}
				}
			}
			time = 0.0f;
			subProc++;
			break;
			
		case 4:
			time += Time.deltaTime;
			// Waits a little over one second of frame time before the battle upload. The upload
			// sends the win flag, battle type, mission ID or -1, the player's bpConsume and the
			// enemy side's totalDamage.
			if (time > 1f) {				// 前処理が終わったら（重すぎて飛ばないので保険で）
				DBAccess_Battle dbAccessObj = DBAccess_Battle.GetInstance();
				if (dbAccessObj != null) {
					BattleDef.eBattleType battleType = BattleEntrance.battleType;
					int missionId = -1;
					BattleDBEnemyInfo deckData = BattleDBEnemyInfo.GetInstance();
					if (deckData) {
						missionId = deckData.id;
					}
					dbAccessObj.Upload(isWin, battleType, missionId, battlePlayer[0].bpConsume, battlePlayer[1].totalDamage);
				}
				subProc++;
			}
			break;
		
		case 5:
			DBAccess_Battle dbAccessObjU = DBAccess_Battle.GetInstance();
			// Without a battle DB object the step moves on at once; in a league battle the league
			// points from the finished upload are handed to the result UI.
			if (dbAccessObjU != null) {
				// 終了してたら？
				if (dbAccessObjU.Upload_IsFinish()) {
					if (BattleEntrance.battleType == BattleDef.eBattleType.MafiaLeague) {
						uiResult.mafiaPoint = dbAccessObjU.dbMafiaLeague.m_LastBtlMafiaPoint;
					}
					subProc++;
				}
			}
			else {
				subProc++;
			}
			break;
			
		case 6:
			// ジングルが終了したら（単純終了待ち処理）
			if (!audioJingle.IsPlayJingle()) { 
				uiRoot.gameObject.SetActiveRecursively(false);
				// A tutorial battle skips the result UI: it hides all battle UI, starts a
				// one-second white fade-out and lets ProcFadeOut change scenes when the fade ends.
				if (tutorial.isEnable) {
					Debug.Log("チュートリアルバトル終了");
					Fade.fadeObject.fadeSeconds = 1f;
					Fade.fadeObject.color = Color.white;
					Fade.fadeObject.StartFadeOut();
					subProc = 0;
					proc = eBattleProc.FadeOut;
					break;
				}
				uiResult.SetActive(isWin, BattleEntrance.battleType == BattleDef.eBattleType.MafiaLeague);
				subProc++;
			}
			break;
			
		case 7:
			break;
		}
	}
	
	/// <summary>
	/// Only the tutorial path acts here: once the white fade-out ends, the map loads without a
	/// second fade. After OnClickNext or OnClickToShop this proc just idles while their loading
	/// runs.
	/// </summary>
	void ProcFadeOut() {
		switch(subProc) {
		case 0:
			if (tutorial.isEnable) {
				if (Fade.fadeObject.isEndFadeOut) {
					SeqList.Map.EntryLoadingNoFade();
					subProc++;
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Picks a random unit from the other side's targets, preferring units not yet marked isTarget.
	/// The mark is only set when AttackAll builds hit effects, so several attackers in one
	/// AttackAll pass can pick the same unit.
	/// </summary>
	BattleUnit SearchAttackTarget() {
		
		BattleUnit[] targetUnits = attackSide == BattleField.eSide.Player ? battleForm[1].GetTargetUnits() : battleForm[0].GetTargetUnits();
		List<BattleUnit> unitList = new List<BattleUnit>();
		foreach (BattleUnit unit in targetUnits) {
			if (!unit.isTarget) {
				unitList.Add(unit);
			}
		}
		if (unitList.Count > 0) {
			int targetIndex = Random.Range(0, unitList.Count);
			return unitList[targetIndex];
		}
		
		int targetNum = Random.Range(0, targetUnits.Length);
		return targetUnits[targetNum];
	}

	/// <summary>
	/// Returns the formation's normal attackers for the side; PlayerNormal and EnemyNormal treat
	/// null and an empty array alike.
	/// </summary>
	BattleUnit[] GetAttackUnits(BattleField.eSide attackSide) {
		// その陣営の攻撃ユニットを返す
		return battleForm[(int)attackSide].GetAttackUnits();
	}
	
	BattleUnit SearchNextUnit(BattleField.eSide attackSide) {
		BattleUnit attackUnit = battleForm[(int)attackSide].GetAttackUnit();
		return attackUnit;
	}

	/// <summary> 攻撃開始ボタンを押したら </summary>
	public void OnClick_Fight() {
		// Locks the first five cards once the attack button is pressed, so the selection cannot
		// change while the attack starts.
		Debug.Log("Push Fight");
		isClickBtn = true;
		for(int i=0; i<5; i++) {
			unitCard[i].SetEnableClick(false, false);
		}
		audioSE.Play(27);
	}

	/// <summary> 攻撃ユニットを押したら </summary>
	public void OnClick_UnitCard(int buttonIdx, bool isToSelect) {
		// Forwards card taps to the player formation, which keeps the selection for the turn.
		Debug.Log("Push UnitCard To " + (isToSelect ? "Select" : "NotSelect") + "->" + buttonIdx);
		battleForm[(int)BattleField.eSide.Player].OnClickTurnCommand(buttonIdx, isToSelect);
	}
	
	/// <summary> じゃんけんが選択されたら </summary>
	public void SetPlayerJanken(BattleDef.eWeaponType weaponType) {
		isClickBtn = true;		// 選択したフラグを立てる
		
		uiWind.playerJanken = weaponType;
		// In the tutorial the enemy's hand is fixed for turns 0 and 1 and the result is computed
		// with JankenResultConst; on turn 2 enemyJanken is left as it is. Outside the tutorial
		// JankenResult decides the outcome.
		if (tutorial.isEnable) {
			if (turnNum == 0) {
				uiWind.enemyJanken = BattleDef.eWeaponType.Baku;
			}
			else if (turnNum == 1) {
				uiWind.enemyJanken = BattleDef.eWeaponType.Ran;
			}
			uiWind.JankenResultConst();
		}
		else {
			uiWind.JankenResult();
		}
		uiJankenCtrl.StartEffect(uiWind.playerJanken, uiWind.enemyJanken);
	}
	
	/// <summary>
	/// ダメージを計算
	/// </summary>
	/// <param name="attacker">攻撃する側のユニット</param>
	/// <param name="defender">防御する側のユニット</param>
	/// <returns></returns>
	int GetAttackDamage(BattleUnit attacker, BattleUnit defender){
		
		// Damage is ((atk/2 − def/4) × type bonus), floored at 0, plus a random spread of about
		// ±1/16. Example: atk 100 and def 40 give 50 − 10 = 40. With the 1.1 type bonus this gives
		// 44. The spread is Random.Range(0, 5) + 1 − 2, that is −1 to 3, so the damage lies
		// between 43 and 47.
		int generalAtk 		= 0;      							// 汎用Work
		int finalDamage		= 0;								// 最終ダメージ補正
		
		float atkTypeBonus	= 1f;								// タイプ補正倍率 1.0 or 1.1
		int compatibility	= 0;								// 武器相性
		
		int randomR1		= 0;								// 乱数補正分
		
		bool isLogCalc		= true;								// Atk計算結果をログとして書き出すかどうか
		
		string debugLog		= string.Empty;
		
		bool isSpAtk 		= attacker.isSpAttack;				// SPかどうか攻撃
		
		
		int baseAtk = 0;
		int baseDef = 0;
		int finalAtk = 0;
		int finalDef = 0;
		
		if (isLogCalc) {
			if (attacker.param.unitType != BattleUnitData.eUnitType.Avater) {
				debugLog += DB_UnitData.tbl[attacker.param.unitId].displayName + " の こうげき！\n";
			} else {
				debugLog += battlePlayer[(int)attacker.side].dispName + " の こうげき！\n";
			}
		}
		
		//1 アバター装備とスキル装備の合算攻防値
		finalAtk = baseAtk = attacker.param.atk;
		finalDef = baseDef = defender.param.def;
		
		if (isLogCalc) {
			debugLog += "baseAtk = " + baseAtk + ", baseDef = " + baseDef + "\n";				
		}
		
		// //チェインボーナス発動中（プレイヤーのみ）
		if (BattleEntrance.battleType == BattleDef.eBattleType.MafiaLeague && attacker.side == BattleField.eSide.Player) {
			float chainRate = BattleEntrance.chainRate;
			baseAtk += (int)(baseAtk * chainRate / 100);
			if (isLogCalc) {
				debugLog += "バトルチェーン発生中！ atk +" + chainRate + "%%, baseAtk = " + baseAtk + "\n";
			}
		}
				
		// 風補正はここで処理しています。
		// もともとのATKにあたると50%ボーナス
		// じゃんけんがあいこだったら、100%ボーナス(普通の約2倍)

		// 判定：攻撃側の武器種と風の武器種が有利なのか（GetPlayerWindJanken()）
		float windBonus = 0f;
		// A wind matching the attacker's weapon adds 50% of baseAtk, or 100% when isDouble; for
		// example baseAtk 100 adds 50 or 100. A wind matching the defender's weapon does the same
		// for defence.
		if (attacker.param.weaponType == uiWind.wind) {
			windBonus = uiWind.isDouble ? 100 : 50;
		}
		finalAtk += (int)(baseAtk * windBonus / 100);

		// 判定：こっち側の武器種が風の武器種が不利なのか（GetPlayerWindJanken()）
		windBonus = 0f;
		if (defender.param.weaponType == uiWind.wind) {
			windBonus = uiWind.isDouble ? 100 : 50;
		}
		finalDef += (int)(baseDef * windBonus / 100);

		
		if (isLogCalc) {
			debugLog += "かぜ の こうか！ atk = " + finalAtk + ", def = " + finalDef + "\n";
		}

		// あいこかどうかをチェック
		if (!uiJankenCtrl.isAiko) {						// あいこだったら、上の処理もあったので、通常処理だけやる（補正もあるので）

			// じゃんけんで勝ったか
			float addRate = 0.5f;
			// This local isWin hides the property; it is the janken win from the attacker's side.
			// The winner adds half its baseAtk to attack; otherwise the defender adds half its
			// baseDef. On aiko neither changes.
			bool isWin = attacker.side == BattleField.eSide.Player ? uiJankenCtrl.isPlayerWin : !uiJankenCtrl.isPlayerWin;
			if (isWin) {
				finalAtk += (int)(baseAtk * addRate);
			} else {
				finalDef += (int)(baseDef * addRate);
			}
			
			if (isLogCalc) {
				debugLog += "じゃんけん効果 はつどう！ atk = " + finalAtk + ", def = " + finalDef + "\n";
			}
		}
		
		// //スペシャル攻撃してる場合、攻撃力に割増さる
		if (isSpAtk) {
			// specialAtk is a percentage of baseAtk; for example 40 on a baseAtk of 100 adds 40.
			finalAtk += (int)(baseAtk * attacker.param.specialAtk / 100f);
			if (isLogCalc) {
				debugLog += "スペシャルアタック の かまえ！ atk = " + finalAtk + "\n";
			}
		}
		
		// //アバター応援中の陣営
		if (battleAvatar[(int)attacker.side].battleUnit.param.unitType == BattleUnitData.eUnitType.Avater && battleForm[(int)attacker.side].isAvatarSelect) {
			// SP中も発動させてみる
				finalAtk += (int)(baseAtk * battleAvatar[(int)attacker.side].battleUnit.param.specialAtk / 100f);
				if (isLogCalc) {
					debugLog += "アバター の おうえん！ atk = " + finalAtk + "\n";
				}
		}
		
		compatibility = BattleDef.GetWeaponCompatibility(attacker.param.weaponType, defender.param.weaponType);

		// もし、有利属性だったら、1.1倍にする。
		if (compatibility == (int)BattleDef.eWeaponCompatibility.DOUBLE) {
			atkTypeBonus = 1.1f;
		}
		
		// UnitCardベースのダメージ計算
		finalDamage 	= (int)((float)finalAtk/2.0f - (float)finalDef/4.0f);					// 通常計算
		finalDamage		= (int)(finalDamage * atkTypeBonus);												// 相性補正
		if (finalDamage < 0) { finalDamage = 0; }
		
		// Random.Range with ints excludes the upper bound. For finalDamage 10, the bound 10*2/16
		// is 1 and 10/16 is 0, so the roll is 0 and the damage is 11.
		randomR1		= UnityEngine.Random.Range(0, finalDamage*2/16) + 1 - finalDamage/16;
		
		generalAtk =  finalDamage + randomR1;


		if (isLogCalc) {
			debugLog += "atk = " + finalAtk + ", def = " + finalDef + "\n";
		}
		if (isLogCalc) {
			debugLog += DB_UnitData.tbl[defender.param.unitId].displayName+ " に " + generalAtk + " のダメージ！\n";
		}
		Debug.Log(debugLog);
		return generalAtk;
	}

	// 次に進むボタンが押されたら
	public void OnClickNext() {
		// Starts loading the next sequence: the league screen after a MafiaLeague battle, the map
		// otherwise. It then fades out the BGM and parks the state machine in FadeOut.
		Debug.Log("BattleManager.OnClickNext()");
		switch (BattleEntrance.battleType) {
		case BattleDef.eBattleType.AreaExpand:		SeqList.Map.EntryLoading(true);				break;
		case BattleDef.eBattleType.Occupation:		SeqList.Map.EntryLoading(true);				break;
		case BattleDef.eBattleType.SurpriseAttack:	SeqList.Map.EntryLoading(true);				break;
		case BattleDef.eBattleType.MafiaLeague:		SeqList.MafiaLeague.EntryLoading(true);		break;
		case BattleDef.eBattleType.Mission:			SeqList.Map.EntryLoading(true);				break;
		case BattleDef.eBattleType.Tutorial:		SeqList.Map.EntryLoading(true);				break;
		}
		audioBGM.isFadeOut = true;
		proc = eBattleProc.FadeOut;
	}
	
	/// <summary>
	/// Like OnClickNext, but loads avatar editing, except after a tutorial battle, which goes back
	/// to the map.
	/// </summary>
	public void OnClickToShop() {
		Debug.Log("BattleManager.OnClickNext()");
		switch (BattleEntrance.battleType) {
		case BattleDef.eBattleType.AreaExpand:		SeqList.AvatarEdit.EntryLoading(true);		break;
		case BattleDef.eBattleType.Occupation:		SeqList.AvatarEdit.EntryLoading(true);		break;
		case BattleDef.eBattleType.SurpriseAttack:	SeqList.AvatarEdit.EntryLoading(true);		break;
		case BattleDef.eBattleType.MafiaLeague:		SeqList.AvatarEdit.EntryLoading(true);		break;
		case BattleDef.eBattleType.Mission:			SeqList.AvatarEdit.EntryLoading(true);		break;
		case BattleDef.eBattleType.Tutorial:		SeqList.Map.EntryLoading(true);				break;
		}
		audioBGM.isFadeOut = true;
		proc = eBattleProc.FadeOut;
	}

	/// <summary>
	/// Plays the normal attack of the unit in attackUnits at the given place and reports whether
	/// one was found. attackUnits is set only during the attack phases.
	/// </summary>
	public bool StartAttack(int placeId) {
		foreach (BattleUnit unit in attackUnits) {
			if (unit.placeId == placeId) {
				unit.PlayAttack();
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Set by OnChangeCamera during a special. AttackSp treats it like the end of the special00
	/// clip and moves on to closing the special.
	/// </summary>
	bool isStartColorFadeIn = false;
	public void OnChangeCamera() {
		isStartColorFadeIn = true;
	}
	
	/// <summary>
	/// Looks up BattleManager on the BattleScripts object on first use and caches it; Awake clears
	/// the cache, so each battle scene searches again.
	/// </summary>
	public static BattleManager GetInstance() {
		if (_instance == null) {
			GameObject go = GameObject.Find("BattleScripts");
			if (go) {
			    _instance = go.GetComponent<BattleManager>();	
			}
		}
	    	
		return _instance;
	}

	private GameObject battleUIEff_Target = null;
	private Vector3 targetScreenPos;
	
	/// <summary>
	/// Resumes the BGM audio source directly, without going through AudioBGM.Play, so the current
	/// track carries on.
	/// </summary>
	private void PlayBGMAfterJingle() {
		this.audioBGM.audioSourceBGM.Play();
	}
}
