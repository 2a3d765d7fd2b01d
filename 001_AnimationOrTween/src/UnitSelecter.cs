/*
 * Keeps one unit model under this object, built from the UnitPrefabList prefab picked by charaId,
 * and swaps it by prefab name through OnSelectionChange.
 */
using UnityEngine;

public class UnitSelecter : MonoBehaviour {

	public int charaId = 0;
	UnitPrefabList list = null; 
	GameObject[] unitPrefabs = null;

	GameObject model = null;


	void Awake() {
		list = FindObjectOfType(typeof( UnitPrefabList )) as UnitPrefabList;
		unitPrefabs = list.GetPrefabList();
	}

	// Use this for initialization
	protected void Init () {
		if( charaId >= 0 )
		{
			// Creates the model at this object's origin with unit scale and the parent's rotation,
			// then plays "idle"; a negative charaId creates nothing.
			model = Instantiate(unitPrefabs[charaId]) as GameObject;
			model.name = unitPrefabs[charaId].name;
			model.transform.parent = transform;
			model.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			model.transform.localPosition = new Vector3 (0f, 0f, 0f);

			model.transform.rotation = model.transform.parent.rotation;
			
			model.transform.animation.Play("idle");
		}
	}
	
	public void OnSelectionChange(string val)
	{
		list = FindObjectOfType(typeof( UnitPrefabList )) as UnitPrefabList;
		unitPrefabs = list.GetPrefabList();
		Debug.Log ("OnSelectionChange->"+val);
		
		if(transform.childCount != 0)
		{
			Destroy(model);
		}
		
		for(int i=0;i<unitPrefabs.Length;i++)
		{
			if(unitPrefabs[i].name == val)
			{
				charaId = i;
				Init ();
				break;
			}
		}
		// Reset after every call, so any later Init creates nothing; an unknown name leaves no
		// model at all.
		charaId = -1;
	}
	
	// Use this for initialization
	void Start () 
	{
		Init ();
	}
	
	// Update is called once per frame
	void Update () {

	}
}
