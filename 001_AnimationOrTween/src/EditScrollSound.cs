/*
 * Plays a click sound while a panel scrolls. Each frame it compares the panel's local position
 * with the previous frame's, and a jump of more than 10 units on x or y schedules play 0.075 s
 * later. A call is only scheduled when none is pending, so a fast scroll gives at most one click
 * per 0.075 s.
 */
using UnityEngine;

public class EditScrollSound : MonoBehaviour
{
    public AudioClip clip;

    public GameObject panelObj;

    private Vector3 befPanelPos;//パネルの移動する前の座標
    private Vector3 lastPanelPos;//取得した座標を格納する変数
    private bool isMove;

    void Start()
    {
        // With no panel assigned, the parent object is watched.
        if (this.panelObj == null)
        {
            this.panelObj = this.transform.parent.gameObject;
        }
        this.befPanelPos = this.panelObj.transform.localPosition;
    }

    void Update()
    {
        this.lastPanelPos = this.befPanelPos;
        this.isMove = (this.befPanelPos == this.panelObj.transform.localPosition) ? false : true;
        this.befPanelPos = this.panelObj.transform.localPosition;
        
        // Previous position minus current position, so a positive y means the panel moved down.
        Vector3 gap = this.lastPanelPos - this.befPanelPos;
        
        // 下に移動
        if(gap.y > 10)
        {
            gap = Vector3.zero;
            if (!this.IsInvoking("play"))
            {
                this.Invoke("play",0.075f);
            }
        }
        // 上に移動
        if (gap.y < -10)
        {
            gap = Vector3.zero;
            if (!this.IsInvoking("play"))
            {
                this.Invoke("play", 0.075f);
            }
        }
        // 左に移動
        if (gap.x > 10)
        {
            gap = Vector3.zero;
            if (!this.IsInvoking("play"))
            {
                this.Invoke("play", 0.075f);
            }
        }
        // 右に移動
        if (gap.x < -10)
        {
            gap = Vector3.zero;
            if (!this.IsInvoking("play"))
            {
                this.Invoke("play", 0.075f);
            }
        }
    }

    void play() {
        // Plays only if the panel moved in the latest frame before the delayed call fires.
        if (this.isMove)
        {
            NGUITools.PlaySound(this.clip);
        }
    }
}
