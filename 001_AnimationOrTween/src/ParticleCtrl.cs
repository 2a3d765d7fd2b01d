/*
 * Plays a coin or XP pickup particle effect at a requested position: Draw moves the chosen
 * effect's object there and then starts its particle system.
 */
using UnityEngine;

public class ParticleCtrl : MonoBehaviour
{
	public const int TYPE_COIN = 0;
	public const int TYPE_XP   = 1;
	public ParticleSystem psResouceGetCoin;
	public ParticleSystem psResouceGetXp;
	public GameObject gobjResourceGetCoin;
	public GameObject gobjResourceGetXp;

	void Start()
	{	

	}

	void Update()
	{

	}

	/// <summary>
	/// Any type other than TYPE_COIN takes the XP branch; in both branches the effect sits 120
	/// units above glbPos.y, at z -800.
	/// </summary>
	public void Draw(int type , Vector2 glbPos)
	{
		// coin
		if(type == TYPE_COIN){
			gobjResourceGetCoin.transform.localPosition = new Vector3(glbPos.x ,  glbPos.y + 120f , -800f );
			psResouceGetCoin.Play();
			
		// XP
		}else{
			gobjResourceGetXp.transform.localPosition = new Vector3(glbPos.x , glbPos.y + 120f , -800f );
			psResouceGetXp.Play();
		}
	}
}
