/*
 * Holds the menu state and sends MesChangeMenuState with it to every active GameObject on each
 * assignment, even when the value is unchanged. Start broadcasts the initial state once.
 */
using UnityEngine;

/// <summary>
/// メニューの状態 : 切り替わるとシーンの全オブジェクト(街のメニュー、お知らせ、アクティビティなど)に MesChangeMenuState(state) を送る
/// </summary>
public class MenuState : MonoBehaviour
{
	public enum State
	{
		REVOLVER,		// 先頭状態 (HUDメニューを開く)
		ALL_CLOSE,		// 全部閉じる
		NOTICE,			// お知らせ
		LEVELUP,		// レベルアップ表示
	}

	private State mState = State.REVOLVER;

	public State state
	{
		get { return mState; }
		set
		{
			mState = value;
			foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
			{
				go.SendMessage("MesChangeMenuState", mState, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void Start()
	{
		state = mState;
	}
}
