/*
 * Holds one static copy of an avatar's appearance IDs, overwritten by each SetSavedAvatarModel
 * call, which then runs the optional callback.
 */
using UnityEngine;

// 保存済みのアバターの見た目 (編集前に戻す時などに使う)
public static class SavedAvatarModel
{
	public static AvaterModel.eGender genderId;
	public static int skinId;
	public static int eyeId;
	public static int hairModel;
	public static int hairColor;
	public static int faceId;
	public static int clothId;
	public static int weaponId;
	public static int bouguId;

	// model の見た目を保存する. onSaved があれば保存後に呼ぶ
	public static void SetSavedAvatarModel(AvaterModel model, System.Action onSaved)
	{
		// Copies every field before onSaved runs, so the callback reads the new values.
		genderId = model.genderId;
		skinId = model.skinId;
		eyeId = model.eyeId;
		hairModel = model.hairModel;
		hairColor = model.hairColor;
		faceId = model.faceId;
		clothId = model.clothId;
		weaponId = model.weaponId;
		bouguId = model.bouguId;
		if (onSaved != null) {
			onSaved();
		}
	}
}
