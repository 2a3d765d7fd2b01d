/*
 * Scene helper that chains sequence changes behind a fade-out. On the first load it enters its own
 * named sequence directly, unless that sequence is Level0. Later, Seq.EntryLoading calls
 * StartWaitFadeOut, and Update enters the stored sequence once Fade reports that the fade-out has
 * ended.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour {
    public string seqName;
	
	// フェード情報/フェードのコールバックを受け付けて、フェードアウト終了後にSQの遷移を行う
  	private bool m_isWaitngFade = false;
   	private Seq	 m_nextSeq 	= null;
	
	public bool m_isEnableFadeIn = true;

	void Awake() {
   		FadeObject_Color fadeObject = Fade.fadeObject;
   		Seq_Load_Main	loadObject = Fade.loadObject;
		fadeObject.enabled = fadeObject.enabled;
		loadObject.enabled = loadObject.enabled;
		if(Loading.isFirstLoading) {
			Seq seq = this.seq;
			if( seq != null && ! seq.name.Equals( "Level0" ) ) {
				seq.EntryLoadingNoFade();
			}
		}
	}

	public Seq seq{
		get{
			return SeqList.GetSeqenceByName( seqName );
		}
	}

	// 次のシーケンスに進む
	void Update () {
		// フェード終了待ち
		if(m_isWaitngFade && Fade.fadeObject.isEndFadeOut) {
		    // フェード終了
		    m_nextSeq.EntryLoadingNoFade();
		    // Cleared so the stored sequence is entered only once per fade.
		    m_isWaitngFade = false;
		}
	}

	public void StartWaitFadeOut( Seq nextSeq ) {
		m_isWaitngFade = true;
		m_nextSeq = nextSeq;
	}
}
