using UnityEngine;


public class animTest : MonoBehaviour {

	public GameObject                   gobjParent;
	NGUItexAnim                         texAnim;

	// Use this for initialization
	void Start ()
	{
		// GetComponentInChildren also checks gobjParent itself and takes the first NGUItexAnim
		// found, then starts the Mb_01 loop on it.
		this.texAnim = this.gobjParent.GetComponentInChildren<NGUItexAnim>();
		this.texAnim.SetAnim( NGUItexAnim_Mb_01.animData);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
