/*
 * Static helpers that set the active flag on every descendant of an object, given by name or as a
 * Transform, and report whether an object is active. Only the children and their subtrees are
 * switched, not the named or passed object itself.
 */
using UnityEngine;

namespace js{
	public class JS_VisibleCtrl : MonoBehaviour {
		public  static void  Disable(string name){
		    GameObject obj = GameObject.Find(name);
		    if(obj){
		        for(int i=0;i<obj.transform.GetChildCount();++i){
		            Transform ct = obj.transform.GetChild(i);
		            // Recurses first, so the deepest children are switched before their parents.
		            Disable(ct);
		            if(ct){
		                ct.gameObject.active = false;
		            }
		        }
		    }
		}

		public  static void  Disable(Transform trans){
		    for(int i=0;i<trans.GetChildCount();++i){
		        Transform ct = trans.GetChild(i);
		        Disable(ct);
		        if(ct){
		            ct.gameObject.active = false;
		        }
		    }
		}

		public  static void  Enable(string name){
		    GameObject obj = GameObject.Find(name);
		    if(obj){
		        for(int i=0;i<obj.transform.GetChildCount();++i){
		            Transform ct = obj.transform.GetChild(i);
		            Enable(ct);
		            if(ct){
		                ct.gameObject.active = true;
		            }
		        }
		    }
		}

		public  static void  Enable(Transform trans){
		    for(int i=0;i<trans.GetChildCount();++i){
		        Transform ct = trans.GetChild(i);
		        Enable(ct);
		        if(ct){
		            ct.gameObject.active = true;
		        }
		    }
		}

		public  static bool  IsVisible(string name){
		    GameObject obj = GameObject.Find(name);
		    if(obj){
		        // A name that finds no object reports false, the same as an inactive object.
		        return obj.active;
		    }

		    return false;
		}

		public  static bool  IsVisible(GameObject obj){
		    if(obj){
		        return obj.active;
		    }

		    return false;
		}
	}
}
