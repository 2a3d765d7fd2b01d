/*
 * Sends the result of one battle to the server as a chain of dependent requests. Upload stores the
 * outcome in private fields and starts UploadAll. UploadAll charges BP, then sends reward, area,
 * placement, timer or map-info updates, chosen by battle type and by win or loss, and waits for
 * each component before starting the next. Upload_IsFinish re-reads the same fields and polls the
 * same components, so it only means something after Upload has been called. A second Upload before
 * the chain completes overwrites fields that the running chain still reads, such as enemyId.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DBAccess_Battle : MonoBehaviour {

  /// <summary>
  /// Assigned in the inspector. UploadAll touches only the components that the current battle type
  /// and outcome need.
  /// </summary>
  public DB_TimerStockPlant	dbTimerStockPlant;
  public DB_AreaDataBtlEnd	dbAreaDataBtlEnd;
  public DB_PlantListBtlEnd	dbPlantListBtlEnd;
  public DB_MapBattleInfoBtlEnd	dbMapBattleInfoBtlEnd;
  public DB_BattleReward	dbBattleReward;
  public DB_TimerBPBtlEnd	dbTimerBPBtlEnd;
  public DB_MafiaLeague       dbMafiaLeague;
  //=================================================
  // ・変数宣言
  //-------------------------------------------------
  // ・プライベート変数宣言
  //-------------------------------------------------  
  private bool isBattleWin;
  /// <summary>
  /// Set by Upload and read by both UploadAll and Upload_IsFinish. They keep the last battle's
  /// values until the next Upload.
  /// </summary>
  private BattleDef.eBattleType   battleType;
  private int   enemyId;
  private int   useBpNum;
  private int   totalAttack;
  
  //=================================================
  // ・処理関数
  //-------------------------------------------------

  public void Upload(bool is_Win, BattleDef.eBattleType btl_Type, int enemy_ID, int use_BpNum, int total_Attack){
    // The arguments are stored first because UploadAll takes no parameters and reads these fields
    // across frames. The coroutine runs on this component, so deactivating or destroying its
    // GameObject stops the chain partway.
    isBattleWin  = is_Win;
    battleType   = btl_Type;
    enemyId      = enemy_ID;
    useBpNum     = use_BpNum;
    totalAttack  = total_Attack;
    	    
    StartCoroutine(UploadAll());
  }

  public IEnumerator UploadAll(){
    
    Debug.Log("DBAccess_Battle Upload : isBattleWin = "+isBattleWin+" battleType = "+battleType);
    //==================================================================
    // ・リザルトを送信する場合、BPは消費
    //==================================================================
    if(battleType != BattleDef.eBattleType.MafiaLeague && battleType != BattleDef.eBattleType.Tutorial){
    // yield return waits only for the first transfer's coroutine. A retry chosen from an error
    // dialog runs in new coroutines that this method does not await, so the poll on the finish
    // flag is what holds the chain until the BP charge is done. Every later step uses the same
    // pair.
    yield return StartCoroutine(dbTimerBPBtlEnd.UseBP(useBpNum));
    while(!dbTimerBPBtlEnd.IsUseBPFinish()){ yield return 0; }
    Debug.Log("DBAccessBattle : Finish DB_TimerBPBtlEnd!!");
    }
    
    //==================================================================
    // ・戦闘に「勝った」場合
    //==================================================================
    if(isBattleWin){
      //==================================================================
      // ・「勝った」戦闘回数自体はすべての場合にカウントして良い
      //==================================================================
      GameResData.battleWinNum++;
      
      // AreaExpand and Occupation send their reward inside their own case, after the area and
      // placement writes, so they are skipped here and the reward goes out once. For example, a
      // won SurpriseAttack sends BP, then the reward, then its map-info steps.
      if(battleType != BattleDef.eBattleType.AreaExpand && battleType != BattleDef.eBattleType.Occupation){
	yield return StartCoroutine(dbBattleReward.Upload(battleType, enemyId));
	while(!dbBattleReward.IsUploadFinish()){ yield return 0; }
	Debug.Log("DBAccessBattle : Finish BattleReward!!");
      }
      
      // The (int) cast drops any fractional part of the stored coordinate, e.g. 3.7 becomes cell
      // 3.
      int areaX = (int)MapDef.attackAreaPos.x;
      int areaY = (int)MapDef.attackAreaPos.y;

      //==================================================================
      // ・判定は戦闘種類ごと
      //==================================================================
      switch (battleType){
      //==================================================================
      // ・敵棟戦の場合
      //==================================================================
      case	BattleDef.eBattleType.AreaExpand:
	//==================================================================
	// ・エリアの状態をDONEにする
	//==================================================================
	GameResData.areaData[areaX,areaY] = 5;
	
	//==================================================================
	// ・エリア戦闘completeカウント更新
	//==================================================================
	GameResData.expandID += 1;
	
	//==================================================================
	// ・データベースのエリア情報を更新
	//==================================================================
        yield return StartCoroutine(dbAreaDataBtlEnd.Upload());
	// The grid cell and expandID are changed above, before this upload starts.
	// DB_AreaDataBtlEnd.Upload serializes the whole areaData grid and posts expandID at the moment
	// it begins.
	while(!dbAreaDataBtlEnd.IsUploadFinish()){ yield return 0; }
	Debug.Log("DBAccessBattle : Finish AreaDataBtlEnd!!");

	//==================================================================
	// ・データベースのエリア上で砦再配置を更新
	//==================================================================
	string areaDataStr = GameResData.areaData2saveStr(areaX, areaY);
        // Sent only after the area upload has finished, with a string built from the same updated
        // cell.
        yield return StartCoroutine(dbPlantListBtlEnd.UploadArea(areaX, areaY, areaDataStr));
        while(!dbPlantListBtlEnd.IsUploadAreaFinish()){ yield return 0; }
	Debug.Log("DBAccessBattle : Finish PlantListBtlEnd!!");
	
	yield return StartCoroutine(dbBattleReward.Upload(battleType, enemyId));
	while(!dbBattleReward.IsUploadFinish()){ yield return 0; }
	Debug.Log("DBAccessBattle : Finish BattleReward!!");
	
	{
	// The braces give mcc its own block. All switch sections share one declaration scope, so
	// without them the Occupation case could not declare mcc again. The loop waits on the mission
	// counter's save request, not on a DB component.
	MissionClearCounter mcc = MissionClearCounter.GetInstance();
	mcc.ClearCheck_LandExtension();
	while( !mcc.saveData.checkWWW() ) { yield return 0; }
	}
	break;

      //==================================================================
      // ・資源施設占領成功
      //==================================================================
      case	BattleDef.eBattleType.Occupation:	
	//==================================================================
	// ・エリアの状態をDONEにする
	//==================================================================
	GameResData.areaData[areaX,areaY] = 5;
	
	//==================================================================
	// ・エリア戦闘completeカウント更新
	//==================================================================
	GameResData.expandID += 1;
	
	//==================================================================
	// ・データベースのエリア情報を更新
	//==================================================================
        yield return StartCoroutine(dbAreaDataBtlEnd.Upload());
	while(!dbAreaDataBtlEnd.IsUploadFinish()){ yield return 0; }
	Debug.Log("DBAccessBattle : Finish AreaDataBtlEnd.Upload!!");

	//==================================================================
	// ・データベースのエリア上で砦再配置を更新
	//==================================================================
	areaDataStr = GameResData.areaData2saveStr(areaX, areaY);
        // areaDataStr is the variable declared in the AreaExpand section. It is in scope here
        // because switch sections share a declaration space, and it is assigned just above before
        // use.
        yield return StartCoroutine(dbPlantListBtlEnd.UploadArea(areaX, areaY, areaDataStr));
        while(!dbPlantListBtlEnd.IsUploadAreaFinish()){ yield return 0; }
	Debug.Log("DBAccessBattle : Finish dbPlantListBtlEnd.UploadArea!!");
	
	//==================================================================
	// ・報酬データを送信
	//==================================================================
	yield return StartCoroutine(dbBattleReward.Upload(battleType, enemyId));
	while(!dbBattleReward.IsUploadFinish()){ yield return 0; }
	Debug.Log("DBAccessBattle : Finish BattleReward!!");

	//==================================================================
	// ・侵攻開始用設置時間情報を初期化
	//==================================================================
	Debug.Log("-*-*- battleType = "+battleType+" attackStockPlantType = "+MapDef.attackStockPlantType);
	// The timer uses the map position (attackMapPos), not the area cell used above, together with
	// the stock plant type that was recorded before the battle.
	int posX = (int)MapDef.attackMapPos.x;
	int posY = (int)MapDef.attackMapPos.y;
        yield return StartCoroutine(dbTimerStockPlant.SetTimer(enemyId, MapDef.attackStockPlantType, posX, posY));
        while(!dbTimerStockPlant.IsSetTimerFinish()){ yield return 0; }
	Debug.Log("DBAccessBattle : Finish dbTimerStockPlant.SetTimer!!");
	
	{
	MissionClearCounter mcc = MissionClearCounter.GetInstance();
	mcc.ClearCheck_LandExtension();
	while( !mcc.saveData.checkWWW() ) { yield return 0; }
	}
	break;

      //==================================================================
      // ・奇襲攻撃成功
      //==================================================================
      case	BattleDef.eBattleType.SurpriseAttack:
	//==================================================================
	// ・行動システムで必要なデータの変更
	// (1)個別のアクションデータを破棄
	// (2)全体のアクション情報を更新
	// ・ローカルのバルーン情報を削除する場合はこのタイミング
	//==================================================================
	int postX = (int)MapDef.attackMapPos.x;
	int postY = (int)MapDef.attackMapPos.y;
        // Destroy must finish before EndSurpriseAttack starts. Both run on the one downloader
        // inside dbMapBattleInfoBtlEnd, so their two finish checks read a single shared flag.
        yield return StartCoroutine(dbMapBattleInfoBtlEnd.Destroy(battleType, postX, postY));
        while(!dbMapBattleInfoBtlEnd.IsDestroyFinish()){ yield return 0; }
	Debug.Log("DBAccessBattle : Finish dbMapBattleInfoBtlEnd.Destroy!!");
	
	//==================================================================
	// ・余裕分の変更
	// (1)残量を元に戻す
	//==================================================================
        yield return StartCoroutine(dbMapBattleInfoBtlEnd.EndSurpriseAttack(postX, postY));
        while(!dbMapBattleInfoBtlEnd.IsEndSurpriseAttackFinish()){ yield return 0; }
	Debug.Log("DBAccessBattle : Finish dbMapBattleInfoBtlEnd.EndSurpriseAttack!!");
	break;

      //==================================================================
      // ・戦闘ミッション
      //==================================================================
      case	BattleDef.eBattleType.Mission:
	//==================================================================
	// ・行動システムで必要なデータの変更
	// (1)個別のアクションデータを破棄
	//==================================================================
	int ppX = (int)MapDef.attackMapPos.x;
	int ppY = (int)MapDef.attackMapPos.y;
        // A Mission battle only removes the map entry. Destroy's success handler also drops the
        // local attack balloon held for this position.
        yield return StartCoroutine(dbMapBattleInfoBtlEnd.Destroy(battleType, ppX, ppY));
        while(!dbMapBattleInfoBtlEnd.IsDestroyFinish()){ yield return 0; }
	Debug.Log("DBAccessBattle : Finish dbMapBattleInfoBtlEnd.Destroy!!");
	break;

      //==================================================================
      // ・マフィアリーグ・勝ったら何もしない、ダメージを記録するだけ
      //==================================================================
      case	BattleDef.eBattleType.MafiaLeague:
      // BattleMerge is called directly, not through StartCoroutine, so completion is known only
      // through IsDownloadFinish. The same merge runs on a loss, and a MafiaLeague battle is never
      // charged BP above.
      Debug.Log("DBAccessBattle : Start dbMafiaLeague.BattleMerge!!");
      dbMafiaLeague.BattleMerge(totalAttack, useBpNum);
      while(!dbMafiaLeague.IsDownloadFinish()){ yield return 0; }
      Debug.Log("DBAccessBattle : Finish dbMafiaLeague.BattleMerge!!");
	break;
      }
    }
    //==================================================================
    // ・戦闘に「負けた」場合（）
    //==================================================================
    else{
    // Only MafiaLeague does anything on a loss. Any other lost battle ends after the BP charge,
    // e.g. a lost AreaExpand leaves areaData and expandID unchanged.
    switch (battleType){
    //==================================================================
    // ・マフィアリーグ・敗北したら何もしない、ダメージを記録するだけ
    //==================================================================
    case	BattleDef.eBattleType.MafiaLeague:
	Debug.Log("DBAccessBattle : Start dbMafiaLeague.BattleMerge!!");
	dbMafiaLeague.BattleMerge(totalAttack, useBpNum);
	while(!dbMafiaLeague.IsDownloadFinish()){ yield return 0; }
	Debug.Log("DBAccessBattle : Finish dbMafiaLeague.BattleMerge!!");
	break;
      }
    }
  }

  /*********************************************************
   *	データが揃ったかをチェック
   *********************************************************/
  public bool Upload_IsFinish(){

    //==================================================================
    // ・リザルトを送信する場合、BPは消費
    //==================================================================
    if(battleType != BattleDef.eBattleType.MafiaLeague && battleType != BattleDef.eBattleType.Tutorial){
    // Mirrors UploadAll's branches so that each component the chain would have used is checked. It
    // starts nothing itself and returns false while any of those components still reports
    // unfinished.
    if(!dbTimerBPBtlEnd.IsUseBPFinish()) { return false; }
    }

    //==================================================================
    // ・戦闘に「勝った」場合
    //==================================================================
    if(isBattleWin){
      
      // Checked for every winning type, matching UploadAll, where each won battle sends its reward
      // either before the switch or inside its case.
      if(!dbBattleReward.IsUploadFinish()) { return false; }

      //==================================================================
      // ・判定は戦闘種類ごと
      //==================================================================
      switch (battleType){
      //==================================================================
      // ・敵棟戦の場合
      //==================================================================
      case	BattleDef.eBattleType.AreaExpand:
	if(!dbAreaDataBtlEnd.IsUploadFinish()) { return false; }
        if(!dbPlantListBtlEnd.IsUploadAreaFinish()) { return false; }
	break;
      //==================================================================
      // ・資源施設占領成功
      //==================================================================
      case	BattleDef.eBattleType.Occupation:
	if(!dbAreaDataBtlEnd.IsUploadFinish()) { return false; }
        if(!dbPlantListBtlEnd.IsUploadAreaFinish()) { return false; }
	if(!dbTimerStockPlant.IsSetTimerFinish()) { return false; }
	// Side effect of polling: once the Occupation checks pass, the attacked plant type becomes the
	// occupied one. The same assignment repeats, with the same value, on every later successful
	// poll.
	MapDef.occupiedStockPlantType = MapDef.attackStockPlantType;
	Debug.Log("Upload_IsFinish : shigennshisetubattle end occupiedStockPlantType = " +MapDef.occupiedStockPlantType);
	break;
      //==================================================================
      // ・奇襲攻撃成功
      //==================================================================
      case	BattleDef.eBattleType.SurpriseAttack:
	if(!dbMapBattleInfoBtlEnd.IsDestroyFinish()) { return false; }
	if(!dbMapBattleInfoBtlEnd.IsEndSurpriseAttackFinish()) { return false; }
	break;
      //==================================================================
      // ・戦闘ミッション
      //==================================================================
      case	BattleDef.eBattleType.Mission:
	if(!dbMapBattleInfoBtlEnd.IsDestroyFinish()) { return false; }
	break;

      //==================================================================
      // ・マフィアリーグ・勝ったら何もしない、ダメージを記録するだけ
      //==================================================================
      case	BattleDef.eBattleType.MafiaLeague:
      if(!dbMafiaLeague.IsDownloadFinish()) { return false; }
	break;
      }
    }
    //==================================================================
    // ・戦闘に「負けた」場合（）
    //==================================================================
    else{
    switch (battleType){
    //==================================================================
    // ・マフィアリーグ・敗北したら何もしない、ダメージを記録するだけ
    //==================================================================
    case	BattleDef.eBattleType.MafiaLeague:
	if(!dbMafiaLeague.IsDownloadFinish()) { return false; }
	break;
      }
    }
      

    // Reached after only the BP check for a lost non-MafiaLeague battle. A lost Tutorial battle
    // reaches it with no check at all.
    Debug.Log("**** DBAccess_Battle : Upload_IsFinish isBattleWin = "+isBattleWin);
    return true;
  }

  /// <summary>
  /// Same lookup by object name as DBAccess_Avatar. Returns null when no active object has that
  /// name.
  /// </summary>
  public static DBAccess_Battle GetInstance() {
    GameObject go = GameObject.Find("DBAccess_Battle");
    if (go != null) {
      return go.GetComponent<DBAccess_Battle>();
    }
    return null;
  }
}
