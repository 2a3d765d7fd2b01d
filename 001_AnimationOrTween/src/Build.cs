/*
 * Handles the build menu's buttons: a card's name is read as the facility ID, and choosing a card
 * closes the menu and starts placing that facility on the map. The info button remembers its card
 * so the info panel's use button places the same one.
 */
using UnityEngine;

// 建設メニュー（子がカテゴリ毎のグループ、その子が施設カード：名前はカテゴリ番号／施設ID）
// カードの「つかう」ですぐ置く場所を選ぶ。カードの解説ボタンは解説 (info) を開き、その「つかう」で同じく置く
public class Build : MonoBehaviour
{
	public Camera uiCamera;
	public GameObject info;		// 施設の解説
	public bool openInfo;		// 施設の解説を表示中

	private GameObject infoCard;

	// 施設カードの画面座標
	public static Vector3 GetPosHouse(int assetID, int houseType)
	{
		Build menu = FindObjectOfType(typeof(Build)) as Build;
		// Looks up the card at child path category/ID, e.g. "2/105".
		return menu.uiCamera.WorldToScreenPoint(menu.transform.FindChild(houseType + "/" + assetID).position);
	}

	// 施設カードを押した : メニューを閉じて、街で置く場所を選ぶ (足りない分はワインの数)
	void PushCard(GameObject card)
	{
		int assetID = int.Parse(card.name);
		MapPlant mapPlant = MapPlant.GetInstance();
		MapDef.needWineNum = mapPlant.GetNeedBillingItemNum(assetID);
		MapDef.gameUImode = MapDef.GAME_UI_MODE_MOVEPLANT;
		MenuCommon.CloseHUDMenu();
		mapPlant.BuildNewPlant(assetID);
	}

	// 閉じるボタン : 街に戻る
	void PushClose(GameObject button)
	{
		MapDef.gameUImode = MapDef.UIMODE_MAP;
	}

	// カードの解説ボタン
	void PushInfo(GameObject button)
	{
		// PushInfoUse and SetInfo read this card, so this must run first.
		infoCard = button.transform.parent.gameObject;
		SetInfo(true, Tutorial.PUSH_BUILD_CARD);
	}

	// 解説の「つかう」
	void PushInfoUse(GameObject button)
	{
		SetInfo(false, Tutorial.PUSH_BUILD_INFO);
		PushCard(infoCard);
	}

	private void SetInfo(bool open, int tutorialCond)
	{
		openInfo = open;
		info.SetActiveRecursively(open);
		Tutorial t = Tutorial.GetInstance();
		if (t != null) t.ClearCheck(tutorialCond, int.Parse(infoCard.name));
	}
}
