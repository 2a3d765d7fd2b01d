using UnityEngine;

// 建設メニュー（子がカテゴリ毎のグループ、その子が施設カード：名前はカテゴリ番号／施設ID）
public class Build : MonoBehaviour
{
	public Camera uiCamera;
	public bool openInfo;		// 施設の解説を表示中

	// 施設カードの画面座標
	public static Vector3 GetPosHouse(int assetID, int houseType)
	{
		Build menu = FindObjectOfType(typeof(Build)) as Build;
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
}
