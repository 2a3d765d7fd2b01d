/*
 * Runs a paged mission dialogue with a character bust-up. setData splits the start or clear
 * message into pages with per-page character and face data, and setChara shows a page; each click
 * advances through a MissionWindow transition that calls setChara back. A new speaker starts an
 * asynchronous model load, and clicks are ignored until the face is applied. After the last page
 * the window closes and, depending on the clear state, the result or list window may open.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionEventDataSetter : MonoBehaviour {
	private MissionData mData;

	public UILabel GuidName;
	public UILabel Text;

	private GameObject myself;

	public GameObject result;
	private MissionResultDataSetter t_result;

	public GameObject list;
	private MissionListDataSetter t_list;

	public GameObject bustup;
	private UISlicedSprite sprBustup;

	private List<string> meseageText = new List<string>();
	private List<MissionBustUpData> bustDat = new List<MissionBustUpData>();
	private int pageIndex;
	private bool isClear;
	private bool mNext;

	private AudioSE mAudioSE;

	private string bustUpNameBef = string.Empty;
	private int bustUpFaceIDBef = -1;

	public UIEventListener uiEL;

	/// <summary>
	/// Static, so one bust-up model is shared by every instance of this component; Awake forgets it
	/// without destroying it.
	/// </summary>
	private static GameObject Clone = null;
	private BustUpLoader bustUpLoader;
	private BustUpAnime bAnim;

	private bool isLoading;
	
	void Awake() {
		myself = transform.root.gameObject;

		uiEL.onClick = delegate (GameObject go){
			OnClick();
		};

		if (result != null) {
			t_result = result.GetComponent<MissionResultDataSetter>();
		}
		if (list != null) {
			t_list = list.transform.FindChild("Camera/Anchor/Panel").GetComponent<MissionListDataSetter>();
		}

		if (bustUpLoader == null) {
			bustUpLoader = gameObject.AddComponent<BustUpLoader>();
		}
		mAudioSE = GameObject.FindObjectOfType(typeof(AudioSE)) as AudioSE;

		Clone = null;
	}
	
	void Start () {
		Debug.Log("Event Init");
	}

	public void setData(bool clear, MissionData data, bool next) {
		mNext = next;
		isClear = clear;
		mData = data;
		meseageText.Clear();
		bustDat.Clear();

		if (!clear) {
			MissionStrModify.TagModify_SeparatePage(mData.StartMessage, mData.Hashdata, meseageText, bustDat);
		} else {
			// A cleared mission with no clear text returns with empty pages, so the next click
			// goes straight to the closing branch.
			if (mData.ClearMssage == null) return;
			MissionStrModify.TagModify_SeparatePage(mData.ClearMssage, mData.Hashdata, meseageText, bustDat);
		}
		pageIndex = 0;

		GuidName.text = string.Empty;
		bustUpNameBef = string.Empty;
		bustUpFaceIDBef = -1;

		setChara ();
	}

	void Update () {
	}

	void OnClick() {
		if (isLoading) return;

		if (pageIndex < meseageText.Count - 1) {
			pageIndex += 1;

			if (mAudioSE != null) mAudioSE.Play(34);


			string newBustUp = MissionDownload.getBustUpName (bustDat [pageIndex].charaID, Define.language);

			// Both transitions end in setChara; the character-change one is chosen only when the
			// next page's speaker name differs from the loaded one.
			if (bustUpNameBef != newBustUp) {
				MissionWindow.SetCharaChange(myself, setChara);
			} else {
				MissionWindow.SetMessageChange(myself, setChara);
			}
		} else {
			Debug.Log("Event End");
			Tutorial t = Tutorial.GetInstance();
			if (t != null) t.ClearCheck(11);
			
			if (isClear) {
				// For a clear, the result window opens only when the first reward slot is nonzero.
				if (mData.RewordActionID[0] != 0 && result != null) {
					result.SetActiveRecursively(true);
					MissionWindow.SetResultOpen(result);	
					
					t_result.setData(mData);
				}
			} else {
				if (mNext && list != null) {
					list.SetActiveRecursively(true);
					MissionWindow.SetListOpen(list);	
					
					t_list.setData(mData);
				}

				MissionManager.workActionInit(mData);
			}

			MissionWindow.SetEventClose(myself);
			mData = null;
		}
	}

	private void setChara() {
		GuidName.text = MissionDownload.getBustUpName(bustDat[pageIndex].charaID, Define.language);
		string name;

		string langName = string.Empty;
		// Language 0 adds a "_Ja" suffix to the bust-up file name; other languages use the base
		// name.
		if (Define.language == 0) langName = "_Ja";
		name = MissionDownload.getBustUpFileName(bustDat[pageIndex].charaID) + langName;

		bool isChange = false;

		
		// A new speaker destroys the old model and starts a load; the face and the loading flag
		// are then handled by CallBackLoadBustUp instead of here.
		if (bustUpNameBef != GuidName.text) {
			isChange = true;
			isLoading = true;
			if (Clone != null) {
				Destroy(Clone);
				Clone = null;
			}
			bustUpLoader.StartLoad(name, CallBackLoadBustUp, null);
		} 
		
		if (!isChange) {
			SetBustUpFacePtn();
		}
		
		Text.text = meseageText [pageIndex];
	}

	void SetBustUpFacePtn() {
		if (bustUpFaceIDBef != bustDat [pageIndex].faceID) {
			// BustUpNo receives the face ID plus one, e.g. faceID 2 sets BustUpNo 3.
			int faceID = bustDat [pageIndex].faceID + 1;
			
			if (bAnim != null) {
				bAnim.BustUpNo = faceID;
			}
			bustUpFaceIDBef = bustDat [pageIndex].faceID;

			Debug.Log ("Face Change");
		}
		
		// Reached on the same-speaker path and after every load, so this is where clicks, blocked
		// by isLoading in OnClick, are accepted again.
		isLoading = false;
	}

	private void CallBackLoadBustUp() {
		Debug.Log ("CallBackLoadBustUp");

		if (Clone != null) {
			Destroy(Clone);
			Clone = null;
		}
		
		Clone = Instantiate(bustUpLoader.bustUpGameObject) as GameObject;
		Clone.name = "BustUp";
		
		bAnim = Clone.GetComponent<BustUpAnime>();
		
		// Assigning a parent keeps world placement, so the prefab's own local scale and position
		// are saved first and restored after parenting.
		Vector3 s = Clone.transform.localScale;
		Vector3 p = Clone.transform.localPosition;
		
		Clone.transform.parent = bustup.transform;
		Clone.transform.localScale = s;
		Clone.transform.localPosition = p;
		
		bustUpNameBef = GuidName.text;
		bustUpFaceIDBef = -1;

		Debug.Log ("Chara Change");

		SetBustUpFacePtn();
	}
}
