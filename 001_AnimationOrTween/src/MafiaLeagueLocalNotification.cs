/*
 * Schedules a week of local notifications from the notice data stored under "openGLW". On the
 * first Update that gets non-null data, it collects the distinct "time" strings. For each of the
 * next seven days it then schedules one notification per distinct time, taken from a randomly
 * chosen entry with that time. Text comes from the _JP fields when Define.language is 0 and from
 * the _EN fields otherwise.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class MafiaLeagueLocalNotification : MonoBehaviour {
		
		/// <summary>
		/// Stays null until the data is fetched, so the fetch is retried every frame. Once
		/// non-null, Update does nothing more.
		/// </summary>
		ArrayList notice;
	
	// Use this for initialization
	void Start () {
					
	}
	
	// Update is called once per frame
	void Update () {
		
		if(notice == null){
			notice = DB_LocalNotification.getNoticeData("openGLW");
			if(notice != null){
				
				if(notice.Count == 0) return;
				
				// Distinct times are kept in first-seen order, and the array is sized for the
				// worst case of all times being different.
				string[] timeArray = new string[notice.Count];
				int timeArrayCount = 0;
				foreach(Hashtable data in notice){
					if(data["time"] != null){
						string time = data["time"].ToString();
						if(timeArrayCount == 0){
							timeArray[timeArrayCount] = time;
							Debug.Log("timeArray[" + timeArrayCount + "]" + time);
							timeArrayCount ++;
						}else{
							bool add = true;
							for(int i=0; i<timeArrayCount; i++){
								if(timeArray[i] == time){
									add = false;
									break;
								}
							}
							if(add == true){
								timeArray[timeArrayCount] = time;
								Debug.Log("timeArray[" + timeArrayCount + "]" + time);
								timeArrayCount ++;
							}
						}
					}
					
				}
				DateTime now = DateTime.Now;
				Debug.Log("now :" + now);
				
				int i1 = 0;
				int dayPlus = 0;
				int idAdd = 100;
				int idFlg = 0;
				do{
					// i advances only when the random pick has the wanted time. Draws repeat until
					// one matches, which picks one entry at random among those sharing that time.
					for(int i=0;i<timeArrayCount;){
						Hashtable timeArrayData = (Hashtable)notice[UnityEngine.Random.Range(0,notice.Count)];
						if(timeArrayData["time"] != null && timeArrayData["time"].ToString() == timeArray[i]){
							timeStamp timeArrayStamp = new timeStamp (timeArrayData["time"].ToString(),3);
							// This is today at the parsed time plus dayPlus days. If it is 10:00
							// now, 09:00 gives a negative interval on day 0, which is skipped, and
							// 82800 seconds on day 1.
							DateTime fireDate = new DateTime(now.Year,now.Month,now.Day,timeArrayStamp.hour,timeArrayStamp.minute,timeArrayStamp.second);
							fireDate = fireDate.AddDays(dayPlus);
							int interval = (int)(fireDate - now).TotalSeconds;
							Debug.Log("interval Second : " + interval);
							if(interval > 0){
								// Ids start at 100 and count up for every slot, skipped ones
								// included, so two distinct times use ids 100 to 113. The same id
								// is cancelled before it is set again.
								Debug.Log("Notis ID : " + (idAdd+idFlg));
								GangJalsato.CancelNotification(idAdd+idFlg);
								if(Define.language == 0){
									GangJalsato.SetLocalNotification(idAdd+idFlg, timeArrayData["title_JP"].ToString(), timeArrayData["barTitle_JP"].ToString(), 
										timeArrayData["message_JP"].ToString(), interval, "");
								}
								else{
									GangJalsato.SetLocalNotification(idAdd+idFlg, timeArrayData["title_EN"].ToString(), timeArrayData["barTitle_EN"].ToString(), 
										timeArrayData["message_EN"].ToString(), interval, "");
								}
							}
							idFlg++;
							i++;
						}
					}
					// 次の日のスケジュールを作る
					dayPlus ++;
					i1++;
				}while(i1 < 7);
			}
		}
		
	}
}
