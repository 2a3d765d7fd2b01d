using UnityEngine;
using System.Collections;

public class DramevioLogo : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Started by name, so renaming Wait means changing this string too.
		StartCoroutine("Wait");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private IEnumerator Wait()
	{
		// 2秒表示させる
		yield return new WaitForSeconds(2.0f);
		SeqList.Title.EntryLoading(true);
	}
}
