/*
 * Runs first-time setup. FirstInit creates a persistent GameObject holding a DB_DownloadAll,
 * starts its download and waits for it to report done. It then posts the user status and marks
 * itself done, and Update calls NextSeq, which enters the title sequence once. The other
 * coroutines build initial area, asset placement, collect timer, resource and avatar data, and
 * send each upload through UploadMain. UploadMain posts a form, decrypts and decodes the reply and
 * logs its returnCode, without retrying. InitAssetDataStr fills the areaDataStr array that
 * UploadAssetList reads, so it must run first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DB_FirstInit : MonoBehaviour {

	private DB_BattleUnitData dbBattleUnitdata;
	private DB_DeckData dbDeckData;
	private DB_ResourceData dbResouceData;
	private DBAccess_UniversalData dbUniversalData;
	private DB_PlantList dbPlantList;
	private DB_TimerAssetBuild dbTimerAssetBuild;
	private DB_TimerAssetCollect dbTimerAssetCollect;
	private DB_AvatarData dbAvatarData;
	private DB_MafiaPost dbMafiaPost;
	private MissionDownload missionDL;

	private bool isEnd = false;
	private bool isNext = false;

	/// <summary>
	/// Number of areas uploaded together: the 2x2 block of areas (5,5), (6,5), (5,6) and (6,6).
	/// </summary>
	private int uploadNum = 4;
	/// <summary>
	/// One encoded string per area. InitAssetDataStr stores them at index yy*2+xx, in the order
	/// UploadAssetList pairs with areaXnum and areaYnum.
	/// </summary>
	private string[] areaDataStr = new string[4];

	// Use this for initialization
	void Start ()
	{
		Debug.Log("DB_FirstUpload start");
		isEnd = false;
		isNext = false;
		StartCoroutine ( FirstInit () );
	}

	private IEnumerator FirstInit ()
	{
		GameObject go = new GameObject ("DB_FirstInit");
		// Marked to survive scene loads, so this object and its DB_DownloadAll persist when
		// another scene is loaded.
		DontDestroyOnLoad (go);

		DB_DownloadAll dbDownloadAll = go.AddComponent<DB_DownloadAll> ();

		dbDownloadAll.StartDownload ();

		// Polls the static flag that DB_DownloadAll sets when its last stage ends.
		while (!dbDownloadAll.IsEnd ()) {
			yield return null;
		}

		// ゲーム開始フラグをたてる
		yield return StartCoroutine ( ChangeStatus ( 1 ) );

		isEnd = true;
	}

	public bool IsEnd ()
	{
		if (!isEnd) {
			return false;
		}
		return true;
	}

	// Update is called once per frame
	void Update ()
	{
		if ( IsEnd () ) {
			NextSeq();
		}
	}

	void NextSeq()
	{
		if (!isNext)
		{
			Debug.Log("Seq_FirstInit end");
			SeqList.Title.EntryLoading(true);
			isNext = true;
		}
	}

	// ユーザー資源データの初期化
	private IEnumerator SetResourceData()
	{
		Hashtable hashTable = new Hashtable ();
		hashTable.Clear();

		// Sent with no parameters; the table built above is dropped.
		hashTable = null;

		yield return StartCoroutine( UploadMain ( "SetResourceData", defineURL.GANG_USERRESOURCE_SET, hashTable ) );
	}

	// エリアデータの初期化
	private IEnumerator InitAreaData()
	{
		string areaDataStr = GetAreaDataStr ();

		Hashtable hashTable = new Hashtable ();
		hashTable.Clear ();

		hashTable.Add ("condData", areaDataStr);
		hashTable.Add ("expandID", GameResData.expandID);

		yield return StartCoroutine( UploadMain ( "InitAreaData", defineURL.GANG_AREADATA_SET, hashTable ) );
	}
	// 初期状態のエリアデータ文字列を取得する
	private string GetAreaDataStr ()
	{
		byte[,] areaCode = new byte[AreaDef.areaSizeMaxY, AreaDef.areaSizeMaxX];
	    
		for (int iy = 0; iy < AreaDef.areaSizeMaxY; iy++) {
			for (int ix = 0; ix < AreaDef.areaSizeMaxX; ix++) {
				// Only cells with both coordinates in 5..6 get AREA_SET_NORMAL, which forms a 2x2
				// block. Every other cell gets AREA_SET_NON.
				if ((0x5 <= ix) && (ix <= 0x6) && (0x5 <= iy) && (iy <= 0x6)) {
					areaCode[ix, iy] = (byte)AreaDef.EAreaCode.AREA_SET_NORMAL;
				}
				else {
					areaCode[ix, iy] = (byte)AreaDef.EAreaCode.AREA_SET_NON;
				}
			}
		}

		//文字列に生成
		string areaStr = string.Empty;
		for (int iy = 0; iy < AreaDef.areaSizeMaxY; iy++) {
			for (int ix = 0; ix < AreaDef.areaSizeMaxX; ix++) {
				// Each code is written as hex without padding, so each cell is one character only
				// while codes stay below 16. Cells are written with iy in the outer loop.
				areaStr += areaCode[ix, iy].ToString("X");
			}
		}

		UnityEngine.Debug.Log ("areaStr = " + areaStr);

		//文字列 ⇒ 配列に変換
		int pos = 0;
		byte[,] loadAreaCode = new byte[AreaDef.areaSizeMaxY, AreaDef.areaSizeMaxX];
		for (int iy = 0; iy < AreaDef.areaSizeMaxY; iy++) {
			for (int ix = 0; ix < AreaDef.areaSizeMaxX; ix++) {
				byte areaData = System.Convert.ToByte(areaStr.Substring(pos, 1), 16);
				loadAreaCode[ix, iy] = areaData;
				pos++;
			}
		}

		string loadDataStr = string.Empty;
		for (int iy = 0; iy < AreaDef.areaSizeMaxY; iy++) {
			for (int ix = 0; ix < AreaDef.areaSizeMaxX; ix++) {
				loadDataStr += loadAreaCode[ix, iy] + ",";
			}
		}
		
		UnityEngine.Debug.Log ("loadDataStr = " + loadDataStr);

		return areaStr;
	}


	// アセットリストの初期化
	private IEnumerator InitAssetList()
	{
		InitAssetDataStr ();

		yield return StartCoroutine ( UploadAssetList () );
	}
	// 初期状態のアセット文字列を取得する
	private void InitAssetDataStr ()
	{
		for (int yy = 0; yy < 2; ++yy)
		{
			for (int xx = 0; xx < 2; ++xx)
			{
				// Index yy*2+xx gives 0 for (5,5), 1 for (6,5), 2 for (5,6) and 3 for (6,6).
				areaDataStr[yy*2 + xx] = areaData2saveData(5 + xx, 5 + yy);
			}
		}

	}
	
	private string areaData2saveData(int areaX, int areaY)
	{
		string codeBuffer = string.Empty;

		// Map origin of the area, e.g. area 5 starts at areaSpaceSizeMinX + 5*areaSizeMaxX.
		int areaPosX = AreaDef.areaSpaceSizeMinX + (areaX * AreaDef.areaSizeMaxX);
		int areaPosY = AreaDef.areaSpaceSizeMinY + (areaY * AreaDef.areaSizeMaxY);

		for(int y = 0; y < AreaDef.areaSizeMaxY; ++y)
		{
			for(int x = 0; x < AreaDef.areaSizeMaxX; ++x)
			{
				int layoutID = SearchPlant(areaPosX + x, areaPosY + y);
				int rotaParam;

				if (layoutID != -1) {
					rotaParam = 3;
				} else {
					layoutID = 0;
					rotaParam = 0;
				}

				// Four hex characters per cell: three for the layout ID and one for the rotation.
				// A plant with layout 26 gives "01A3", and an empty cell gives "0000".
				codeBuffer +=  layoutID.ToString ("X3");
				codeBuffer +=  rotaParam.ToString ("X");
			}
		}

		return codeBuffer;
	}

	/// <summary>
	/// Scans the map plants in order. Returns the layout ID of the first plant at exactly this
	/// position, or -1 when none is there.
	/// </summary>
	private int SearchPlant(int mapPosX, int mapPosY)
	{
		int mapPlantNum = MapData.GetMapPlantNum();
		for (int i = 0; i < mapPlantNum; i++)
		{
			int mapPlantX = MapData.GetMapPlantData(i, IPARAM_PLANT.MAPPOSX);
			int mapPlantY = MapData.GetMapPlantData(i, IPARAM_PLANT.MAPPOSY);

			if (mapPlantX == mapPosX && mapPlantY == mapPosY) {
				return MapData.GetMapPlantData (i, IPARAM_PLANT.LAYOUT_ID);
			}
		}
		return -1;
	}


	private IEnumerator UploadAssetList()
	{
		Hashtable[] data = new Hashtable[uploadNum];
		int[] areaXnum = new int[4] {5, 6, 5, 6};
		int[] areaYnum = new int[4] {5, 5, 6, 6};

		for (int i = 0; i < uploadNum; i++) {
			data[i] = new Hashtable ();
			data[i].Clear ();
			data[i].Add ("areaX", areaXnum[i]);
			data[i].Add ("areaY", areaYnum[i]);
			data[i].Add ("areaData", areaDataStr[i]);
		}

		ArrayList array = new ArrayList ();
		array.Clear ();
		for (int i = 0; i < uploadNum; i++) {
			array.Add ( data[i] );
		}
		
		Hashtable post = new Hashtable ();
		post.Clear ();
		// All four areas go in one request, under the key placement.
		post.Add ("placement", array);
		
		string url = defineURL.GANG_ASSET_PLACEMENTDAT_UP_MULTI;

		yield return StartCoroutine( UploadMain ( "InitAssetList", url, post ) );
	}


	// アセット収穫タイマーの初期化
	private IEnumerator SetAssetCollectTimer()
	{
		// Scans the map positions that cover areas 5 to 6 on each axis, the same block the asset
		// upload covers.
		int startPosX = AreaDef.areaSpaceSizeMinX + (AreaDef.areaSizeMaxX * 5);
		int startPosY = AreaDef.areaSpaceSizeMinY + (AreaDef.areaSizeMaxY * 5);
		int areaX = AreaDef.areaSizeMaxX * 2;
		int areaY = AreaDef.areaSizeMaxY * 2;

		for (int j = startPosY; j < (startPosY + areaY); j++) {
			for (int i = startPosX; i < (startPosX + areaX); i++) {
				int layoutID = SearchPlant (i, j);
				if (layoutID != -1) {
					int plantID = MapCmn.GetPlantID(layoutID);
					int plantType = MapCmn.GetPlantType(plantID);
					// Only COLLECT and BOTH plant types get a timer. Each request is awaited
					// before the scan continues, so they are sent one at a time.
					if (plantType == IPARAM_PLANT_TYPE.COLLECT || plantType == IPARAM_PLANT_TYPE.BOTH) {
						Hashtable hashTable = new Hashtable ();
						hashTable.Clear ();
						
						hashTable.Add ("posX", i);
						hashTable.Add ("posY", j);
						hashTable.Add ("assetID", plantID);
						yield return StartCoroutine( UploadMain ( "SetAssetCollectTimer", defineURL.GANG_ASSETCOLLECT_START, hashTable ) );
					}
				}
			}
		}
	}
	

	// アバターデータの初期化
	private IEnumerator InitAvatarData()
	{
		Hashtable hashTable = new Hashtable ();
		hashTable.Clear();

		hashTable = null;
		
		yield return StartCoroutine( UploadMain ( "InitAvatarData", defineURL.GANG_AVATAREDIT_SET, hashTable ) );
	}

	// ユーザーステータスの変更
	private IEnumerator ChangeStatus(int status)
	{
		Hashtable hashTable = new Hashtable ();
		hashTable.Clear();
		
		// Posts status 1 as the game-start flag.
		hashTable.Add ("status", 1);
		yield return StartCoroutine( UploadMain ( "AddStatus", defineURL.GANG_USER_STATUS_SET, hashTable ) );
	}

	private IEnumerator UploadMain( string name, string url, Hashtable hashTable )
	{
		// WWWManager supplies the form data, the headers and the reply decryption for this URL.
		WWWManager wMng = new WWWManager (url, hashTable, true);
		
		WWW www = new WWW(url, wMng.formData, wMng.headers);
		
		yield return www;
		if(www.error == null) {
			if(www.text != null){
				string dec = wMng.Decrypt(www.text);
				
				Debug.Log ("DLMain : dec = " + dec);
				
				Hashtable json = (Hashtable)MiniJSON.jsonDecode(dec);
				
				// returnCode arrives as a JSON number, which MiniJSON gives as double; 1 means
				// success.
				double retcode = (double)json["returnCode"];
				
				if (retcode == 1) {
					Debug.Log ("**** Upload Complete **** : " + name + " retcode = " + retcode + " url = " + url);
					yield break;
				} else {
					// Other codes and connection errors are only logged. The coroutine ends the
					// same way in every case, so callers carry on regardless.
					Debug.Log ("???? Upload Complete ???? : " + name + " retcode = " + retcode + " url = " + url);
				}
			}else{
				Debug.Log ("!!!! text error !!!! : " + name + " www.text = " + www.text + " url = " + url);
			}
		} else {
			Debug.Log ("!!!! connection error !!!! : " + name + " www.error = " + www.error + " url = " + url);
		}
	}
}
