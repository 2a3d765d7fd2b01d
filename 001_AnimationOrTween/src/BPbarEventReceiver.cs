/*
 * Handles taps on the BP bar and its heal-now control by opening a recovery dialog, then reacts to
 * the dialog's three outcomes. Every outcome plays a sound if one is available and resets the
 * shared map touch timer and menu flag.
 */
using UnityEngine;

public class BPbarEventReceiver : MonoBehaviour
{
	public BPbar bpBar;

	private Dialog dialog;
	
	private	AudioSE	audioSE = null;
		
	//------------------------------------------------------------------------
	void Start ()
	{
		GameObject goDialog;
		if(bpBar.isMap)
		{
			// Map and non-map scenes use differently named dialog objects; if none is found, the
			// taps below do nothing.
			goDialog = GameObject.Find("UIMapMainDialog");
		}
		else
		{
			goDialog = GameObject.Find("Dialog");
		}
		
		if (goDialog != null)
		{
			dialog = goDialog.GetComponent<Dialog>();
		}
		
		GameObject goAudio = GameObject.Find( "AudioSE");
		if( goAudio != null ){
			audioSE = goAudio.GetComponent<AudioSE>();
		}
		
	}

	//------------------------------------------------------------------------
	public void PushButton_BpBar ()
	{
		Debug.Log("PushButton_BpBar");
		int now 	= GameResData.bp;
		int max 	= GameResData.bp_max;
	
		// Nothing to recover when BP is full.
		if (now == max)
		{
			return;
		}

		if (dialog != null)
		{
			// Marks a menu window as open; each dialog callback clears it again.
			MapDef.menuWindowFlag 	= true;
			dialog.Init_UseBillingItem_BpRecovery(1, RecoveryOK, RecoveryCancel, UnableOK, null);
			dialog.Open(true);
		}
	}
	
	//------------------------------------------------------------------------
	// 「今すぐ回復」ボタンをタッチした時の処理
	//------------------------------------------------------------------------
	public void PushButton_HealNow()
	{
		Debug.Log("PushButton_HealNow");
		int now 	= GameResData.bp;
		int max 	= GameResData.bp_max;
	
		if (now == max)
		{
			return;
		}
		if (dialog != null)
		{
			dialog.Init_UseBillingItem_BpRecovery(1, RecoveryOK, RecoveryCancel, UnableOK, null);
			dialog.Open(true);
		}
	}
	
	//------------------------------------------------------------------------
	// BP回復OK時の動作
	//------------------------------------------------------------------------
	public void RecoveryOK(){
		Debug.Log("**** RecoveryOK ****");
		
		// A recovery request is already running; the method returns before the shared flags below
		// are reset.
		if(bpBar.isAccessingFlag)
		{
			Debug.Log("RecoveryOK : isAccessingFlag = " + bpBar.isAccessingFlag);
			return;							// 回復処理中は何もしない	
		}
		// Starts the server recovery; the BPbar registers its own finish check with the map.
		bpBar.RecoveryBpAll();
		
		if( audioSE != null ){
			audioSE.Play( 37 );
		}
		
		MapDef.assetTouchTimer 	= 5;
		MapDef.menuWindowFlag 	= false;
	}
	
	//------------------------------------------------------------------------
	// BP回復 キャンセル
	//------------------------------------------------------------------------
	public void RecoveryCancel(){
		
		if( audioSE != null ){
			audioSE.Play( 1 );			// 汎用アプリSE
		}
		
		MapDef.assetTouchTimer 	= 5;
		MapDef.menuWindowFlag 	= false;
	}
	
	//------------------------------------------------------------------------
	// BP回復 出来ない旨を告知するダイアログのOKボタン
	//------------------------------------------------------------------------
	public void UnableOK(){
		if( audioSE != null ){
			audioSE.Play( 1 );			// 汎用アプリSE
		}
		
		MapDef.assetTouchTimer 	= 5;
		MapDef.menuWindowFlag 	= false;
	}
}
