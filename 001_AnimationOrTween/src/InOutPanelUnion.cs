/*
 * Slides groups of panels in from the left, right, top and bottom and back out again, using a
 * step-based state machine that Update advances each frame. timecounter runs from InOutTerm down
 * to 0 while sliding in and back up while sliding out, and moveInOutPanels turns it into a 0–1
 * offset applied to each panel's localPosition. Callers start transitions with InStart or
 * OutStart, or jump to the end state with SetOn or SetOff, which call Update once immediately.
 * Optional SendMessage callbacks fire when a slide-in begins and when a slide-out ends. Panels and
 * ActiveTogether objects are activated before sliding in and deactivated after sliding out.
 */
using UnityEngine;
using System;

public class InOutPanelUnion : MonoBehaviour {

	/// <summary>
	/// Static, so every instance shares it: each moving frame sets it true and whichever instance
	/// finishes its move sets it false, so with several instances it reflects the most recent
	/// writer.
	/// </summary>
	private static bool is_move       = false;
	public  static bool isMove        { get{ return is_move; } }

    /// <summary>
    /// States: 0 off, 10 and 11 starting in, 12 sliding in, 20 on and still, 30 sliding out; any
    /// other value leaves Update doing nothing.
    /// </summary>
    int  step;
    float timecounter;

    /// <summary>
    /// When false, the on or off SendMessage callback is skipped; InStart/SetOn and OutStart/SetOff
    /// set these on each call.
    /// </summary>
    private bool funcOn = true;
    private bool funcOut = true;

	/// <summary>
	/// Slide duration in seconds and the divisor for ratio in moveInOutPanels, so it has to be
	/// nonzero.
	/// </summary>
	public  float          InOutTerm        =  0.5f;
	public  bool           startStateIsOn   = false;   // 開始時にパネルがONの状態かどうか
	public  bool           startWithInactive   = false;   // Start()でisOffになるがSetActive(false)になるパターン.
	public  GameObject[]   InOutPanelLeft;             // 左から来るパネルGameObject配列
	public  GameObject[]   InOutPanelRight;            
	public  GameObject[]   InOutPanelUp;               // 上から来るパネルGameObject配列
	public  GameObject[]   InOutPanelUnder;            // 下から来るパネルGameObject配列
	public  GameObject[]   ActiveTogether;             // パネルに連動してActive/InactiveになるGO.パネルの子になってもわかりづらいので個別に持ってきてる. 
	/// <summary>
	/// Offset at ratio 1: left panels end at -MoveX and right panels at +MoveX on x.
	/// </summary>
	public  float          MoveX            =  1000f;     //左右非対象パネルの移動量
    public  float          MoveY            =  1000f;     //上下非対象パネルの移動量
    
	public  bool           DEBUG_INOUT      = false;  // 動作確認用

    public GameObject       SendMessageAtOnObj = null;
    public string           SendAtOnFunc;
    public GameObject       SendMessageAtOffObj = null;
    public string           SendAtOffFunc;
	public AudioClip WindowMovSE;
	int param;

	void Start () {
        // Start時の状態
        funcOn = true;
        funcOut = true;
        
		if (startStateIsOn) {
			step = 20;
			timecounter = 0.0f;
		} else if(startWithInactive) {	 // Start()でisOffになるがSetActive(false)になるパターン.
			// Step 30 with the counter already at InOutTerm makes the first Update finish the
			// slide-out at once, firing the off callback and deactivating the panels.
			step = 30;
			timecounter = InOutTerm;
		} else {
			step = 0;
			// The off state starts fully out: panels stay active and are only positioned, at ratio
			// 1, which also adds the far offset.
			timecounter = InOutTerm;
		}
		
        moveInOutPanels();		// timecounter==0以外の場合はちゃんと動かしておく
	}

	// Update is called once per frame
	void Update () {
        // Debug toggle: from off it starts a slide-in, from on a slide-out, then it clears itself
        // so it acts once.
        if (DEBUG_INOUT)
        {
            // 強制endを呼ばないと終わらないので明示的に判断する。　終了は隠すのでOutStartからやる
            if (step == 0)
            {
                InStart();
            }
            if (step == 20)
            {
                OutStart();
            }

            DEBUG_INOUT = false;
        }
		switch( step ) {
        case 0: //パネルOFF状態
			break;
		case 10:	// in開始処理
			is_move   = true;
			// Steps 10 and 11 already use up time without moving panels. With InOutTerm 0.5 and
			// 0.1 s frames the counter reads 0.3 when step 12 first runs, so the first drawn
			// position is ratio 0.2/0.5 = 0.4.
			timecounter -= Time.deltaTime;
			step = 11;
			break;
		case 11:	// 遷移直後. 移動させないといけないので下のブロックを動かす.
			is_move   = true;
			timecounter -= Time.deltaTime;
			// The on callback fires once per slide-in, on the frame after InStart.
			if( this.SendMessageAtOnObj && ! string.IsNullOrEmpty( this.SendAtOnFunc ) && funcOn == true ) {
				this.SendMessageAtOnObj.SendMessage( this.SendAtOnFunc );
			}

			step = 12;
			break;
		case 12: // アニメーション中.
			timecounter -= Time.deltaTime;
			is_move   = true;
			// Clamping to 0 puts the panels exactly at their rest position (ratio 0).
			if( timecounter <= 0.0f ) {
                timecounter = 0.0f;
				step      = 20;
				is_move   = false;
			}
			moveInOutPanels();
			break;
		case 20:	// パネルON静止状態
			break;
		case 30:	// out終了処理
			is_move   = true;
			timecounter += Time.deltaTime;
			// The off callback and deactivation happen only after the panels reach ratio 1, so the
			// slide-out is visible before they disappear.
			if( timecounter >= InOutTerm ) {
                timecounter = InOutTerm;
				if( this.SendMessageAtOffObj && ! string.IsNullOrEmpty( this.SendAtOffFunc ) && funcOut == true ) {
					this.SendMessageAtOffObj.SendMessage( this.SendAtOffFunc );
				}
				SetActivePanels( false );
                step = 0;
				is_move = false;
			}
			moveInOutPanels();
			break;
		}
	}

	/// <summary>
	/// パネルの移動を行い、画面外に配置（カメラ外に配置)
	/// </summary>
	void moveInOutPanels() 
	{
        // 0 leaves the panels at rest and 1 shifts them by MoveX/MoveY; for example, timecounter
        // 0.25 of 0.5 gives half the offset.
        float ratio = (timecounter / InOutTerm);			// 0.0f - 1.0f

        // なんか移動の事後に時々残っているので画面から飛ばしておいた方が安全だな。。
        float farx = 0.0f;
        // Near the fully-out end, every panel is pushed a further 10000 on both x and y; at ratio
        // 1 a left panel sits at (-MoveX+10000, 10000, 0).
        if (ratio > 0.99f)
        {
            farx = 10000.0f;
        }

		// Null arrays and null entries are skipped; any other exception is logged as a warning and
		// stops the remaining panels from moving.
		try {
			// 左パネルを移動
			if( InOutPanelLeft != null )
			{
			for( int i=0; i< InOutPanelLeft.Length; i++ ) {
				if( InOutPanelLeft[i] != null ) {
                    InOutPanelLeft[i].transform.localPosition = new Vector3(-ratio * MoveX + farx, 0f + farx, 0f);
                }
				}
			}			
			// 右パネルを移動
			if( InOutPanelRight != null )
			{
			for( int i=0; i< InOutPanelRight.Length; i++ ) {
				if( InOutPanelRight[i] != null ) {
                    InOutPanelRight[i].transform.localPosition = new Vector3(ratio * MoveX + farx, 0f + farx, 0f);
                }
			}
			}
			// 上パネルを移動
			if( InOutPanelUp != null )
			{
			for( int i=0; i< InOutPanelUp.Length; i++ ) {
				if( InOutPanelUp[i] != null ) {
                    InOutPanelUp[i].transform.localPosition = new Vector3(0 + farx, ratio * MoveY + farx, 0f);
                }
			}
			}
			// 下パネルを移動
			if( InOutPanelUnder != null )
			{
			for( int i=0; i< InOutPanelUnder.Length; i++ ) {
				if( InOutPanelUnder[i] != null ) {
                    InOutPanelUnder[i].transform.localPosition = new Vector3(0f + farx, -ratio * MoveY + farx, 0f);
                }
			}
			}
		}
		catch( Exception ex ) {
			Debug.LogWarning( this.ToString() + " " + ex.ToString() );
		}

	}

	//----------------------------------------------------------
	// 汎用ボタンコールバック
    // inoutpanleを非表示状態にするとボタンが反応しなくなるので、
    // inoutpaneはどこかに持っておくと良い.
	//----------------------------------------------------------
	public void SetActivePanels( bool onoff )
	{
		// An exception is caught and logged, and the arrays after the failing one keep their
		// current active state.
		try {
			// 左パネルを非表示
			if( InOutPanelLeft != null )
			{
			for( int i=0; i< InOutPanelLeft.Length; i++ ) {
                    InOutPanelLeft[i].SetActiveRecursively(onoff);
				}
			}
			// 右パネルを非表示
			if( InOutPanelRight != null )
			{
			for( int i=0; i< InOutPanelRight.Length; i++ ) {
                    InOutPanelRight[i].SetActiveRecursively(onoff);
				}
			}
			// 上パネルを非表示
			if( InOutPanelUp != null )
			{
			for( int i=0; i< InOutPanelUp.Length; i++ ) {
                    InOutPanelUp[i].SetActiveRecursively(onoff);
                }
			}
			// 下パネルを非表示
			if( InOutPanelUnder != null )
			{
			for( int i=0; i< InOutPanelUnder.Length; i++ ) {
                    InOutPanelUnder[i].SetActiveRecursively(onoff);
                }
			}
			// 同時に表示するオブジェクトを非表示		
			if( ActiveTogether != null )
			{
			for( int i=0; i< ActiveTogether.Length; i++ ) {
                    ActiveTogether[i].SetActiveRecursively(onoff);
                }
			}
		}
		catch( Exception ex ) {
			Debug.Log( this.ToString() + " " + ex.ToString() );
		}
		
	}


    // ----------------------------------------------------------
    // 呼び出すボタンの中身
    // ----------------------------------------------------------

    // 各パネルを開く操作: 強制終了しないので=で判断しない.
    public void InStart()
    {
        InStart(0, true);
    }

    /// <summary>
    /// Ignored while already on. The counter is not reset, so a call during a slide-out reverses
    /// from the current position, and from off it starts at InOutTerm. The sound plays only when
    /// WindowMovSE is assigned.
    /// </summary>
    public void InStart(int _param, bool isFuncOn=true)
    {
        if (step == 20) return;
        step = 10;
        SetActivePanels(true);
        param = _param;

        funcOn = isFuncOn;
		if (WindowMovSE) {
			NGUITools.PlaySound(WindowMovSE);
		}
    }

    /// <summary>
    /// Enters the slide-in sequence without activating panels, storing param or playing the sound,
    /// so the caller activates the objects itself.
    /// </summary>
    public void InStartWithOutActive()
    {
        // Activeを明示的に行う時に正しく動作させる機能を追加.
        step = 10;

    }

    /// <summary>
    /// The counter is kept: from on (0) it slides the full term, and from off (InOutTerm) the next
    /// Update fires the off callback and deactivates at once.
    /// </summary>
    public void OutStart(bool isFuncOut = true)
    {
        step = 30;

        funcOut = isFuncOut;
    }

    // ソフトウェアからチェック
    public int GetStep() { return step; }
	public bool IsOff() { return (step == 0);	}
	public bool IsOn()  { return step == 20; }
	/// <summary>
	/// True in steps 10, 11, 12 and 30.
	/// </summary>
	public bool IsMove(){ return !IsOff() && !IsOn(); }

	public void SetOff(bool isFuncOut = true)
    {
        // 強制的にゼロ位置
        step = 30;  //アニメーションを行わせるため.
        timecounter = InOutTerm;    // 時間が残っていたらここでずらす
        funcOut = isFuncOut;

        // With the counter at InOutTerm, this call finishes step 30 in one pass: callback,
        // deactivation and step 0.
        Update();   // 直接座標を変えているのでここで更新.
    }

    public void SetOn(int _param=0, bool isFuncOn = true)
    {
        // 強制的にパネルをOnする時用 SetActiveがあるので気をつけること.

        SetActivePanels(true);
        // Step 12 with the counter at 0 makes the Update below clamp, set step 20 and place the
        // panels at rest within this call. The on callback is sent here because step 11 is
        // skipped.
        step = 12;      // アニメーションを行わせるため.
        funcOn          = isFuncOn;
        if (this.SendMessageAtOnObj && !string.IsNullOrEmpty(this.SendAtOnFunc) && funcOn == true)
        {
            this.SendMessageAtOnObj.SendMessage(this.SendAtOnFunc);
        }
        param = _param;
        timecounter = 0.0f; // 時間が残っていたらここでずらす

        Update();   // 直接座標を変えているのでここで更新.
    }

    /// <summary>
    /// Returns the value passed to the last InStart or SetOn, logging it first.
    /// </summary>
    public int GetParam() { print("inout param = " + param); return param;  }


}
