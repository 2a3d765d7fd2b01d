/*
 * Downloads family member data through DB_MafiaState with a step-by-step state machine, and orders
 * member indexes by combined strength. LoadStart or LoadMyInfoStart sets step; Update then sends
 * one request per stage and polls IsDownloadFinish. isLoadEnd reports done once step is back at 0.
 * sortedIndexFamily sorts an identity index array with MafiaFamilySortCompare, which reads the
 * member arrays those downloads fill.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MafiaFamilyInfoDownloadSub : MonoBehaviour
{
	public DB_MafiaState dbMafiaState;

	/// <summary>
	/// 0 is idle; 10-11 load one family's member status, 30-33 reload my family and then my own
	/// user status.
	/// </summary>
	private int step = 0;
	private int m_indexLoad;
	/// <summary>
	/// Picks the source in case 10: 0 my family, 1 oneMafiaMember, 2 searchMafia; any other value
	/// requests ID 0 with count 0.
	/// </summary>
	private int m_type;
	
	// Use this for initialization
	void Start ()
	{
		if(null == dbMafiaState) {
			dbMafiaState = GetComponent<DB_MafiaState>();
			if(null == dbMafiaState) {
				dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
			}
		}
		step = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(step) {
		case 0:
			break;

		case 10:
			int iCount = 0;
			int iMafiaID = 0;
			if(m_type == 0) {
				// Without a valid my-family result the load ends with no request.
				if(dbMafiaState.m_retMyMafia != 1) {
					step = 0;
					break;
				}
				iMafiaID = dbMafiaState.myMafia.m_MafiaID;
				iCount = dbMafiaState.myMafiaMember.Length;
			}
			else if(m_type == 1) {
				// Types 1 and 2 take the family ID from element 0, so their arrays must not be
				// empty.
				iMafiaID = dbMafiaState.oneMafiaMember[0].m_aMafiaID;
				iCount = dbMafiaState.oneMafiaMember.Length;
			}
			else if(m_type == 2) {
				iMafiaID = dbMafiaState.searchMafia[0].m_MafiaID;
				iCount = dbMafiaState.searchMafia.Length;
			}
			dbMafiaState.FamilyUserStatusAll(iMafiaID, iCount, m_type);
			step++;
			break;

		case 11:
			if(dbMafiaState.IsDownloadFinish()) {
				step = 0;
			}
			break;

		case 30:
			dbMafiaState.MyMafia();
			step ++;
			break;
		case 31:
			step ++;
			break;
		case 32:
			if(dbMafiaState.IsDownloadFinish()) {
				dbMafiaState.AnyUserStatus(dbMafiaState.m_myUserID);
				step ++;
			}
			break;
		case 33:
			if(dbMafiaState.IsDownloadFinish()) {
				step = 0;
			}
			break;
		}
	}

	public void LoadStart(int _type)
	{
		m_type = _type;
		step = 10;
	}

	public bool isLoadEnd()
	{
		return (step == 0);
	}

	/// <summary>
	/// Type 0 sorts myMafiaMember and any other type sorts oneMafiaMember; the result holds member
	/// indexes, strongest first.
	/// </summary>
	public int[] sortedIndexFamily(int _type)
	{
		int num = 1;
		if(_type == 0) {
			num = dbMafiaState.myMafiaMember.Length;
		}else if(_type != 0) {
			num = dbMafiaState.oneMafiaMember.Length;
		}

		int[] indexs = new int[num];
		for(int i = 0;i<num;i++)
		{
			indexs[i] = i;
		}
		MafiaFamilySortCompare compare = new MafiaFamilySortCompare(_type, dbMafiaState);
		Array.Sort(indexs, compare);
		return indexs;
	}

	public void LoadMyInfoStart()
	{
		step = 30;
	}

}

class MafiaFamilySortCompare : IComparer
{
	private int type;
	DB_MafiaState dbMafiaState;
	
	public MafiaFamilySortCompare(int _type,DB_MafiaState _dbMafiaState)
	{
		dbMafiaState = _dbMafiaState;
		type = _type;
	}
	
	public int Compare(object x, object y)
	{
		// x and y are read swapped, which gives descending order: if x sums Atk+Def+MP to 300 and
		// y to 200, the result is 200-300 = -100, so x sorts first.
		int x_num = (int)y;
		int y_num = (int)x;
		int ret_x, ret_y;
		if(type == 0)
		{
			ret_x = dbMafiaState.myMafiaMember[x_num].m_Atk + dbMafiaState.myMafiaMember[x_num].m_Def + dbMafiaState.myMafiaMember[x_num].m_MP;
			ret_y = dbMafiaState.myMafiaMember[y_num].m_Atk + dbMafiaState.myMafiaMember[y_num].m_Def + dbMafiaState.myMafiaMember[y_num].m_MP;
		}
		else {
			ret_x = dbMafiaState.oneMafiaMember[x_num].m_Atk + dbMafiaState.oneMafiaMember[x_num].m_Def + dbMafiaState.oneMafiaMember[x_num].m_MP;
			ret_y = dbMafiaState.oneMafiaMember[y_num].m_Atk + dbMafiaState.oneMafiaMember[y_num].m_Def + dbMafiaState.oneMafiaMember[y_num].m_MP;
		}
		return ret_x - ret_y;
	}
}
