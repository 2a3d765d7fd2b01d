using UnityEngine;

public class Unit3dIcon : MonoBehaviour {

	public int type;
	public int id;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Finds the manager by name on every click and hover, so it must exist in the scene.
	/// </summary>
	void OnClick()
	{
		GameObject.Find("FormationEditManagerMain").GetComponent<FormationEditManagerMain>().OnUnit3DIcon(type, id);
	}
	void OnHover(bool isOver)
	{
		GameObject.Find("FormationEditManagerMain").GetComponent<FormationEditManagerMain>().OnHover3DIcon(type, id, isOver);
	}
}
