/*
 * Behaviour whose Start, Update and click handler all have empty bodies.
 */
using UnityEngine;


public class MafiaMapBlock : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
		
	}

	void OnClick(){
		
	}
}
