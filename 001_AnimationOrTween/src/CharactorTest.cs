/*
 * Spawns one test character from Resources under this object on Start, picking the prefab by
 * charaId and the facing by dir.
 */
using UnityEngine;

public class CharactorTest : MonoBehaviour {
    public enum E_CharaDir
    {
        eCharaDir_Front = 0,
        eCharaDir_Right = 1,
        eCharaDir_Back  = 2,
        eCharaDir_Left  = 3,
    }
    public int charaId = 0;
    protected int Id;
    public E_CharaDir dir = 0;
    protected bool isMoved = false;
    protected bool isAction = false;

    protected float count = 0.0f;
    protected int movex;
    protected int movey;
    protected int attackx;
    protected int attacky;

    protected void Init()
    {
        // charaId indexes this two-entry table, so only 0 and 1 are valid.
        string[] charaResource  = new string[] {"U_RWarrior00/U_RWarrior00",
                                              "U_LFighter00/U_LFighter00"};
        // Skipped when a child already exists, so calling Init again adds no second model.
        if (transform.childCount == 0)
        { 
            GameObject prefab = (GameObject)Instantiate(Resources.Load(charaResource[charaId])); 
            prefab.transform.parent = transform;
            prefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            prefab.transform.localPosition = new Vector3(0, 0, 0);

            // The yaw is dir times 90: Right (1) gives 90 degrees, Back (2) gives 180 and Left (3)
            // gives 270.
            transform.eulerAngles = new Vector3(0, (int)dir * 90, 0);
            gameObject.name = "TestUnit";
        }
    }
    void Start ()
    {
        Init();
	}
	
    void Update ()
    {
	}
}
