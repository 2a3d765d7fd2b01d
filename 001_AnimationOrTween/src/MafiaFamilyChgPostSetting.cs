/*
 * Shows one member's current post and the posts that still have openings, so a post can be awarded
 * or revoked. CreatePanel stores the member index and queues step 11. The next Update then opens
 * the dialog, clears old rows, fills the current-post row and adds a row for each post whose
 * m_restnum is above 0. Row buttons call back OnChgPostOne or OnRemovePost, which forward to a
 * configurable object and method name.
 */
using UnityEngine;

public class MafiaFamilyChgPostSetting : MonoBehaviour
{
    public DB_MafiaState dbMafiaState;
    public GameObject gobjPostOneTemplate;
    public Transform panelRoot;
    public DialogInOut me;
    public GameObject gobjNowPost;
    public GameObject SendMessageObj;
    public string SendFuncChgPost;
    public string SendFuncRemovePost;

    int indexMember;

    /// <summary>
    /// Step values: 0 idle, 10 a one-frame delay before 11, 11 build the panel and return to idle.
    /// </summary>
    int step;
	// Use this for initialization
	void Start () {
        dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();

        step = 0;
	}
	
	// Update is called once per frame
	void Update () {
        switch (step)
        {
            case 0:
                break;
            case 10:

                step = 11;
                break;
            case 11:
                me.InStart();
                DeletePanel();

                MafiaPostOne mofa = gobjNowPost.GetComponent<MafiaPostOne>();
                int postid = dbMafiaState.myMafiaMember[indexMember].m_Post;
                int index = dbMafiaState.GetMyMafiaPostIndexOfID(postid);
                // A negative index means the member's post ID is not in the family post list, so
                // the row shows the no-title text with no button. Otherwise it shows the current
                // post with a Revoke button.
                if (index >= 0)
                {
                    mofa.Init(indexMember, 0, dbMafiaState.myMafiaPosts[index].displayName, dbMafiaState.myMafiaPosts[index].informationText,
                        1, MafiaPostOne.eButtonType.Revoke);
                }
                else
                {
                    mofa.Init(indexMember, 0, Localize.GetString("MN_PostNoTitle"), string.Empty,
                        0, MafiaPostOne.eButtonType.Non);
                }
                int count = 0;
                // Only posts with openings left get a row, and count stacks those rows 135 units
                // apart with no gaps. For example, rest counts 2, 0 and 1 give rows for posts 0
                // and 2 at y 0 and -135.
                for (int i = 0; i < dbMafiaState.myMafiaPostNum; ++i)
                {
                    Debug.Log(dbMafiaState.myMafiaPosts[i].displayName + dbMafiaState.myMafiaPosts[i].m_restnum.ToString());
                    if (dbMafiaState.myMafiaPosts[i].m_restnum > 0)
                    {
                        GameObject goTmp = Instantiate(gobjPostOneTemplate) as GameObject;
                        goTmp.transform.parent = panelRoot.transform;
                        goTmp.transform.localScale = Vector3.one;
                        goTmp.transform.localPosition = new Vector3(0f, -count * 135, 0f);
                        mofa = goTmp.GetComponent<MafiaPostOne>();
                        if (mofa)
                        {
                            // Award rows pass the post's array index i as the id, while the
                            // current-post row passes the member index.
                            mofa.Init(i, 0, dbMafiaState.myMafiaPosts[i].displayName, dbMafiaState.myMafiaPosts[i].informationText,
                                dbMafiaState.myMafiaPosts[i].m_restnum, MafiaPostOne.eButtonType.Award);
                        }
                        
                        ++count;
                    }
                }
                step = 0;
                break;
        }
	}

    void OnIOPOn()
    {
    }

    void OnIOPOff()
    {
        DeletePanel();
    }


    public void CreatePanel(int _memberid)
    {
        indexMember = _memberid;
        step = 11;
    }
    public void DeletePanel()
    {
        foreach (Transform child in panelRoot.transform)
        {
            Destroy(child.gameObject);
        }
    }

    // サブ側にメッセージを送信
    void OnChgPostOne(int id)
    {
        Debug.Log("OnChgPostOne" + id.ToString());
        // The message is forwarded only when both a target object and a method name are set;
        // otherwise the call does nothing.
        if (SendMessageObj != null && !string.IsNullOrEmpty(SendFuncChgPost))
        {
            SendMessageObj.SendMessage(SendFuncChgPost, id);
        }
    }

    // サブ側にメッセージを送信
    void OnRemovePost()
    {
        if (SendMessageObj != null && !string.IsNullOrEmpty(SendFuncRemovePost))
        {
            SendMessageObj.SendMessage(SendFuncRemovePost);
        }
    }
}
