/*
 * Builds one notice row: Init chooses title, text and button actions by the notice's runtime type,
 * then fills the labels and buttons found by name. Each action sends a DB_Notice request with Done
 * as its callback, which drops the notice from the shared list and destroys the row.
 */
using UnityEngine;

/// <summary>
/// お知らせ一覧の項目1つ : 種類ごとに "Title" "Text" "Date" を表示し、
/// ボタン("ButtonOK" / "ButtonYes" "ButtonNo")で既読・返答を送る。済んだ項目は一覧から消える
/// </summary>
public class NoticeItem : MonoBehaviour
{
	private DB_Notice.Notice	mData;
	private DB_Notice			mDB_Notice;

	public void Init(Transform dragTarget, DB_Notice.Notice data, DB_Notice db_notice)
	{
		mData = data;
		mDB_Notice = db_notice;

		// Includes inactive children so every draggable part moves the same target.
		foreach (UIDragObject drag in GetComponentsInChildren<UIDragObject>(true))
		{
			drag.target = dragTarget;
		}

		string title = string.Empty;
		string text = string.Empty;
		System.Action ok = null;
		System.Action yes = null;
		System.Action no = null;

		if (data is DB_Notice.General)
		{
			DB_Notice.General general = (DB_Notice.General)data;
			title = general.title;
			text = general.message;
			ok = () => mDB_Notice.UpGeneralReaded(general, Done);
		}
		else if (data is DB_Notice.JoinRequest)
		{
			DB_Notice.JoinRequest request = (DB_Notice.JoinRequest)data;
			title = request.title;
			text = request.fromNickname + "\n" + request.message;
			// An unanswered request (accept 0) gets yes and no; an answered one only gets OK to
			// mark it checked.
			if (request.accept == 0)
			{
				// Done is passed for both callbacks, so the row goes away whichever of them runs.
				yes = () => mDB_Notice.UpJoinRequestAccept(request, DB_Notice.JOIN_PERMIT, Done, Done);
				no = () => mDB_Notice.UpJoinRequestAccept(request, DB_Notice.JOIN_DENY, Done, Done);
			}
			else
			{
				ok = () => mDB_Notice.UpJoinRequestChecked(request, Done, Done);
			}
		}
		else if (data is DB_Notice.JoinAgree)
		{
			DB_Notice.JoinAgree agree = (DB_Notice.JoinAgree)data;
			title = agree.title;
			text = agree.fromMfianame;
			ok = () => mDB_Notice.UpJoinAgreeReaded(agree, Done);
		}
		else if (data is DB_Notice.Solicitation)
		{
			DB_Notice.Solicitation solicitation = (DB_Notice.Solicitation)data;
			title = solicitation.title;
			text = solicitation.fromMafiaName + " / " + solicitation.bossName;
			yes = () => mDB_Notice.UpSolicitationChecked(solicitation, Done);
			no = () => mDB_Notice.UpSolicitationReaded(solicitation, Done);
		}
		else if (data is DB_Notice.Present)
		{
			title = string.Format(Localize.GetString("Notice_Present"), ((DB_Notice.Present)data).count);
			// The present notice opens the Present sequence instead of calling Done, so this row
			// stays.
			ok = () => SeqList.GetSeqenceByName("Present").EntryLoading(true);
		}

		// Types that match no branch keep empty title and text and have all three buttons hidden.
		SetLabel("Title", title);
		SetLabel("Text", text);
		SetLabel("Date", data.sendTime);
		SetButton("ButtonOK", ok);
		SetButton("ButtonYes", yes);
		SetButton("ButtonNo", no);
	}

	private void SetLabel(string name, string text)
	{
		UILabel label = MenuTools.FindComponent<UILabel>(transform, name);
		if (label != null)
		{
			label.text = text;
		}
	}

	// 処理の無いボタンは隠す
	private void SetButton(string name, System.Action action)
	{
		UIEventListener listener = MenuTools.FindComponent<UIEventListener>(transform, name);
		if (listener == null)
		{
			return;
		}
		MenuTools.SetActive(listener.transform, action != null);
		listener.onClick = delegate(GameObject go) { action(); };
	}

	// 処理済み : 一覧から外して消す
	private void Done()
	{
		// The notice leaves the list before the row is destroyed, and the grid is asked to
		// reposition to close the gap.
		mDB_Notice.list.Remove(mData);
		UIGrid grid = transform.parent.GetComponent<UIGrid>();
		if (grid != null)
		{
			grid.repositionNow = true;
		}
		Destroy(gameObject);
	}
}
