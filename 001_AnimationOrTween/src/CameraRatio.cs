/*
 * Fits a camera to a 960x640 design size. init keeps the camera's first rect as a base and sets
 * the orthographic size. It then letterboxes or pillarboxes the rect by the fraction that Calc
 * returns. Update reruns init whenever the screen size changes, and GetRatio gives the matching
 * scale without touching a camera.
 */
using UnityEngine;

public class CameraRatio : MonoBehaviour
{
	public float heightSize;
	public bool padding;
	public bool isRectChange = true;
	public bool CamInitReStart = true;

	private float preWidth;
	private float preHeight;
	public enum E_RectType
	{
		eRect_Normal,
		eRect_Width,
		eRect_Height,
	};
	public E_RectType rectType;
	
	public static float GameWidth = 960;
	public static float GameHeight = 640;

	public bool CamInitRect;
	/// <summary>
	/// Saved on the first init only, so a resize scales from the original rect, not from one
	/// already shrunk.
	/// </summary>
	private Rect CamStartRect = new Rect();
	private bool CamStartRectSave;

	void Awake()
	{
		// カメラ設定
		init();
	}

	public void init()
	{
		Camera myCam = (Camera)this.GetComponent(typeof(Camera));
		float height = Screen.height;
		float width = Screen.width;
		float target_rate;
		float wide_rate;
		float desc;
		float r;
		float h;
		
		target_rate = height / GameHeight;
		wide_rate = width / GameWidth;

		float need_height_rate = Calc();

		preWidth = Screen.width;
		preHeight = Screen.height;
			
		if( !CamStartRectSave )
		{
			CamStartRect = myCam.rect;
			CamStartRectSave = true;
		}
		
		myCam.rect = CamStartRect;

		if( this.CamInitRect )
			myCam.rect = new Rect( 0f, 0f, 1f, 1f );

		if(myCam.orthographic) {
			if(padding) {
				// Half the screen height gives one world unit per screen pixel, and the return
				// skips the letterboxing below.
				myCam.orthographicSize = height/2;
				myCam.rect = new Rect (0f, 0f, 1f, 1f);
				return;
			} else {
				if( heightSize <= 0f)
				{
					myCam.orthographicSize = (GameHeight/2);
				}
				else
				{
					myCam.orthographicSize = heightSize;
				}
			}
		}
		
		// Taller screen, e.g. 960x960: the rates are 1.5 and 1 and Calc gives 0.667, so height and
		// y shrink to 0.667 with a 0.167 band above and below. Without isRectChange the
		// orthographic size grows by 1.5 instead.
		if(target_rate>wide_rate && rectType != E_RectType.eRect_Width ) {
			if(isRectChange) {
				// 縦をあわせる

				r=(myCam.rect.y) * need_height_rate;
				h=(myCam.rect.height) * need_height_rate;
				
				myCam.rect = new Rect(myCam.rect.x, (1-need_height_rate)/2f + r, myCam.rect.width, h);		
			} else {
				// 横をあわせる
				myCam.orthographicSize = myCam.orthographicSize * (target_rate / wide_rate);

			}
		} else if(target_rate<wide_rate && rectType != E_RectType.eRect_Height ) {
			// Wider screen, e.g. 1920x640: Calc gives 0.5, which halves the width and centres it
			// from x 0.25. Equal aspect ratios skip both branches.
			desc=(myCam.rect.x) * need_height_rate;
			r=(myCam.rect.width) * need_height_rate;

			myCam.rect = new Rect((1-need_height_rate)/2f+desc, myCam.rect.y, r, myCam.rect.height);
		}
		
	}

	/// <summary>
	/// Fraction of the screen height, or width, that the fitted 960x640 area fills; it is at most
	/// 1.
	/// </summary>
	public float Calc()
	{

		float height = Screen.height;
		float width = Screen.width;
		float target_rate;
		float wide_rate;
		
		target_rate = height / GameHeight;
		wide_rate = width / GameWidth;

		if(target_rate > wide_rate ) {

			// 縦をあわせる

			return (wide_rate * GameHeight) / height;

		} else  {

			return (target_rate * GameWidth) / width;
		}
	}

	public static float GetRatio()
	{

		float height = Screen.height;
		float width = Screen.width;
		float target_rate;
		float wide_rate;
		
		target_rate = height / GameHeight;
		wide_rate = width / GameWidth;

		if(target_rate > wide_rate ) {

			// 縦をあわせる

			return wide_rate;

		} else  {

			return target_rate;
		}
	}

	void Update()
	{
		// サイズ変更
		if( preWidth != Screen.width || preHeight != Screen.height)
			init();
	}
}
