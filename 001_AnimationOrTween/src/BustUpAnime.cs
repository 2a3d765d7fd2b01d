/*
 * Shows a character portrait with a blinking face. The BustUpNo setter picks the body sprite and
 * resets the face, and the private ptn setter swaps the face sprite between the "a" image (pattern
 * 0) and the "b" image (pattern 1). Update advances a tick about 30 times a second of real time.
 * While the face is on pattern 0, every winkOpen ticks a roll of Random.Range(0, winkFrequency)
 * switches it to pattern 1 when the roll is zero, and pattern 1 goes back to 0 after winkClose
 * ticks.
 */
using UnityEngine;

public class BustUpAnime : MonoBehaviour {

	private int close_count;
	private int open_count;
	public string BustUpName = "BU_";
	public UISlicedSprite BustUpSprite;
	public UISlicedSprite FaceSprite;
	public int bustUpNo = 1;
	public int BustUpNo
	{
		set{
			this.bustUpNo=value;
			ptn=0;
			string js = string.Empty;
			if( Define.language == 0 ) {
				js = "_Ja";
			} 
			if( this.BustUpSprite !=null ) {
				// With BustUpName "BU_", number 3 and language 0, this builds "BU__03_Ja", and a
				// number of 10 or more gives "BU__010".
				this.BustUpSprite.spriteName = BustUpName + "_0"+bustUpNo + js;
				Debug.Log(this.BustUpSprite.spriteName);
			}
		}
	}
	
	private int _ptn;	// 画像パターン
	private float oldTime;
	
	private int ptn{
		get{
			return _ptn;
		}
		set{
			_ptn=value;
			if( this.FaceSprite !=null ) {
				string js = string.Empty;
				if( Define.language == 0 ) {
					js = "_Ja";
				} 
				if( _ptn == 0 ) {
					this.FaceSprite.spriteName = BustUpName + "_0"+bustUpNo + "a" + js;
				} else {
					this.FaceSprite.spriteName = BustUpName + "_0"+bustUpNo + "b" + js;
				}

				if( Define.language == 1 ) {	// 英語
					GameObject obj = this.gameObject.transform.FindChild( BustUpName + "_Face" ).gameObject;
					obj.transform.localScale = new Vector3( this.FaceSprite.sprite.inner.width*1.4f, this.FaceSprite.sprite.inner.height*1.4f, 1.0f );
				}
			}
		}
	}
	
	public int winkFrequency = 10;
	
	public int winkOpen = 150;
	public int winkClose = 3;
	
	// Use this for initialization
	void Start () {
		if(this.BustUpSprite == null) {
			Debug.LogWarning("BustUpSprite is NULL");
		}
		if(this.FaceSprite == null) {
			Debug.LogWarning("FaceSprite is NULL");
		}
		
		this.open_count = 0;
		this.close_count = 0;
		oldTime = Time.realtimeSinceStartup;
		
		ptn = 0;

		this.BustUpNo=bustUpNo;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(this.FaceSprite != null) {
			// WINKの設定
			float passTime = Time.realtimeSinceStartup - this.oldTime;
			// Real time since startup is used, so Time.timeScale does not change the blink pace,
			// and frame rates above 30 fps do not speed it up.
			if(passTime > 1.0f / 30.0f) {
				
				if( ptn == 1 ) {
					this.close_count++;
					if(this.winkClose <= this.close_count) {
						ptn = 0;
						this.close_count = 0;
					}
				}
				else {
					this.open_count++;
					if(this.winkOpen <= this.open_count) {
						this.open_count = 0;
						int rand = Random.Range(0, this.winkFrequency);
						if(rand == 0) {
							ptn = 1;
						}
					}
				}
				
				oldTime = Time.realtimeSinceStartup;
			}
		}
	}
}
