/*
 * Provides touch hit-testing and coloring for league map sprites. Init adds BoxColliders to
 * sprites whose names start with pref, and ActiveateCollider switches them on or off. GetHitPiece
 * raycasts from touch 0 and samples the sprite's texture pixel, so transparent areas don't count
 * as hits. GetPieceNo parses area and piece numbers from the hit object's name, and Init2 colors
 * piece sprites through MafiaLeagueOccMap.
 */
using UnityEngine;

public class MafiaLeagueMapSelect : MonoBehaviour {
	public	GameObject									gobjHitRoot;
	public	Camera										cameraMain;
	public	RaycastHit									hit;
	public	AudioClip									TapSE;
	public	AudioClip									OpenSE;
	
	MafiaLeagueOccMap 									mafiaOccMap;

	/// <summary>
	/// pref_p and pref_f both begin with pref, so Init gives colliders to both piece and frame
	/// sprites.
	/// </summary>
	string												pref = "SlicedSprite (ML_Map_";
	string												pref_p = "SlicedSprite (ML_Map_Pie";
	string												pref_f = "SlicedSprite (ML_Map_PicFra";

	void Start(){
		if (gobjHitRoot == null) {
			gobjHitRoot = gameObject;
		}
		if (cameraMain == null) {
			cameraMain = GameObject.Find("Camera").GetComponent<Camera>();
		}
		mafiaOccMap=GameObject.Find("iop_OccMap").GetComponent<MafiaLeagueOccMap>();
	}
	
	void Update(){
	}
	
	public void	Init(){
		UISprite[] uiSprites = gobjHitRoot.GetComponentsInChildren<UISprite>();
		foreach (UISprite uiSp in uiSprites) {
			GameObject gobj = uiSp.gameObject;
			// Sprites that already have a collider are skipped, so calling Init again adds no
			// duplicates.
			if( null != gobj.GetComponent<BoxCollider> ()) {
				continue;
			}
			string strName = gobj.name;
			if( strName.Length >= pref.Length &&  strName.Substring(0, pref.Length) == pref ){
				gobj.AddComponent<BoxCollider>();
			}
		}
	}
	public void	Init2(){
		// The true argument includes inactive children, unlike Init and ActiveateCollider.
		UISprite[] uiSprites = gobjHitRoot.GetComponentsInChildren<UISprite>(true);
		foreach (UISprite uiSp in uiSprites) {
			GameObject gobj = uiSp.gameObject;
			string strName = gobj.name;
			if( strName.Length >= pref_p.Length &&  strName.Substring(0, pref_p.Length) == pref_p ){
				gobj.GetComponent<UIWidget>().color = mafiaOccMap.OccupyTypeColor(gobj);
			}
		}
	}
	
	public void ActiveateCollider(bool onoff){
		UISprite[] uiSprites = gobjHitRoot.GetComponentsInChildren<UISprite>();
		foreach (UISprite uiSp in uiSprites) {
			GameObject gobj = uiSp.gameObject;
			if( null == gobj.GetComponent<BoxCollider> ()) {
				continue;
			}
			gobj.GetComponent<BoxCollider>().enabled = onoff;
		}
	}
	/// <summary>
	/// A piece name is pref_p, then two digits, one separator character and two more digits. For
	/// example, pref_p+"03_07" gives (3, 7). Frame sprites give (area, 100), and other names give
	/// (-1, -1).
	/// </summary>
	public Vector2 GetPieceNo(GameObject go){
		Vector2	vec = new Vector2(-1, -1);
		string strName = go.name;
		if( strName.Substring(0, pref_p.Length) == pref_p ){
			string strAreaNo = strName.Substring(pref_p.Length, 2);
			string strPieceNo = strName.Substring(pref_p.Length+3, 2);
			vec.x = int.Parse(strAreaNo);
			vec.y = int.Parse(strPieceNo);
		}else if( strName.Substring(0, pref_f.Length) == pref_f ){
			string strAreaNo = strName.Substring(pref_f.Length, 2);
			vec.x = int.Parse(strAreaNo);
			vec.y = 100;
		}
		
		return vec;
	}
	
	public GameObject GetHitPiece(){
		Vector3 touchPos = new Vector3(TouchEX.GetPos(0).x, TouchEX.GetPos(0).y, 0);
		Ray ray = cameraMain.ScreenPointToRay(touchPos);
		
		Debug.DrawRay(ray.origin, ray.direction * 100, Color.yellow);
		
		// The first hit whose sampled pixel passes the alpha test is returned, and the rest are
		// ignored.
		RaycastHit[] raycastHits = Physics.RaycastAll(ray, 100); 
		foreach(RaycastHit hit in raycastHits) {
			string strName = hit.collider.gameObject.name;
			if (strName.Length < pref.Length) {
				continue;
			}
			if( strName.Substring(0, pref.Length) != pref ){
				continue;
			}
			
			// The hit point goes into the collider's local space, which this code treats as
			// centered with a unit range of -0.5 to 0.5.
			Vector3 pos = hit.collider.transform.worldToLocalMatrix.MultiplyPoint(hit.point); 
			
			UISprite com = hit.collider.GetComponent<UISprite>();
	        if(com) {
	            Texture tex = com.mainTexture;
	            Texture2D tex2D = (Texture2D)tex;
	            // Pixel coordinates make spr.outer a pixel rectangle inside the atlas texture.
	            com.atlas.coordinates = UIAtlas.Coordinates.Pixels;
	            UIAtlas.Sprite spr = com.atlas.GetSprite(com.spriteName);
	    
	            // For example, pos.x=0 samples the horizontal center, outer.x + 0.5*width. Y is
	            // flipped against tex.height because GetPixel counts rows from the bottom.
	            float px = spr.outer.x + (0.5f + pos.x) * spr.outer.width;
	            float py = tex.height - (spr.outer.y + (0.5f - pos.y) * spr.outer.height);
	    
	            Color col = tex2D.GetPixel((int)px, (int)py);
	            // Pixels with alpha at or below 0.5 are treated as empty, so the raycast moves on
	            // to the next hit.
	            if (col.a > 0.5f) {
	            	if (TapSE != null) {
						NGUITools.PlaySound(TapSE);
					}
					if (OpenSE != null) {
						NGUITools.PlaySound(OpenSE);
					}	            	
	            	return hit.collider.gameObject;
	            }
	        }
		}
		return null;
	}
}
