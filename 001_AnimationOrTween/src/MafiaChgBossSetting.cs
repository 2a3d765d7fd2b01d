/*
 * Lists every family member except the current user as candidates for a boss takeover. The list is
 * rebuilt when the in/out panel turns on and cleared when it turns off. Members are shown in the
 * order returned by sortedIndexFamily(0). Each row is a copy of a template, stacked 200 units
 * apart under the scroll root.
 */
using UnityEngine;

public class MafiaChgBossSetting : MonoBehaviour
{
    public DB_MafiaState dbMafiaState;
    public MafiaFamilyInfoDownloadSub dbMafiaSub;

    public GameObject goMemberTemplate;
    public GameObject goPanelsRool;

    public UILabel labelMafiaName;
    // Use this for initialization
    void Start()
    {
        dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
		dbMafiaSub = GameObject.Find ("MafiaState").GetComponent<MafiaFamilyInfoDownloadSub>();
    }

    // Update is called once per frame
    void Update()
    {

    }

	void OnIOPOn()
	{
		CreatePanel ();
	}

	void OnIOPOff()
	{
		DeletePanel ();
	}

    public void CreatePanel()
    {
        // The header fills the localized text with the family name.
        labelMafiaName.text = string.Format(Localize.GetString("MN_BossTakeOverText02"), dbMafiaState.myMafia.m_Name);
		
        // Old rows are removed first, so reopening the panel does not duplicate entries.
        DeletePanel();

		int familyNum = dbMafiaState.myMafia.m_FamilyNum;
		// The sorted array must hold at least familyNum entries, and each entry is an index into
		// myMafiaMember.
		int[] sortedIndex = dbMafiaSub.sortedIndexFamily(0);
		int count = 0;
        for (int i = 0; i < familyNum; i++)
        {
			int index = sortedIndex[i];
            // 首領以外を表示
			if (index == dbMafiaState.m_myIndex)
            {
                continue;
            }

            GameObject goTmp = Instantiate(goMemberTemplate) as GameObject;
            goTmp.transform.parent = goPanelsRool.transform;
            goTmp.transform.localScale = Vector3.one;
            goTmp.transform.localPosition = new Vector3(0f, -count * 200, 0f);

            MafiaFamilyOne mo = goTmp.GetComponent<MafiaFamilyOne>();
            if (mo)
            {
				// index is the member array slot, while i is the position in sorted order.
				mo.Init (index, 1, i, 
				         dbMafiaState.myMafiaMember [index].m_Lv, 
				         dbMafiaState.myMafiaMember [index].m_MP, 
				         dbMafiaState.myMafiaMember [index].m_Atk, 
				         dbMafiaState.myMafiaMember [index].m_Def, 
				         dbMafiaState.myMafiaMember [index].m_Name, 
				         dbMafiaState.myMafiaMember [index].m_PostName, 
				         dbMafiaState.myMafiaMember [index].m_BestUnit, false, 1);
            }

            ++count;
        }
    }

    public void DeletePanel()
    {
        // Destroy takes effect at the end of the frame, so the old children still exist for the
        // rest of the current frame.
        foreach (Transform child in goPanelsRool.transform)
        {
            Destroy(child.gameObject);
        }
    }
}
