/*
 * Click handler shared by every ranking-screen button. Awake finds the GameObject's name in
 * btnName and installs the lambda at the same index, and each handler forwards to the RankingMover
 * instance. The static endRanking is shared by all buttons and makes every handler return at once
 * when set. The per-button isUsed flag lets banner, back, close and category buttons act only
 * once, while page buttons can be pressed repeatedly.
 */
using UnityEngine;

public class RankingBtn : MonoBehaviour
{
    /// <summary>
    /// Cleared by the first accepted click of a guarded button; later clicks on that button are
    /// ignored until it is set true again.
    /// </summary>
    public bool isUsed = true;

    private static bool endRanking = false;

    private UIEventListener comp;

    private RankingMover rMov;

    /// <summary>
    /// The order must match the action array in Awake, since a name's index picks its handler.
    /// </summary>
    private static string[] btnName = new string[]{
		"Banner0","Banner1","Banner2","BackButton","CloseButton","Category0","Category1",
		"PageBtn0","PageBtn1","PageBtn2","PageBtn3","PageBtn4","PageBtnL","PageBtnR"
	};

    void Awake()
    {
        UIEventListener.VoidDelegate[] action = new UIEventListener.VoidDelegate[]{
			(go) => {OnClickBanner0();},
			(go) => {OnClickBanner1();},
			(go) => {OnClickBanner2();},
			(go) => {OnClickBackButton();},
			(go) => {OnClickCloseButton();},
			(go) => {OnClickCategory0();},
			(go) => {OnClickCategory1();},
			(go) => {OnClickPageBtn0();},
			(go) => {OnClickPageBtn1();},
			(go) => {OnClickPageBtn2();},
			(go) => {OnClickPageBtn3();},
			(go) => {OnClickPageBtn4();},
			(go) => {OnClickPageBtnL();},
			(go) => {OnClickPageBtnR();}
		};

        // Linear search for the object's name; for example, "PageBtnL" stops at index 12 and gets
        // OnClickPageBtnL.
        int no = 0;
        foreach (string s in btnName)
        {
            if (s == name)
            {
                break;
            }
            no++;
        }

        comp = GetComponent<UIEventListener>();
        comp.onClick = action[no];
        // Fetched once here, so every handler uses the instance that existed at Awake time.
        rMov = RankingMover.GetInstance();
    }

    private void OnClickBanner0()
    {
        if (endRanking)
        {
            return;
        }
        if (!isUsed)
        {
            return;
        }
        rMov.OnclicBanner0();
        isUsed = false;
    }

    private void OnClickBanner1()
    {
        if (endRanking)
        {
            return;
        }
        if (!isUsed)
        {
            return;
        }
        rMov.OnclicBanner1();
        isUsed = false;
    }

    private void OnClickBanner2()
    {
        if (endRanking)
        {
            return;
        }
        if (!isUsed)
        {
            return;
        }
        rMov.OnclicBanner2();
        isUsed = false;
    }

    private void OnClickBackButton()
    {
        if (endRanking)
        {
            return;
        }
        if (!isUsed)
        {
            return;
        }
        rMov.OnclicBackBtn();
        isUsed = false;
    }

    private void OnClickCloseButton()
    {
        if (endRanking)
        {
            return;
        }
        if (!isUsed)
        {
            return;
        }
        // Cleared before the loading call, while the other guarded handlers clear it after
        // forwarding.
        isUsed = false;
        SeqList.MafiaLeague.EntryLoading(true);
    }

    private void OnClickCategory0()
    {
        if (endRanking)
        {
            return;
        }
        if (!isUsed)
        {
            return;
        }
        rMov.OnclicCategory0();
        isUsed = false;
    }

    private void OnClickCategory1()
    {
        if (endRanking)
        {
            return;
        }
        if (!isUsed)
        {
            return;
        }
        rMov.OnclicCategory1();
        isUsed = false;
    }

    private void OnClickPageBtn0()
    {
        if (endRanking)
        {
            return;
        }
        // Page buttons are not checked against isUsed, so each click forwards.
        rMov.OnclicPageBtn0();
    }

    private void OnClickPageBtn1()
    {
        if (endRanking)
        {
            return;
        }
        rMov.OnclicPageBtn1();
    }

    private void OnClickPageBtn2()
    {
        if (endRanking)
        {
            return;
        }
        rMov.OnclicPageBtn2();
    }

    private void OnClickPageBtn3()
    {
        if (endRanking)
        {
            return;
        }
        rMov.OnclicPageBtn3();
    }

    private void OnClickPageBtn4()
    {
        if (endRanking)
        {
            return;
        }
        rMov.OnclicPageBtn4();
    }

    private void OnClickPageBtnL()
    {
        if (endRanking)
        {
            return;
        }
        rMov.OnclicPageBtnL();
    }

    private void OnClickPageBtnR()
    {
        if (endRanking)
        {
            return;
        }
        rMov.OnclicPageBtnR();
    }
}
