/*
 * Shows one of four layouts for the member-removal dialog and writes the target's name into a
 * label. Setting first hides every inspector-assigned object, then reactivates the set for the
 * requested mode. Because of this order, objects from an earlier mode never stay visible.
 */
using UnityEngine;

public class MafiaRemovePostSetting : MonoBehaviour {
    //必ずinspectorで入れる
    public GameObject gobjText0;				///テキスト０
    public GameObject gobjText1;				///テキスト１
    public GameObject gobjText2;				///テキスト２
    public GameObject gobjText3;				///テキスト3
    public GameObject gobjTextNode2;			///はないチギレテキスト
    public GameObject gobjBtnA;					///削除ボタン
    public GameObject gobjBtnB;					///戻るボタン
    public GameObject gobjBtnC;					///はいボタン
	
	
	public UILabel NickName;					///削除する人の名前

	//------------------------------------------------------------------------
	private void Start() {
	}
	//------------------------------------------------------------------------
	private void Update() {
	}
	//------------------------------------------------------------------------
	//引数	mode：表示する内容に応じて変える 
	//戻り値　void
	//------------------------------------------------------------------------
	//表示物を切り替える
	//------------------------------------------------------------------------	
	public void Setting(int mode) {
		//表示物をすべて非アクティブに
		gobjText0.SetActiveRecursively(false);
		gobjText1.SetActiveRecursively(false);
		gobjText2.SetActiveRecursively(false);
		gobjText3.SetActiveRecursively(false);
		gobjTextNode2.SetActiveRecursively(false);
		gobjBtnA.SetActiveRecursively(false);
		gobjBtnB.SetActiveRecursively(false);
		gobjBtnC.SetActiveRecursively(false);
		
		//一つだけアクティブ
		if(mode == 0) {
			// Modes 0, 1 and 2 differ only in which text is shown. Each also shows the shared text
			// node and buttons A and B.
			gobjText0.SetActiveRecursively(true);
			gobjTextNode2.SetActiveRecursively(true);
			gobjBtnA.SetActiveRecursively(true);
			gobjBtnB.SetActiveRecursively(true);
		}
		else if(mode == 1) {
			gobjText1.SetActiveRecursively(true);
			gobjTextNode2.SetActiveRecursively(true);
			gobjBtnA.SetActiveRecursively(true);
			gobjBtnB.SetActiveRecursively(true);
		}
		else if(mode == 2) {
			gobjText2.SetActiveRecursively(true);
			gobjTextNode2.SetActiveRecursively(true);
			gobjBtnA.SetActiveRecursively(true);
			gobjBtnB.SetActiveRecursively(true);
		}
		else {
			// Any other value, including negatives or 3 and above, lands here: text 3 with only
			// button C, and no shared text node.
			gobjText3.SetActiveRecursively(true);
			gobjBtnC.SetActiveRecursively(true);
		}
	}
	
	//------------------------------------------------------------------------
	//引数	name：削除する相手の名前
	//戻り値　void
	//------------------------------------------------------------------------
	//ラベルに書く
	//------------------------------------------------------------------------	
	public void SetName(string name) {
		// A null name leaves the previous label text in place, while an empty string still clears
		// it.
		if(name != null) {
			NickName.text = name;
		}
	}
}
