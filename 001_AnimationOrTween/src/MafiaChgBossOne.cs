using UnityEngine;

/// <summary>
/// Has no behaviour: Start, Update and Init(int) all have empty bodies.
/// </summary>
public class MafiaChgBossOne : MonoBehaviour {

    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    void Init (int id)
    {

    }
}
