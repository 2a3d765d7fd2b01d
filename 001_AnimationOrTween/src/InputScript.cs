/*
 * Turns mouse or single-touch input and two-finger gestures into static state that other code
 * polls. Update resets type, then handles pinch and rotation, then the Fire1 button. A press is
 * first tested against active RingScroll rings and the UI camera's colliders, and only a press
 * that misses both starts a drag. Holding near the press point for StatTime seconds reports
 * Stationary, moving farther feeds MovVec, and releasing records UpPos. isNotInput skips all of
 * this, and Reset or ResetHitGUI cancel a drag and its glide.
 */
using UnityEngine;

public class InputScript : MonoBehaviour
{
	/// <summary>
	/// Seconds a press must stay within StatPlay pixels of DownPos to count as Stationary.
	/// </summary>
	const float StatTime = 0.6f;
	public static float StatPlay = 12;
	
	/// <summary>
	/// Rings tested on each press; the array is set from outside and emptied again in OnDestroy.
	/// </summary>
	public static RingScroll[] ring = new RingScroll[0];
	
	public enum E_InputType
	{
		eInputType_Normal,
		eInputType_Began,			// 指が降りた
		eInputType_TapStat,		// 押している
		eInputType_Release,		// 指が離れた
		eInputType_Stationary,		// 止めた
		eInputType_MultiTouch
	}
	
	public static E_InputType	type;
	public static Vector2		DownPos;
	public static Vector2		CurrentPos;
	public static Vector2		UpPos;
	
	public static Vector2		MovVec;
	public static bool			isState;
	public static bool			HitGUI;//UIに反応したかどうか
	public static bool			isNotInput;
	public Camera				UIcam;
	private float				StatCount ;



	bool isSingleInput;

	
	Vector2 StartVec;
	Vector2 RotStartVec;
	public static float PinchScale;
	public static float MultiAng;
	public static float MultiAng2;
	public static float MultiAtan2;
	float initDist;
	bool initflag;
	
	//タッチしか送らないように
	static bool isBegan;
	
	void Awake()
	{
		isNotInput = false;
		isSingleInput = true;
		isState = false;
		isBegan = false;
		ResetHitGUI();
		if(UIcam == null)
		{
			UIcam = GameObject.Find("GameUI/UI Camera").camera;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		type = E_InputType.eInputType_Normal;
		if(isNotInput)
			return;
		
		// Two or more touches stop single input until all fingers lift, and three or more skip the
		// rest of Update.
		if(Input.touchCount > 1)
 		{
			MovVec = Vector2.zero;
			isSingleInput = false;
			
			if(Input.touchCount > 2)
			{
				return;
			}
 		}
		else if(Input.touchCount == 0 && !isSingleInput)
			isSingleInput = true;

		//指挿していない時は滑りを維持　今はちょっと速い
		if(MovVec.sqrMagnitude != 0)
		{
			// The glide decays by 10% per frame and snaps to zero once its squared length is 0.01
			// or less. For example, a 10-pixel move drops below 0.1 pixels after about 44 frames.
			MovVec *= 0.9f;
			if(MovVec.sqrMagnitude <= 0.01f)
				MovVec = Vector2.zero;
		}
		//++++++++++++++++タッチが2点以上の時が対象++++++++++++++++
		if( Input.touchCount == 2 )
		{
			type = E_InputType.eInputType_MultiTouch;
			Touch t0 = Input.GetTouch( 0 );
			Touch t1 = Input.GetTouch( 1 );
			
			// A new finger, or the first frame after fewer than two touches (initflag), restarts
			// the gesture from the current finger spacing with scale 1.
			if( t0.phase == TouchPhase.Began || t1.phase == TouchPhase.Began || initflag)
			{
				StartVec = RotStartVec = (t0.position - t1.position);
				initDist = Vector2.Distance(t0.position,t1.position);	// ※２
				initflag = false;
				PinchScale = 1;
			}
			else if(t0.phase == TouchPhase.Moved || t1.phase == TouchPhase.Moved)
			{
				if(initDist > 0)
				{// ※３			
					PinchScale = 1;
					Vector2 sub = (t0.position - t1.position);
					MultiAng = Vector2.Angle(StartVec,sub);
	
					// Pinch is measured only while the line between the fingers has turned less
					// than 8 degrees from its start. PinchScale is the ratio to the previous
					// distance, so 200 to 220 pixels gives 1.1.
					if( MultiAng < 8 ) 
					{
						var dist = Vector2.Distance(t0.position,t1.position);
						PinchScale = dist / initDist;
						initDist = dist;
					}
					
					MultiAng2 = Vector2.Angle(RotStartVec,sub);
					// Once the finger line has turned 35 degrees or more from RotStartVec,
					// MultiAtan2 takes the signed angle in radians from the cross and dot
					// products. The reference then moves to the current line.
					if(MultiAng2 >= 35)
					{
						var dot1 = Vector2.Dot(RotStartVec, sub);
						var cro1 =  RotStartVec.x * sub.y - RotStartVec.y * sub.x;
						MultiAtan2 = Mathf.Atan2(cro1,dot1);
						RotStartVec = sub;
					}
				}
			}
		}
		//5話で爆発するのでフラグを宣言
		else
			initflag = true;
		
		if(!isSingleInput)
			return;
		
		if( Input.GetButtonDown ("Fire1") )
		{
 			if(ring.Length > 0)//UIリングとの判定
			{
				
				for(int j = 0; j < ring.Length;j++)
				{
					if(ring[j].gameObject.active)
					{
						// Uses the ring's depth from the camera so that ScreenToWorldPoint lands
						// on the ring's plane.
						Vector3 pos = new Vector3(Input.mousePosition.x,Input.mousePosition.y,ring[j].transform.position.z -UIcam.transform.position.z);
						pos = UIcam.ScreenToWorldPoint(pos);
						
						Vector3 mpos = pos - ring[j].transform.position;
						float dis = mpos.magnitude;
						
						if(!ring[j].isLimitUp || pos.y < ring[j].LimitUpPos)
						{
							// A hit needs a distance within colliderSize of the radius, and an
							// angle, measured from the ring's up axis toward +x, between its first
							// and last item, shifted by the current scroll.
							if(dis >= ring[j].radius - ring[j].colliderSize &&
							   dis <= ring[j].radius + ring[j].colliderSize)
							{
								float ang = Mathf.Atan2(mpos.x,mpos.y)*Mathf.Rad2Deg;
			
								float startAng = 0;
								if(ring[j].setdir == RingScroll.E_SetDir.eSetDir_Left)
									startAng = ring[j].startAngle+ring[j].CurrentAngle;
								else
									startAng = ring[j].startAngle-ring[j].CurrentAngle;
								
								if(ang >= startAng && ang <= startAng + (ring[j].Items.Length - 1 ) * ring[j].spaceAngle)
								{
									//ヒット認識
									HitGUI = true;
									return;
								}
							}
						}
					}					
				}
			}
			Ray ray = UIcam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			//タップ認識
			if(Physics.Raycast(ray,out hit,UIcam.far,UIcam.cullingMask))
			{
				HitGUI = true;
				return;
			}
			else
			{
				HitGUI = false;
			}
			
			// Only a press that missed every UI element starts a drag; isBegan ties the later held
			// frames to this press.
			type = E_InputType.eInputType_Began;
			isBegan = true;
			DownPos = new Vector2(Input.mousePosition.x , Input.mousePosition.y);
			CurrentPos = DownPos;
			StatCount = 0;
			MovVec = Vector2.zero;
			isState = true;
		}
		else if( Input.GetButton ("Fire1" ) )
		{
			//どこかからドラッグしてきた場合は反応しないように改良
			if(!isBegan)
				return;
			
 			Vector2 pos = new Vector2(Input.mousePosition.x , Input.mousePosition.y);
			type = E_InputType.eInputType_TapStat;
 			// Within StatPlay pixels of DownPos the press counts as still. Once it moves outside,
 			// each frame's movement becomes MovVec, and Stationary can no longer fire for this
 			// press.
 			if(Vector2.Distance(pos , DownPos) <= StatPlay)
			{
				MovVec = Vector2.zero;
				if(isState)
				{
					StatCount += Time.deltaTime;
					if(StatCount >= StatTime)
					{
						type = E_InputType.eInputType_Stationary;
						isState = false;
					}
				}
			}
			else
			{
 				MovVec = pos - CurrentPos;
				CurrentPos = pos;
				isState = false;
			}
		}
		else if( Input.GetButtonUp( "Fire1" ) )
		{
			//リセット
			isBegan = false;
			
			// UpPos is the last tracked position, which stays DownPos if the pointer never left
			// the StatPlay radius.
			UpPos = CurrentPos;
			type = E_InputType.eInputType_Release;
		}
	}
	
	public static void ResetHitGUI()
	{
		HitGUI = false;
		//公式で滑りを切る
		isBegan = false;
		MovVec = Vector2.zero;
	}
	
	/// <summary>
	/// Unlike ResetHitGUI, this also resets the pinch and rotation outputs.
	/// </summary>
	public static void Reset()
	{
		HitGUI = false;
		//公式で滑りを切る
		isBegan = false;
		MovVec = Vector2.zero;
		PinchScale = 1;
		MultiAng = MultiAng2 = 0;
	}
	
	void OnDestroy()
	{
		Reset();
		ring = new RingScroll[0];
	}
}
