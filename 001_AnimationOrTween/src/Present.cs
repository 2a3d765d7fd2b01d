/*
 * Drives the present screen. It loads localized text and wires the tab, close, get and get-all
 * buttons. It then downloads definitions, unopened presents and history through DB_Present in that
 * order, and builds one PresentItem row per present in two grids. The mode decides which grid,
 * count label, empty marker and get-all button are visible; SetMode switches it, and the Entry
 * methods refresh only what belongs to the current mode. gameObjectCollisionMask is switched on
 * before each server exchange and off after it. After a successful receive, both lists are
 * downloaded again and their rows destroyed and rebuilt.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class Present : MonoBehaviour
{
	public GameObject prefabPresentItem;

	public GameObject ItemGridUnopened;

	public GameObject ItemGridHistory;

	public DB_Present db_present;

	public GameObject ItemClipUnopened;

	public GameObject ItemClipHistory;

	public UIEventListener ButtonUnopenedUIEventListener;

	public UIEventListener ButtonHistoryUIEventListener;

	public UISlicedSprite ButtonUnopenedUISlicedSprite;

	public UISlicedSprite ButtonHistoryUISlicedSprite;

	public UILabel CountUnopenedUILabel;

	public UILabel CountHistoryUILabel;

	public GameObject TitleJP;

	public GameObject TitleEN;

	public UIEventListener ButtonCloseUIEventListener;

	public GameObject ItemUnopenedEmpty;

	public GameObject ItemHistoryEmpty;

	public UILabel UILabelButtonUnopened;

	public UILabel UILabelButtonHistory;

	public UILabel UILabelButtonGetAll;

	public UILabel UILabelMessage;

	public UILabel UILabelItemUnopenedEmpty;

	public UILabel UILabelItemHistoryEmpty;

	/// <summary>
	/// Starts as DUMMY, so the first SetMode(UNOPENED) in Start is not skipped by SetMode's
	/// same-mode check.
	/// </summary>
	private Present.Mode mMode = Present.Mode.DUMMY;

	public Dialog dialog;

	public Transform transformButtonGetAll;

	public UIEventListener uIEventListenerButtonGetAll;

	public enum Mode
	{
		UNOPENED,
		HISTORY,
		DUMMY
	}

	public GameObject gameObjectCollisionMask;

	public AudioSE audioSE;

	public AudioBGM audioBGM;

	public DB_ResourceData db_ResourceData;

	public CommonLoadingIndicatorController commonLoadingIndicatorController;

	public enum Type
	{
		NON,
		EXP,
		COIN,
		TG,
		SW,
		PS,
		VINTAGE_WINE,
		BP_RECOVERY,
		UNIT,
		WEAPON,
		ARMOR
	}

	private void Awake()
	{
		// Loaded in Awake so the strings are ready when Start reads them.
		Localize.Init();
		Localize.LoadFile("LocalizeText_Present");
	}

	private void Start()
	{
		this.audioBGM.Play(2);
		MenuTools.SetActive(this.TitleJP.transform, Define.language == 0);
		MenuTools.SetActive(this.TitleEN.transform, Define.language == 1);
		// Japanese labels are set directly; other languages pass these three button labels through
		// the auto-scaling helper.
		if (Define.language == 0)
		{
			this.UILabelButtonUnopened.text = Localize.GetString("PresentUnopened");
			this.UILabelButtonHistory.text = Localize.GetString("PresentRecord");
			this.UILabelButtonGetAll.text = Localize.GetString("PresentGetAll");
		}
		else
		{
			NGUICommon.SetStringWithScaleAuto_Font01(this.UILabelButtonUnopened, Localize.GetString("PresentUnopened"));
			NGUICommon.SetStringWithScaleAuto_Font01(this.UILabelButtonHistory, Localize.GetString("PresentRecord"));
			NGUICommon.SetStringWithScaleAuto_Font01(this.UILabelButtonGetAll, Localize.GetString("PresentGetAll"));
		}
		this.UILabelMessage.text = Localize.GetString("PresentWarning");
		this.UILabelItemUnopenedEmpty.text = Localize.GetString("PresentNotPresent");
		this.UILabelItemHistoryEmpty.text = Localize.GetString("PresentNotRecord");
		this.ButtonCloseUIEventListener.onClick = delegate(GameObject go)
		{
			base.StartCoroutine(this.OnClickButtonClose());
		};
		this.ButtonUnopenedUIEventListener.onClick = delegate(GameObject go)
		{
			this.OnClickButtonUnopened();
		};
		this.ButtonHistoryUIEventListener.onClick = delegate(GameObject go)
		{
			this.OnClickButtonHistory();
		};
		this.uIEventListenerButtonGetAll.onClick = delegate(GameObject go)
		{
			base.StartCoroutine(this.OnClickButtonGetAll());
		};
		// Runs before any data arrives, so the unopened list is still empty: the empty marker
		// shows and get-all hides until EntryItemUnopened updates them.
		this.SetMode(Present.Mode.UNOPENED);
		// The mask stays on until Start2 has built both lists.
		this.gameObjectCollisionMask.active = true;
		base.StartCoroutine(this.Start2());
	}

	private IEnumerator Start2()
	{
		Debug.Log("Start2 Statr");
		this.commonLoadingIndicatorController.Draw(true);
		// Definitions must load first, because each PresentItem looks up its name in
		// db_present.defines by rewardID.
		yield return base.StartCoroutine(this.db_present.DownDefine());
		// IsFinish is polled after each awaited request, because a retry from the error dialog
		// runs in coroutines the yield does not wait on.
		while (!this.db_present.IsFinish())
		{
			yield return 0;
		}
		yield return base.StartCoroutine(this.db_present.DownPresent(true));
		while (!this.db_present.IsFinish())
		{
			yield return 0;
		}
		yield return base.StartCoroutine(this.db_present.DownHistory());
		while (!this.db_present.IsFinish())
		{
			yield return 0;
		}
		this.EntryItemUnopened();
		this.EntryItemHistory();
		this.commonLoadingIndicatorController.Draw(false);
		this.gameObjectCollisionMask.active = false;
		Debug.Log("Start2 End");
		yield break;
	}

	private void Update()
	{
	}

	private void EntryItemUnopened()
	{
		// The reversed compare sorts newest first; with zero-padded yyyy-MM-dd HH:mm:ss strings,
		// text order matches time order.
		this.db_present.presents.Sort(delegate(DB_Present.Present x, DB_Present.Present y)
		{
			return string.Compare(y.distributionTime, x.distributionTime);
		});
		int num = 0;
		foreach (DB_Present.Present current in this.db_present.presents)
		{
			// Rows are named by position with three digits: Item000, Item001 and so on.
			GameObject gameObject = MenuTools.AddChild(this.ItemGridUnopened, this.prefabPresentItem, "Item" + num.ToString("D3"), false);
			if (gameObject != null)
			{
				PresentItem component = gameObject.GetComponent<PresentItem>();
				if (component != null)
				{
					// Each unopened row calls back into OnClickButtonGet with itself.
					component.Init(current, this.db_present, delegate(PresentItem item)
					{
						base.StartCoroutine(this.OnClickButtonGet(item));
					});
				}
			}
			num++;
		}
		// Asks the NGUI grid to lay out the newly added children.
		this.ItemGridUnopened.GetComponent<UIGrid>().repositionNow = true;
		// Shows the count followed by /200; for example, 7 presents give "7/200".
		this.CountUnopenedUILabel.text = this.db_present.presents.Count.ToString() + "/200";
		// The empty marker and get-all button are updated only while this tab is showing; SetMode
		// sets them when switching to it.
		if (this.mMode == Present.Mode.UNOPENED)
		{
			this.ItemUnopenedEmpty.active = (this.db_present.presents.Count == 0);
			MenuTools.SetActive(this.transformButtonGetAll, this.db_present.presents.Count > 0);
		}
	}

	private void EntryItemHistory()
	{
		this.db_present.historys.Sort(delegate(DB_Present.Present x, DB_Present.Present y)
		{
			return string.Compare(y.distributionTime, x.distributionTime);
		});
		int num = 0;
		foreach (DB_Present.Present current in this.db_present.historys)
		{
			GameObject gameObject = MenuTools.AddChild(this.ItemGridHistory, this.prefabPresentItem, "Item" + num.ToString("D3"), false);
			if (gameObject != null)
			{
				PresentItem component = gameObject.GetComponent<PresentItem>();
				if (component != null)
				{
					// History rows get no callback; PresentItem destroys their Get button because
					// these presents are marked opened.
					component.Init(current, this.db_present, null);
				}
			}
			num++;
		}
		this.ItemGridHistory.GetComponent<UIGrid>().repositionNow = true;
		this.CountHistoryUILabel.text = this.db_present.historys.Count.ToString() + "/200";
		if (this.mMode == Present.Mode.HISTORY)
		{
			this.ItemHistoryEmpty.active = (this.db_present.historys.Count == 0);
		}
	}

	private void DeleteItemUnopened()
	{
		int childCount = this.ItemGridUnopened.transform.GetChildCount();
		for (int i = 0; i < childCount; i++)
		{
			// Each child is deactivated before Destroy because Destroy takes effect only at the
			// end of the frame, while the Entry method adds new rows in the same frame. For the
			// same reason, the child count stays the same during the loop.
			Transform child = this.ItemGridUnopened.transform.GetChild(i);
			if (child != null)
			{
				MenuTools.SetActive(child, false);
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}

	private void DeleteItemHistory()
	{
		int childCount = this.ItemGridHistory.transform.GetChildCount();
		for (int i = 0; i < childCount; i++)
		{
			// Same removal as for the unopened grid.
			Transform child = this.ItemGridHistory.transform.GetChild(i);
			if (child != null)
			{
				MenuTools.SetActive(child, false);
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}

	private void SetMode(Present.Mode mode)
	{
		// Returns early when the mode is unchanged, so pressing the active tab only plays its
		// sound.
		if (this.mMode == mode)
		{
			return;
		}
		this.mMode = mode;
		switch (this.mMode)
		{
		case Present.Mode.UNOPENED:
			MenuTools.SetActive(this.ItemClipUnopened.transform, true);
			this.ItemUnopenedEmpty.active = (this.db_present.presents.Count == 0);
			MenuTools.SetActive(this.ItemClipHistory.transform, false);
			this.ItemHistoryEmpty.active = false;
			// The selected tab gets the _b sprite and the other tab the _a sprite.
			this.ButtonUnopenedUISlicedSprite.spriteName = "Common_Button01_b";
			this.ButtonHistoryUISlicedSprite.spriteName = "Common_Button01_a";
			MenuTools.SetActive(this.transformButtonGetAll, this.db_present.presents.Count > 0);
			MenuTools.SetActive(this.CountUnopenedUILabel.transform, true);
			MenuTools.SetActive(this.CountHistoryUILabel.transform, false);
			break;
		case Present.Mode.HISTORY:
			MenuTools.SetActive(this.ItemClipUnopened.transform, false);
			this.ItemUnopenedEmpty.active = false;
			MenuTools.SetActive(this.ItemClipHistory.transform, true);
			this.ItemHistoryEmpty.active = (this.db_present.historys.Count == 0);
			this.ButtonUnopenedUISlicedSprite.spriteName = "Common_Button01_a";
			this.ButtonHistoryUISlicedSprite.spriteName = "Common_Button01_b";
			MenuTools.SetActive(this.transformButtonGetAll, false);
			MenuTools.SetActive(this.CountUnopenedUILabel.transform, false);
			MenuTools.SetActive(this.CountHistoryUILabel.transform, true);
			break;
		}
	}

	private IEnumerator OnClickButtonClose()
	{
		this.gameObjectCollisionMask.active = true;
		this.audioSE.Play(1);
		// Waits 0.2 seconds after the sound before starting the map's loading sequence; the mask
		// is left on.
		yield return new WaitForSeconds(0.2f);
		SeqList.Map.EntryLoading(true);
		yield break;
	}

	private void OnClickButtonUnopened()
	{
		this.audioSE.Play(29);
		this.SetMode(Present.Mode.UNOPENED);
	}

	private void OnClickButtonHistory()
	{
		this.audioSE.Play(29);
		this.SetMode(Present.Mode.HISTORY);
	}

	private IEnumerator OnClickButtonGet(PresentItem item)
	{
		this.gameObjectCollisionMask.active = true;
		this.audioSE.Play(37);
		yield return base.StartCoroutine(this.db_present.UpGet(item.data));
		while (!this.db_present.IsFinish())
		{
			yield return 0;
		}
		// retCode comes from UpGetSuccess or AccessEndFailure; only 1 counts as success.
		if (this.db_present.retCode == 1)
		{
			// Built from the definition name and arg1; for example, name X with arg1 3 gives "X
			// ×3", followed by the success string.
			string text = this.db_present.defines[item.data.rewardID].DisplayName + "  ×" + item.data.arg1.ToString();
			this.dialog.Init(text + Localize.GetString("PresentGetSuccess"), "OK", delegate
			{
				base.StartCoroutine(this.OnClickDialogOK());
			}, null);
			// The dialog opens before the lists are refreshed, so the refresh runs while it is
			// shown.
			this.dialog.Open(true);
			yield return base.StartCoroutine(this.db_present.DownPresent(true));
			while (!this.db_present.IsFinish())
			{
				yield return 0;
			}
			// All rows are rebuilt from the fresh download rather than removing only the received
			// row.
			this.DeleteItemUnopened();
			this.EntryItemUnopened();
			yield return base.StartCoroutine(this.db_present.DownHistory());
			while (!this.db_present.IsFinish())
			{
				yield return 0;
			}
			this.DeleteItemHistory();
			this.EntryItemHistory();
		}
		else
		{
			this.dialog.Init(Localize.GetString("PresentNotGet"), "OK", delegate
			{
				base.StartCoroutine(this.OnClickDialogOK());
			}, null);
			this.dialog.Open(true);
		}
		// The mask is lifted after the refresh, or right after the failure dialog opens.
		this.gameObjectCollisionMask.active = false;
		yield break;
	}

	private IEnumerator OnClickDialogOK()
	{
		// Holds the mask for 0.2 seconds after the OK sound.
		this.gameObjectCollisionMask.active = true;
		this.audioSE.Play(37);
		yield return new WaitForSeconds(0.2f);
		this.gameObjectCollisionMask.active = false;
		yield break;
	}

	private IEnumerator OnClickButtonGetAll()
	{
		this.gameObjectCollisionMask.active = true;
		this.audioSE.Play(37);
		// Taken before the request so the number received can be worked out afterwards.
		int beforeCount = this.db_present.presents.Count;
		yield return base.StartCoroutine(this.db_present.UpGetAll());
		while (!this.db_present.IsFinish())
		{
			yield return 0;
		}
		if (this.db_present.retCode == 1)
		{
			yield return base.StartCoroutine(this.db_present.DownPresent(true));
			while (!this.db_present.IsFinish())
			{
				yield return 0;
			}
			this.DeleteItemUnopened();
			this.EntryItemUnopened();
			yield return base.StartCoroutine(this.db_present.DownHistory());
			while (!this.db_present.IsFinish())
			{
				yield return 0;
			}
			this.DeleteItemHistory();
			this.EntryItemHistory();
			// Compared with the re-downloaded list: if none remain, the message gets beforeCount;
			// otherwise it gets the received and remaining counts, e.g. 12 before and 3 left give
			// 9 and 3.
			if (this.db_present.presents.Count == 0)
			{
				this.dialog.Init(string.Format(Localize.GetString("PresentGetAllSuccess"), beforeCount), "OK", delegate
				{
					base.StartCoroutine(this.OnClickDialogOK());
				}, null);
				this.dialog.Open(true);
			}
			else
			{
				this.dialog.Init(string.Format(Localize.GetString("PresentGetPartSuccess"), beforeCount - this.db_present.presents.Count, this.db_present.presents.Count), "OK", delegate
				{
					base.StartCoroutine(this.OnClickDialogOK());
				}, null);
				this.dialog.Open(true);
			}
		}
		else
		{
			this.dialog.Init(Localize.GetString("PresentNotGet"), "OK", delegate
			{
				base.StartCoroutine(this.OnClickDialogOK());
			}, null);
			this.dialog.Open(true);
		}
		this.gameObjectCollisionMask.active = false;
		yield break;
	}
}
