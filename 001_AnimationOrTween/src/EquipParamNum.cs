/*
 * Writes a value and its signed change into child labels that are found by name on every call. A
 * positive diff shows its number in an NGUI color tag with the up arrow, a negative diff (which
 * keeps its minus sign) shows the down arrow, and zero hides the arrow and blanks the label.
 */
using UnityEngine;

public class EquipParamNum : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void SetAvatarParam(int num, int diff)
    {
        UILabel landNum = this.transform.FindChild("Num1").GetComponent<UILabel>();
        UILabel landAdd = this.transform.FindChild("Num_Up").GetComponent<UILabel>();
        UISprite arrow = this.transform.FindChild("SlicedSprite (Unit_Parameter_Up)").GetComponent<UISprite>();
        landNum.text = num.ToString();
        if (diff > 0)
        {
            landAdd.text = "[FF1E00]" + diff.ToString();
            arrow.enabled = true;
            arrow.spriteName = "Unit_Parameter_Up";
        }
        else if (diff < 0)
        {
            landAdd.text = "[0089FF]" + diff.ToString();
            arrow.enabled = true;
            arrow.spriteName = "Unit_Parameter_Down";
        }
        else
        {
            arrow.enabled = false;
            landAdd.text = " ";
        }
    }
}
