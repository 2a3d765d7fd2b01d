/*
 * Shows or hides parts of the ranking board according to RankingMover's mode.
 */
using UnityEngine;

public class RankingBoad : MonoBehaviour
{
    public GameObject ScrollItem;
    public GameObject RankingSwitch;
    public RankingMover rMov;

    // Use this for initialization
    void Start()
    {
    }


    public void Active()
    {
        // Only mode 0 shows RankingSwitch; modes 1 and 2 hide it, and any other mode leaves it as
        // it is.
        switch (rMov.mode)
        {
            case 0:
                RankingSwitch.SetActiveRecursively(true);
                break;

            case 1:
                RankingSwitch.SetActiveRecursively(false);
                break;

            case 2:
                RankingSwitch.SetActiveRecursively(false);
                break;
        }
    }

    public void nonActive()
    {
        ScrollItem.SetActiveRecursively(false);
    }
}
