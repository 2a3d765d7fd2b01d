/*
 * Places an effect at the target, turned the way the attacker faces. Update then adds frame time
 * and destroys the object once lifeTime seconds have passed.
 */
using UnityEngine;

// 攻撃のヒットエフェクト: 攻撃対象の位置に出て, 再生し終えたら消える
public class EffectCombine : MonoBehaviour
{
	public float lifeTime = 1.0f;	// 再生時間(秒)
	private float time;

	public void Init(Transform attacker, Transform target)
	{
		transform.position = target.position;
		transform.rotation = attacker.rotation;
		time = 0f;
	}

	void Update()
	{
		time += Time.deltaTime;
		if (time >= lifeTime) {
			Destroy(gameObject);
		}
	}
}
