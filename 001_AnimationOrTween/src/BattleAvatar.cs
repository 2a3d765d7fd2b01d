/*
 * Sets up one battle side's fighter as a coroutine: it always adds a BattleUnit, and for a boss
 * initializes it from enemy info and stops there. Otherwise it fills the child AvaterModel from
 * the player's saved look or the mafia opponent's status, waits for the model to rebuild, then
 * gives the model's animation root to the BattleUnit.
 */
using UnityEngine;
using System.Collections;

// バトルのアバター (敵はマフィアリーグならアバター, それ以外はボスユニット)
public class BattleAvatar : MonoBehaviour
{
	public BattleField.eSide	side;
	[System.NonSerialized]
	public BattleUnit			battleUnit;
	[System.NonSerialized]
	public AvaterModel			avaterModel;
	public int					weaponId;		// 装備中の武器ID
	public int					bouguId;		// 装備中の防具ID (-1:なし)

	public IEnumerator Init(BattleField.eSide side, BattleUnitData.eUnitType unitType = BattleUnitData.eUnitType.Avater)
	{
		this.side = side;
		battleUnit = gameObject.AddComponent<BattleUnit>();
		if (unitType == BattleUnitData.eUnitType.Boss) {
			yield return StartCoroutine(battleUnit.InitBossUnit(BattleDBEnemyInfo.GetInstance()));
			yield break;
		}

		avaterModel = GetComponentInChildren<AvaterModel>();
		if (side == BattleField.eSide.Player) {
			GameResData.AvaterData data = GameResData.avaterData;
			SetModel((int)data.genderId, data.skinId, data.eyeId, data.hairId, data.faceId, data.clothId, data.weaponId, data.bouguId);
		} else {
			DB_MafiaState.MafiaUserStatus status = BattleEntrance.GetMafiaUserStatus();
			SetModel(status.m_genderId, status.m_skinId, status.m_eyeId, status.m_hairId, status.m_faceId, status.m_clothId, status.m_weaponId, status.m_bouguId);
		}
		yield return StartCoroutine(avaterModel.OnSelectionChange());

		battleUnit.goModel = avaterModel.animationRoot.gameObject;
		battleUnit.InitAvatar(this);
	}

	private void SetModel(int gender, int skin, int eye, int hair, int face, int cloth, int weapon, int bougu)
	{
		weaponId = weapon;
		bouguId = bougu;
		// Gender 0 becomes model gender 0, any other value 1.
		avaterModel.genderId = (AvaterModel.eGender)((gender == 0) ? 0 : 1);
		avaterModel.skinId = skin;
		avaterModel.eyeId = eye;
		// One hair value holds both color and model: 12 gives color 2 and model 2.
		avaterModel.hairColor = hair % 5;
		avaterModel.hairModel = hair / 5;
		avaterModel.faceId = face;
		avaterModel.clothId = cloth;
		// weaponId and bouguId keep the item ids; the model gets ids mapped from them.
		avaterModel.weaponId = ItemDataForAvater.getWeaponModel(weapon);
		avaterModel.bouguId = ItemDataForAvater.getArmorModel(bougu, (gender == 0) ? eAvaterGender.Male : eAvaterGender.Female);
	}
}
