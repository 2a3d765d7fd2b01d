/*
 * Describes a sequence: a named set of scenes loaded together with a screen orientation,
 * registered in SeqList when constructed. EntryLoading turns off UI input, broadcasts
 * OnEntryLoading, and then either fades out through the scene's SceneLoader or enters at once.
 * EntryLoadingNoFade sets the orientation, hands the sequence to Loading and records it in
 * SeqList. The first scene replaces the current level and later ones are added on top, either
 * synchronously or asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Seq {
	public delegate IEnumerator FuncDownload();
	
 	public Seq( string name, bool isDisplayLoading, ScreenOrientation orientation , SceneInfo[] scenes, FuncDownload func = null)
	{
		m_orientation	= orientation;
		m_name = name;
		m_scenes = scenes;
		m_isDisplayLoading = isDisplayLoading;
		m_funcDownload = func;
		
		SeqList.AddToSeqList( this );
	}

 	public Seq( bool isDisplayLoading, ScreenOrientation orientation , SceneInfo[] scenes, FuncDownload func = null)
	{
		m_orientation	= orientation;
		// Without an explicit name, the first scene's name is used, so scenes must hold at least
		// one entry.
		m_name = scenes[0].name;
		m_scenes = scenes;
		m_isDisplayLoading = isDisplayLoading;
		m_funcDownload = func;
		
		SeqList.AddToSeqList( this );
	}
	public string name
	{
		get { return m_name; }
	}

	public SceneInfo[] scenes
	{
		get { return m_scenes; }
	}

	public bool isDisplayLoading
	{
		get { return m_isDisplayLoading; }
	}

	public int overlayCount
	{
		get
		{
			int cnt = 0;
			foreach(var e in scenes)
			{
				if(e != null && e.isOverlay)
				{
					++cnt;
				}
			}
			
			return cnt;
		}
	}

	public string[] overlayList
	{
		get
		{
			// The array is sized by overlayCount's own pass over scenes, so both loops must apply
			// the same null and isOverlay test.
			string[] overlays = new string[overlayCount];
			int idx = 0;
			foreach(var e in scenes)
			{
				if(e != null && e.isOverlay)
				{
					overlays[idx] = e.pathName;
					++idx;
				}
			}
			return overlays;
		}
	}
	
	public void EntryLoadingNoFade()
		{
		DefineSize.SetOrientation(m_orientation);
		Loading.Entry( this );
   		SeqList.SetSeqPrev( this );
	}

	public void EntryLoading(bool touchOff = true)
	{
		if(touchOff == true)
		{
			TouchEX.isTouchExEnable = false;
			UICamera[] cameras = UnityEngine.Object.FindObjectsOfType(typeof(UICamera)) as UICamera[];
			Debug.Log("Found Camera's Num = " + cameras.Length);
			
			foreach ( UICamera cam in cameras)
			{
				// UI cameras whose parent is named DB_ErrorDialog are left enabled, so that dialog
				// keeps receiving input.
				if(cam.transform.parent != null && cam.transform.parent.name == "DB_ErrorDialog")
					continue;
				
				Debug.Log("UICamera off->" + cam.transform.parent + "/" + cam);
				cam.enabled = false;
			}
			
		}
		
		NGUITools.Broadcast("OnEntryLoading");
		SceneLoader loader = null;
		GameObject obj = GameObject.Find("SceneLoader");
		if(obj)
			loader = obj.GetComponent<SceneLoader>();
		// With no SceneLoader object in the scene, the sequence is entered at once without a fade.
		if(!loader){
			EntryLoadingNoFade();
			return;
		}
		
		Fade.fadeObject.StartFadeOut();
		loader.StartWaitFadeOut(this);
	}
	
	public ArrayList LoadScenesAsync()
	{
		ArrayList ary = new ArrayList();
		if( scenes != null )
		{
			for( int i = 0; i < scenes.Length; i++ )
			{
				// Scene 0 replaces the loaded levels and the rest load additively; the operations
				// are returned in scene order.
				if( i == 0 )
				{
					ary.Add( Application.LoadLevelAsync( scenes[i].name ) );
				}
				else
				{
					ary.Add( Application.LoadLevelAdditiveAsync( scenes[i].name ) );
				}
			}
		}

		return ary;
	}
	public void LoadScenes()
	{
		if( scenes != null )
		{
			for( int i = 0; i < scenes.Length; i++ )
			{
				if( i == 0 )
				{
					Application.LoadLevel( scenes[i].name );
				}
				else
				{
					Application.LoadLevelAdditive( scenes[i].name );
				}
			}
		}
	}

	public class SceneInfo
	{
		public string pathName;
		public bool isOverlay;
		public string name;
		
		public SceneInfo(string scenePath, bool isOverlay)
		{
			pathName = scenePath;
			name = scenePath;
			if(name != null)
			{
				int	find = name.IndexOf("/");
				while(find >= 0)
				{
					// Strips everything up to the last slash, so "A/B/Title" gives name "Title"
					// while pathName keeps the full path.
					name = name.Substring(find + 1,name.Length - (find + 1));
					find = name.IndexOf("/");
				}
			}
			this.isOverlay = isOverlay;
		}
	}
	private string m_name;
	private SceneInfo[] m_scenes;
	private bool m_isDisplayLoading;
	ScreenOrientation m_orientation;
	FuncDownload m_funcDownload;

	bool isEndAssetBundleLoad;

	public bool LoadScenesCheckBundle()
	{
		return false;
	}

	public void SetIsEndAssetBundleLoad(bool isEnd)
	{
		isEndAssetBundleLoad = isEnd;
	}
	public bool GetIsEndAssetBundleLoad()
	{
		return isEndAssetBundleLoad;
	}

	public IEnumerator AssetBundleSceneLoad()
	{
		yield break;
	}
	
	public FuncDownload GetFuncDownload()
	{
		return m_funcDownload;
	}
	
}
