/*
 * Runs a looping ticker that slides a row of UILabels leftward and feeds them texts from a
 * three-slot ring buffer. SetText writes the buffer, and Update moves each label by speedTelop per
 * second. When a label passes endPos, Update gives it the next text and moves it behind the label
 * before it. Nothing moves until StartTelop sets the starting positions and turns telopActive on.
 */
using UnityEngine;

public class ActivityTelop : MonoBehaviour {
	// Inspector
	[HideInInspector]
	public UILabel[] labelTelop;

	string[] telopTexts;
	float[] posx;
	int labelID = 0;
	int textNum = 3;

	int indexTextOut, indexTextIn; // read & write

	int labelNum;

	public float speedTelop = 100f;
	public float kankaku = 400f;

	float startPos = 440f;
	float endPos = -450f;

	public bool DEBUG_INOUT = false;
	bool telopActive;

	string[] strDebugTelops = new string[]{
		"このフィールドはテキストを左から右に順次スクロールして表示します。",
		"最新３件までのアクティビティを繰り返し表示し、随時更新します。",
		"画面最上端に所属するファミリーのアクティビティを表示します。",
	};


	void Start() {
		labelNum = labelTelop.Length;
		posx = new float[labelNum];
		telopTexts = new string[textNum];
		indexTextIn = 0;

		// Three calls fill every slot with an empty string and bring indexTextIn back round to 0.
		SetText( string.Empty );
		SetText( string.Empty );
		SetText( string.Empty );

	}

	void Update() {

		if( DEBUG_INOUT ) {
			StartTelop();
			DEBUG_INOUT = false;
		}

		if( telopActive ) {
			Vector3 pos = new Vector3();
			for( int i = 0 ; i < labelNum ; i++ ) {
				posx[i] += -Time.deltaTime * speedTelop;

				// Both StartTelop and StopTelop rely on labels parked past endPos being refilled
				// and repositioned here on the next pass.
				if( posx[i] < endPos ) {
					labelTelop[i].text = telopTexts[indexTextOut];
					// Label 0 chains onto the last label, using that label's position from before
					// this frame's move. The sum also adds this label's own scaled width.
					posx[i] = kankaku + posx[( i + labelNum - 1 ) % labelNum] + 
						labelTelop[i].relativeSize.x * labelTelop[i].transform.localScale.x;
					indexTextOut++;
					indexTextOut %= textNum;
				}

				pos = labelTelop[i].transform.localPosition;
				pos.x = posx[i];
				labelTelop[i].transform.localPosition = pos;
			}
		}
	}

	public void StartTelop() {
		indexTextOut = 0;

		for( int i = 0 ; i < labelNum ; i++ ) {
			posx[i] = endPos - 50f;
		}

		if( labelNum > 0 ) {
			// Anchors the last label with a blank text, so label 0 is placed first, at about
			// startPos plus its width.
			posx[labelNum - 1] = startPos - kankaku;
			labelTelop[labelNum - 1].text = " ";

			telopActive = true;
		}
	}


	public void StopTelop() {
		// The single Update pass refills and repositions the labels before movement stops.
		StartTelop();
		Update();
		telopActive = false;
	}


	public void PauseTelop() {
		telopActive = false;
		for( int i = 0 ; i < labelNum ; i++ ) {
			labelTelop[i].GetComponent<UILabel>().enabled = false;
		}
	}


	public void ResumeTelop() {
		telopActive = true;
		for( int i = 0 ; i < labelNum ; i++ ) {
			labelTelop[i].GetComponent<UILabel>().enabled = true;
		}
	}


	public void SetText( string a ) {
		// Points the read index at the newest text, so it is the next text shown.
		indexTextOut = indexTextIn;
		telopTexts[indexTextIn] = a;
		indexTextIn++;
		indexTextIn %= textNum;

	}
}
