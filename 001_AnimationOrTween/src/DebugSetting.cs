using UnityEngine;

public class DebugSetting : MonoBehaviour {

	public bool battleSkipFlag;				// デバッグ用バトルスキップ
	public bool menuAllOpenFlag;			// デバッグ用メニュー全開放
	public bool assetAllBuildOkFlag;		// デバッグ用アセットバンドル情報生成完了扱い
	public bool unitMakeAllOpenFlag;		// デバッグ用編成画面上限開放
	public bool firstMapMake;				// デバッグ用初回のみマップ制作引継
	public bool isMafia;					// マフィア判定

	// Use this for initialization
	void Start () {
		// The inspector flags are copied only while Define.debug is set. Because this runs in
		// Start, code reading Define earlier sees the previous values.
		if(Define.debug){
			Define.debug_battle_skip = battleSkipFlag;
			Define.debug_menuAllOpen = menuAllOpenFlag;
			Define.debug_assetAllBuildOK = assetAllBuildOkFlag;
			Define.debug_unitMakeAllOpen = unitMakeAllOpenFlag;
			Define.debug_firstMapMake = firstMapMake;
			Define.debug_isMafia = isMafia;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
