/*
 * Describes one sprite animation: up to ANIM_MAX cels, each with a sprite name and a display
 * length in frames.
 */
using UnityEngine;

/*
 * NGUIスプライトアニメのデータ（NGUItexAnim_*で中身を設定）
 */
public class NGUItexAnimData {
	public const int	ANIM_MAX = 16;						// コマ数の上限

	public int			animNum;							// コマ数
	public bool			isLoop;								// ループするか
	public string[]		sprName = new string[ANIM_MAX];		// コマごとのスプライト名
	public int[]		frame = new int[ANIM_MAX];			// コマごとの表示フレーム数
}
