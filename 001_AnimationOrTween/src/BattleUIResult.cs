/*
 * Shows the end-of-battle result panel in one of three layouts picked by SetActive. A league
 * result shows points, a normal win shows coin and experience read from the enemy info singleton,
 * and a loss shows a shop button. Wins play in two steps: PlayWin starts the first animation, and
 * the animation event OnFinishWin1 starts the second on sprWin2.
 */
using UnityEngine;

public class BattleUIResult : MonoBehaviour {

	public GameObject uiButtonNext;
	public GameObject uiButtonShop;
	public UIPanel uiWin;
	public UILabel uiCoinNum;
	public UILabel uiExpNum;
	public UISlicedSprite sprWin;
	public UISlicedSprite sprWin2;
	public UIPanel uiLose;
	public UISlicedSprite sprLose;

	public int mafiaPoint;

	public UIWidget[] uiMafiaDisps;



	/// <summary>
	/// バトル結果を表示
	/// </summary>
	public void SetActive( bool isWin, bool isMafiaLeague )
	{
		this.gameObject.active = true;

		// 戦闘終了ボタン出す
		Transform parent = this.transform.GetChild(0);
		parent.gameObject.active = true;

		Transform panelResult = parent.GetChild(0);
		panelResult.gameObject.active = true;

		uiButtonNext.SetActiveRecursively( true );

		if ( isMafiaLeague )
		{
			// Only the panel object itself and the league widgets are switched on here, unlike the
			// recursive switch used for a normal win.
			uiWin.gameObject.active = true;

			foreach ( UIWidget w in uiMafiaDisps )
			{
				w.gameObject.active = true;
			}

			if ( isWin )
			{
				sprWin.gameObject.active = true;
				sprWin2.gameObject.active = false;

				PlayWin();
			}
			else
			{
				sprWin.gameObject.active = false;
				sprWin2.gameObject.active = true;
				sprWin2.spriteName = "WarSituation_LOSE";
				sprWin2.animation.Play("BatResult_LOSE");
			}

			// A league result shows mafiaPoint in the coin label and swaps its coin icon, found by
			// child name, to the points icon.
			uiCoinNum.text = mafiaPoint.ToString();

			UISlicedSprite spr = uiWin.transform.FindChild( "SlicedSprite (Icon_Coin)" ).GetComponent<UISlicedSprite>();
			spr.spriteName = "Icon_BP";

		}
		else if ( isWin )
		{
			BattleDBEnemyInfo info = BattleDBEnemyInfo.GetInstance();

			// 勝利時
			uiWin.gameObject.SetActiveRecursively( true );
			uiCoinNum.text = info.coin.ToString();
			uiExpNum.text = info.exp.ToString();

			PlayWin();
		}
		else
		{
			uiLose.gameObject.SetActiveRecursively( true );

			// + ボタンがないので、戻るボタンを出現させる
			uiButtonShop.SetActiveRecursively( true );
		}
	}

	public void OnClickNext()
	{
		Debug.Log( "BattleUIResult.OnClickNext()" );
		uiButtonNext.collider.enabled = false;	// 連続押し防止
	}

	public void OnClickToShop()
	{
		Debug.Log( "BattleUIResult.OnClickNext()" );
		uiButtonNext.collider.enabled = false;	// 連続押し防止
	}

	/// <summary>
	/// 勝利演出の再生
	/// </summary>
	void PlayWin()
	{
		sprWin.animation.Play("BatResult_WIN_1");
		// sprWin2 stays hidden until OnFinishWin1 shows it.
		sprWin2.gameObject.active = false;
	}

	// アニメイベントから呼ばれる
	void OnFinishWin1()
	{
		sprWin2.gameObject.active = true;
		sprWin2.animation.Play("BatResult_WIN_2");
	}
}
