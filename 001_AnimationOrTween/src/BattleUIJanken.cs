/*
 * Runs the three-way weapon choice panel. OnSelectable shows it and enables the icon colliders,
 * and OnClickChild reports the clicked icon's weapon type to the battle manager and hides the
 * panel. Icons are indexed by the integer value of BattleDef.eWeaponType, so goIcons[i] must hold
 * the icon for weapon type i.
 */
using UnityEngine;

public class BattleUIJanken : MonoBehaviour
{
    public BattleManager battleMgr;

    public GameObject[] goIcons;
    public GameObject[] goSelectFrames;
    public GameObject[] goIconBases;
    public GameObject[] goYajirushi;

    public GameObject goBase;
    public AudioSE audioSE;

    void Awake()
    {
        // When no icons are assigned, they are found among child sprites by name: AttributeR is
        // Ran, AttributeS is Sha and AttributeH is Baku.
        if (goIcons == null)
        {
            goIcons = new GameObject[3];
            UISlicedSprite[] uiSprs = transform.GetComponentsInChildren<UISlicedSprite>();
            foreach (UISlicedSprite uiSpr in uiSprs)
            {
                if (uiSpr.spriteName.Contains("AttributeR"))
                    goIcons[(int)BattleDef.eWeaponType.Ran] = uiSpr.gameObject;
                else if (uiSpr.spriteName.Contains("AttributeS"))
                    goIcons[(int)BattleDef.eWeaponType.Sha] = uiSpr.gameObject;
                else if (uiSpr.spriteName.Contains("AttributeH"))
                    goIcons[(int)BattleDef.eWeaponType.Baku] = uiSpr.gameObject;
            }
        }

        // Zeroes x and y but keeps z, and the panel starts hidden until OnSelectable.
        transform.localPosition = new Vector3(0, 0, (float)(transform.localPosition.z));
        gameObject.SetActiveRecursively(false);
        audioSE = AudioSE.GetInstance();
    }

    public void StartBeforeSelectIn()
    {
        foreach (GameObject go in goIcons)
        {
            go.active = false;
            go.collider.enabled = false;
        }
        foreach (GameObject go in goSelectFrames)
        {
            go.active = false;
        }
        foreach (GameObject go in goIconBases)
        {
            go.active = false;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnSelectable()
    {
        // Activating the whole hierarchy also turns back on the icons, frames and bases that
        // StartBeforeSelectIn hid.
        gameObject.SetActiveRecursively(true);

        for (int i = 0; i < goSelectFrames.Length; i++)
        {
            goSelectFrames[i].animation.Play();
        }

        goIcons[(int)BattleDef.eWeaponType.Ran].collider.enabled = true;
        goIcons[(int)BattleDef.eWeaponType.Sha].collider.enabled = true;
        goIcons[(int)BattleDef.eWeaponType.Baku].collider.enabled = true;
    }

    public void OnClickChild(GameObject go)
    {
        audioSE.Play(17);
        for (int i = 0; i < 3; i++)
        {
            // Every collider is switched off so no second choice can be made; a GameObject that
            // matches no icon reports nothing but still hides the panel.
            goIcons[i].collider.enabled = false;

            if (go == goIcons[i])
            {
                battleMgr.SetPlayerJanken((BattleDef.eWeaponType)i);
            }
        }

        gameObject.SetActiveRecursively(false);
    }

    internal void SetActiveIcon(bool state)
    {
        foreach (GameObject go in goIconBases)
        {
            go.active = state;
        }
        foreach (GameObject go in goIcons)
        {
            go.active = state;
        }
    }

    public void PlaySE_RotateCylinder()
    {
        // Plays sound 3 only when the battle manager and its audio are both present.
        if (battleMgr && battleMgr.audioSE)
            battleMgr.audioSE.Play(3);
    }
}
