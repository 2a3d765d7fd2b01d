using UnityEngine;

public class RankingPageBtn : MonoBehaviour {
	/// <summary>
	/// Set by setPageBtn and read by RankingMover when the button is clicked.
	/// </summary>
	public int pageNum;
	
	// Use this for initialization
	void Start () {
	
	}
		 
	// Update is called once per frame
	void Update () {
	
	}
}
