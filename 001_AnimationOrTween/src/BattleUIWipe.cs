using UnityEngine;

public class BattleUIWipe : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Both handlers are empty, so calling them has no effect.
	/// </summary>
	public void OnEnemyUnitChange()
	{
	}
	
	public void OnPlayerUnitChange()
	{
	}


}
