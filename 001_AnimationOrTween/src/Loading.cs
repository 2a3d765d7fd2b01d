/*
 * Starts a move to a sequence: it frees unused assets, forces a garbage collection, stores the
 * target in nextSeq and asks Fade's load object to load. isFirstLoading is true only until the
 * first Entry call.
 */
using UnityEngine;

public class Loading {
    static private bool s_isFirstLoading = true;
    static public bool isFirstLoading{
    	get{
    		return s_isFirstLoading;
    	}
    }

    static private Seq s_nextSeq;
    static public Seq nextSeq{
    	get{
    		return s_nextSeq;
    	}
    }

	public static void Entry( Seq nextSeq ) {
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		s_isFirstLoading = false;
		s_nextSeq = nextSeq;
		Fade.loadObject.Load();
	}
}
