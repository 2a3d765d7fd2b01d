/*
 * Turns the back button on or off by enabling its collider and moving its sprite to depth 5 or -1.
 */
using UnityEngine;

public class RankingBackBtn : MonoBehaviour
{
    public BoxCollider bCollider;

    public void Active()
    {
        bCollider.enabled = true;
        gameObject.GetComponent<UISlicedSprite>().depth = 5;
    }

    public void nonActive()
    {
        bCollider.enabled = false;
        gameObject.GetComponent<UISlicedSprite>().depth = -1;
    }
}
