/*
 * Lets the user pick one of three praise ratings and send it. setCheck stores the choice as 0, 1
 * or 2, or -1 for none, and shows the matching checkmark. It also greys out and denies the send
 * button while nothing is chosen. OnSend forwards the choice to the "iop_FList" object as
 * OnBossPraiseSend.
 */
using UnityEngine;

public class MafiaBossPraise : MonoBehaviour {

    GameObject gobjIOPFList;
    public GameObject buttonSend;
    public GameObject gobjCheckGreat;
    public GameObject gobjCheckGoog;
    public GameObject gobjCheckNormal;

    int checktype;

    // Use this for initialization
    void Start()
    {
        setCheck(-1);
    }
	
	// Update is called once per frame
	void Update () {
        // The target is looked up again every frame, so it is null while no object with that name
        // exists.
        gobjIOPFList = GameObject.Find("iop_FList");
    }

    void OnGreat()
    {
        setCheck(0);
    }

    void OnGood()
    {
        setCheck(1);
    }

    void OnNormal()
    {
        setCheck(2);
    }

    void setCheck(int type)
    {
        CommonButtonCopier buttonSendImg = buttonSend.GetComponent<CommonButtonCopier>();
        MenuUIButtonColor uiSendBtn = buttonSend.GetComponent<MenuUIButtonColor>();

        // -1 is the cleared state, set on Start and on every OnInStart so an earlier choice does
        // not carry over.
        if(type == -1) {
            uiSendBtn.deny = true;
            buttonSendImg.SetColor(true);
        }
        else {
            uiSendBtn.deny = false;
            buttonSendImg.SetColor(false);
        }

        checktype = type;
        gobjCheckGreat.active = (type == 0);
        gobjCheckGoog.active = (type == 1);
        gobjCheckNormal.active = (type == 2);
    }

    void OnInStart()
    {
        setCheck(-1);
    }

    void OnSend()
    {
        // Without a choice, sending does nothing.
        if (checktype < 0)
        {
            return;
        }

        gobjIOPFList.SendMessage("OnBossPraiseSend", checktype);        
    }
}
