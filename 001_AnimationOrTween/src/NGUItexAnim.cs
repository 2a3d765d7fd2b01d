/*
 * Steps the UISprite on the same object through the cels of an NGUItexAnimData, holding each for
 * its frame count of Update calls, then loops or stops on the last cel.
 */
using UnityEngine;

/*
 * NGUI＋スプライトアニメ
 * 同じオブジェクトのUISpriteのスプライト名をNGUItexAnimDataのコマ通りに切り替える
 */
[RequireComponent (typeof (UISprite))]
public class NGUItexAnim : MonoBehaviour {
	private NGUItexAnimData		animData;
	private UISprite			spr;
	private int					animNo;		// 表示中のコマ
	private int					frameCnt;	// 表示中のコマを出したフレーム数
	private bool				isPlay;

	// アニメ設定（最初のコマから再生）
	public void SetAnim( NGUItexAnimData data )
	{
		animData = data;
		ResetAnim();
		isPlay = true;
	}

	public void PlayAnim()
	{
		isPlay = true;
	}

	public void StopAnim()
	{
		isPlay = false;
	}

	// 最初のコマに戻す
	public void ResetAnim()
	{
		animNo = 0;
		frameCnt = 0;
		SetSprite();
	}

	void Update ()
	{
		if( !isPlay || animData == null ) {
			return;
		}
		frameCnt++;
		// With frame[animNo] 3, the cel advances on the third Update after it was shown.
		if( frameCnt < animData.frame[animNo] ) {
			return;
		}
		frameCnt = 0;
		animNo++;
		if( animNo >= animData.animNum ) {
			if( !animData.isLoop ) {
				// ループしないものは最後のコマで止める
				animNo = animData.animNum - 1;
				isPlay = false;
				return;
			}
			animNo = 0;
		}
		SetSprite();
	}

	private void SetSprite()
	{
		if( animData == null ) {
			return;
		}
		// Fetched once and cached.
		if( spr == null ) {
			spr = GetComponent<UISprite>();
		}
		spr.spriteName = animData.sprName[animNo];
	}
}
