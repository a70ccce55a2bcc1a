/*
 * Decides each slot spin's outcome and payout for one bet size. Getweight loads six weight rows
 * from PlayerIO BigDB and normalises them into rate. StartSlot picks a row from the player's
 * stored spend, winnings and net result, draws an outcome 0-11 with GotoResult, and turns it into
 * three reel pictures packed as a base-16 number. Rows 3-5 mirror rows 0-2 and are used for ten
 * minutes once the player's net loss exceeds the time-driven pool value from Pool. All state sits
 * on one shared instance, and Getweight must have finished before StartSlot reads rate.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PlayerIOClient;

public class SlotsManager {
	private static SlotsManager _instance;
	public List<SlotsConfigure> slotsConfigure = new List<SlotsConfigure>();//老虎机的抽奖配置
	/// <summary>
	/// Outcomes 0 and 1 multiply Jackpot and the rest multiply the bet; readData replaces the array
	/// on every spin.
	/// </summary>
	public float[] odds=new float[12];	                                    //每种中奖最终赔率
	private int pictureNum = 16;							//一共16种图片
	private float shui=0.9f;								//水额概率
	public int usedCoins;									//已花费硬币数
	public int winCoins;									//已获得硬币数
	public int loseCoins;									//盈利硬币数
	public int UseWhichOne;     							//当前使用的概率类型
	public int resultNumc;
	public int resultNumb;
	public int resultNuma;
	public long Jackpot;
	public int m;
	public int addCoinsThis;
	private int firstPlaythisGame;
	private System.DateTime endTime=new System.DateTime(2017,5,1);
	/// <summary>
	/// Every path sets this together with UseWhichOne. Neither is stored in PlayerPrefs, so both
	/// start over with the instance and are shared by all bet sizes.
	/// </summary>
	private int lastusewhichone;
	public float[][] rate=new float[6][];
	public float[][] weight=new float[6][];
	private int fivelose = 0;
	//水池
	private int my_time_day;
	private int my_time_second;
	private long bigwave;
	private long smallwave;
	private long lastresult;
	private System.DateTime SlotStartTime = new System.DateTime (2017, 7, 1);
	private System.TimeSpan myDay=new System.TimeSpan (25, 14, 22);
	public bool slotPoolmark;
	static Dictionary<string,int> oy;
	public static SlotsManager Instance
	{
		get{
			if(_instance == null){
				_instance = new SlotsManager();
			}
			return _instance;
		}
	}
	public void readData(){
		slotsConfigure = JsonManager.Instance.slotsConfigure;
		odds = slotsConfigure[0].odds.ToArray();
	}
	/// <summary>
	/// Keys join the counter name, the bet and the server id, so each bet size on each server has
	/// its own record. The values written at the end feed the next spin's TurnRate.
	/// </summary>
	public void StartSlot(int cathectic){//cathectic投注额每点需要200
		usedCoins = PlayerPrefs.GetInt ("usedCoins"+cathectic+PlayerDataManager.Instance.currRoledata.serverID,0);
		winCoins = PlayerPrefs.GetInt ("wincoins"+cathectic+PlayerDataManager.Instance.currRoledata.serverID,0);
		loseCoins = PlayerPrefs.GetInt ("loseCoins"+cathectic+PlayerDataManager.Instance.currRoledata.serverID,0);
		firstPlaythisGame = PlayerPrefs.GetInt ("firstPlaythisGame"+cathectic+PlayerDataManager.Instance.currRoledata.serverID,0);

		if (firstPlaythisGame < 20) {		//新建角色前20次
			UseWhichOne = 2;
			lastusewhichone=2;
			firstPlaythisGame++;
			PlayerPrefs.SetInt ("firstPlaythisGame"+cathectic+PlayerDataManager.Instance.currRoledata.serverID, firstPlaythisGame);
		} else if(firstPlaythisGame==20){	//之后
			UseWhichOne = 0;	
			lastusewhichone=0;
		}
		else if(firstPlaythisGame>=1000&&firstPlaythisGame<1020)//间隔20转以前的状况
		{
			UseWhichOne =0;
			lastusewhichone=0;
			firstPlaythisGame++;
			PlayerPrefs.SetInt ("firstPlaythisGame"+cathectic+PlayerDataManager.Instance.currRoledata.serverID, firstPlaythisGame);
		}
		else {
			// 1000 won from 1000 spent gives 1000/900 ≈ 1.11. With usedCoins 0 the result is
			// Infinity, or NaN if winCoins is also 0; NaN fails every test below, so the table
			// stays as it was.
			float TurnRate = winCoins * 1.0f / (usedCoins * shui);   		//回转率
			if (!slotPoolmark) {
				// Table 0 is left only above 1.10 or below 0.80, and 1 and 2 swap at 0.95. When no
				// threshold is crossed, UseWhichOne keeps the previous spin's value.
				if (lastusewhichone == 0) {
					if (TurnRate > 1.10f) {
						UseWhichOne = 1;
						lastusewhichone = 1;
					} else if (TurnRate < 0.80) {
						UseWhichOne = 2;
						lastusewhichone = 2;
					}
				}else if (lastusewhichone == 1) {
					if (TurnRate < 0.95f) {
						UseWhichOne = 2;
						lastusewhichone = 2;
					}
				}else if (lastusewhichone == 2) {
					if (TurnRate > 0.95f) {
						UseWhichOne = 1;
						lastusewhichone = 1;
					}
				}
				if (fivelose == 5) {//连续5次输
					UseWhichOne = 2;
					lastusewhichone = 2;
					fivelose = 0;
				}
			} else {
				// Same pattern on rows 3-5, except that 4 and 5 both fall back to 3 rather than to
				// each other.
				if (lastusewhichone == 3) {
					if (TurnRate > 1.10f) {
						UseWhichOne = 4;
						lastusewhichone = 4;
					} else if (TurnRate < 0.80) {
						UseWhichOne = 5;
						lastusewhichone = 5;
					}
				}else if (lastusewhichone == 4) {
					if (TurnRate < 0.95f) {
						UseWhichOne = 3;
						lastusewhichone = 3;
					}
				}else if (lastusewhichone == 5) {
					if (TurnRate > 0.95f) {
						UseWhichOne = 3;
						lastusewhichone = 3;
					}
				}
				if (fivelose == 5) {//连续5次输
					UseWhichOne = 5;
					lastusewhichone = 5;
					fivelose = 0;
				}
			}
			//水池开启限制
			if(slotPoolmark==false && -loseCoins> Pool (cathectic, TimeManager.Instance.ServerTime)){
				// Opens only if the pool is about to fall below 40% of its current value: 50000
				// now and 15000 later gives 20000 > 15000, so it opens.
				// Pool(now) is evaluated last, so Jackpot keeps the current pool for the payout below.
				if(Pool (cathectic, TimeManager.Instance.ServerTime.AddMinutes (10.0))<0.4f*Pool (cathectic, TimeManager.Instance.ServerTime)){
					slotPoolmark = true;
					UseWhichOne+= 3;
					lastusewhichone+= 3;
					endTime = TimeManager.Instance.ServerTime.AddMinutes (10.0);
				}
			}
			//水池关闭限制
			if (slotPoolmark && endTime < TimeManager.Instance.ServerTime) {
				UseWhichOne %= 3;
				lastusewhichone %= 3;
				slotPoolmark = false;
			}
		}
		readData ();
		// While Getweight's load is pending the rate rows are all zero, so GotoResult returns 11,
		// a losing spin.
		m = GotoResult (rate[UseWhichOne]);//计算本次抽到的图片(0-11)
		// Decodes a*256 + b*16 + c: sss(8) = 2184 gives c = 2184 % 16 = 8, b = 136 % 16 = 8, a =
		// 2184 / 256 = 8.
		int temp = IntChangeToOne (m);
		resultNumc = temp % pictureNum;
		resultNumb = temp / pictureNum % pictureNum;
		resultNuma = temp / (pictureNum * pictureNum);
		if(m<2)
		{
			// Jackpot is whatever Pool or PoolUseServerTime last computed, and the int cast drops
			// the fraction.
			addCoinsThis = (int)(odds[m]*Jackpot);
		}
		else{
			addCoinsThis = (int)(cathectic * odds[m]);
		}
		//防止刷金币
		if (PlayerPrefs.GetInt ("usedCoins"+cathectic+PlayerDataManager.Instance.currRoledata.serverID, 0) > 200*cathectic) {
			usedCoins = 0;
			winCoins = 0;
			PlayerPrefs.SetInt("firstPlaythisGame"+cathectic+PlayerDataManager.Instance.currRoledata.serverID,1000);
		}
		Debug.Log (usedCoins + "---" + winCoins + "----" + loseCoins);
		PlayerPrefs.SetInt ("usedCoins"+cathectic+PlayerDataManager.Instance.currRoledata.serverID, usedCoins + cathectic);
		PlayerPrefs.SetInt ("wincoins"+cathectic+PlayerDataManager.Instance.currRoledata.serverID, winCoins + addCoinsThis);
		PlayerPrefs.SetInt ("loseCoins"+cathectic+PlayerDataManager.Instance.currRoledata.serverID, loseCoins - cathectic + addCoinsThis);
	}

	/// <summary>
	/// Zeroes every rate and weight row at once, then fills them when the asynchronous BigDB load
	/// returns, mapping keys "1" to "6" onto rows 0-5; on error it calls itself again straight
	/// away. Each row is divided by its sum, so weights 1 and 3 give rates 0.25 and 0.75.
	/// </summary>
	public void Getweight(){
		float[] sum=new float[6];
		for (int i = 0; i < 6; ++i) {
			sum [i] = 0.0f;
			rate [i] = new float[12];
			weight [i] = new float[12];
		}
		DataManager.Instance.Client.BigDB.Load("MixConfigure", "slot", delegate (DatabaseObject result) {
			DatabaseArray array = result.GetArray("1");
			DatabaseArray array2 = result.GetArray("2");
			DatabaseArray array3 = result.GetArray("3");
			DatabaseArray array4 = result.GetArray("4");
			DatabaseArray array5 = result.GetArray("5");
			DatabaseArray array6 = result.GetArray("6");
			for (int i = 0; i < array.Count; i++){
				weight[0][i]=1.0f*array.GetInt(i);
				weight[1][i]=1.0f*array2.GetInt(i);
				weight[2][i]=1.0f*array3.GetInt(i);
				weight[3][i]=1.0f*array4.GetInt(i);
				weight[4][i]=1.0f*array5.GetInt(i);
				weight[5][i]=1.0f*array6.GetInt(i);
				sum[0]+=weight[0][i];
				sum[1]+=weight[1][i];
				sum[2]+=weight[2][i];
				sum[3]+=weight[3][i];
				sum[4]+=weight[4][i];
				sum[5]+=weight[5][i];
			}
			for (int i = 0; i < 6; ++i){
				for (int j = 0; j < 12; ++j){
					rate[i][j]=weight[i][j]/sum[i];
				}
			}
		}, delegate (PlayerIOError value) {
				Getweight();
		});
	}
	/// <summary>
	/// Draws 0-9999 and walks from the last index down, returning the first index whose running
	/// total times 10000 exceeds the draw. With rates 0.1, 0.3, 0.6 and draw 6500, index 2 reaches
	/// 6000 and index 1 reaches 9000, so the result is 1. A total under 1 can fall through to the
	/// last index.
	/// </summary>
	private int GotoResult(float[] rate){
		int result = UnityEngine.Random.Range (0, 10000);
		float number = 0;
		for (int i = rate.Length - 1; i >= 0; --i){
			number += rate [i];
			if (result < number * 10000){
				return i;
			}
		}
		return rate.Length-1;
	}

	private string IntChangeToZZ(int a){
		switch (a) {
		case 0:
			return "0";
		case 1:
			return "1";
		case 2:
			return "2";
		case 3:
			return "3";
		case 4:
			return "4";  
		case 5:
			return "5";  
		case 6:
			return "6";			
		case 7:
			return "7";
		case 8:
			return "8";
		case 9:
			return "9";
		case 10:
			return "10";
		case 11:
			return "11";
		case 12:
			return "12";
		case 13:
			return "13";
		case 14:
			return "14";
		default:
			return "15";
		}
	}
	/// <summary>
	/// Only outcome 11 extends fivelose. Outcomes 0-5 give triples of pictures 0, 8, 9, 10, 6 and
	/// 1, and 6 gives another triple. Outcomes 7-9 put picture 0 on two reels or one, 10 gives a
	/// pair, and 11 gives three different pictures.
	/// </summary>
	private int IntChangeToOne(int a){
		if (a > 10) {
			fivelose++;
		} else {
			fivelose = 0;
		}
		switch (a) {
		case 0:
			return sss(0);
		case 1:
			return sss(8);
		case 2:
			return sss(9);
		case 3:
			return sss(10);
		case 4:
			return sss(6);
		case 5:
			return sss(1);
		case 6:
			return ggg();
		case 7:
			return lianggedawang ();
		case 8:
			return yigedawangliangxiangtong ();
		case 9:
			return yigedawang ();
		case 10:
			return lianggexiangtong ();
		default:
			return WhenIDonotWin();
		}
	}
	private int ZZChangeToInt(string a){
		switch (a) {
		case "Monday":
			return 0;
		case "Tuesday":
			return 1;
		case "Wednesday":
			return 2;
		case "Thursday":
			return 3;
		case "Friday":
			return 4;
		case "Saturday":
			return 5;
		case "1":
			return 6;
		case "2":
			return 7;
		case "3":
			return 8;
		case "4":
			return 9;
		case "5":
			return 10;
		case "7":
			return 11;
		case "9":
			return 12;
		case "Wedrdnesday":
			return 13;
		case "f":
			return 14;
		default:
			return 15;
		}
	}
	//1不中任何图片
	private int WhenIDonotWin(){
		int i1 = UnityEngine.Random.Range (1, pictureNum);
		int i2 = UnityEngine.Random.Range (1, pictureNum);
		int i3 = UnityEngine.Random.Range (1, pictureNum);
		while (i1 == i2||i1==i3||i2==i3) {
			i1 = UnityEngine.Random.Range (1, pictureNum);
			i2 = UnityEngine.Random.Range (1, pictureNum);
		}
		return i1 * (pictureNum * pictureNum) + i2 * pictureNum + i3;
	}
	//2模拟三个一样的图
	private int sss(int a){
		return a*(pictureNum*pictureNum)+a*pictureNum+a;
	}
	//3模拟两个相同的数字
	private int lianggexiangtong(){
		int to=UnityEngine.Random.Range (0, 3);
		int i1 = UnityEngine.Random.Range (1, pictureNum);
		int i2 = UnityEngine.Random.Range (1, pictureNum);
		while (i1 == i2) {
			i1 = UnityEngine.Random.Range (1, pictureNum);
		}
		if(to==0){return i1*(pictureNum * pictureNum)+i2*pictureNum+i1;}
		else if(to==1){return i1*(pictureNum * pictureNum)+i1*pictureNum+i2;}
		else{return i2*(pictureNum * pictureNum)+i1*pictureNum+i1;}
	}
	//4模拟一个大小数字和两个不同的数字
	private int yigedawang(){
		int to=UnityEngine.Random.Range (0, 3);
		int i1 = UnityEngine.Random.Range (1, pictureNum);
		int i2 = UnityEngine.Random.Range (1, pictureNum);
		while (i1 == i2) {
			i1 = UnityEngine.Random.Range (1, pictureNum);
		}
		if(to==0){return i1*(pictureNum * pictureNum)+i2*pictureNum;}
		else if(to==1){return i1*pictureNum+i2;}
		else{return i1*(pictureNum * pictureNum)+i2;}
	}
	//5模拟一个大小数字两个相同的
	private int yigedawangliangxiangtong(){
		int to=UnityEngine.Random.Range (0, 3);
		int i1 = UnityEngine.Random.Range (1, pictureNum);
		if(to==0){return i1*(pictureNum * pictureNum)+i1*pictureNum;}
		else if(to==1){return i1*pictureNum+i1;}
		else{return i1*(pictureNum * pictureNum)+i1;}
	}
	//6模拟两个大小数字只有个数字
	private int lianggedawang(){
		int to=UnityEngine.Random.Range (0, 3);
		int i1 = UnityEngine.Random.Range (1, pictureNum);
		if(to==0){return i1*(pictureNum * pictureNum);}
		else if(to==1){return i1*pictureNum;}
		else{return i1;}
	}
	//7模拟三个相同的普通图片
	private int ggg(){
		int i1 = UnityEngine.Random.Range (1, pictureNum);
		while (i1 == 10||i1==8||i1==9||i1==6||i1==1) {
			i1 = UnityEngine.Random.Range (1, pictureNum);
		}
		return i1 * (pictureNum * pictureNum) + i1 * pictureNum + i1;
	}

	/// <summary>
	/// The result depends only on A and the time, so StartSlot can preview ten minutes ahead.
	/// Example with A = 100: bigwave is 7,000,000·sin(…) modulo 1,000,007, and smallwave stays
	/// within ±14,000. % keeps the dividend's sign and Abs then makes Jackpot non-negative.
	/// </summary>
	private long Pool(int A, System.DateTime time_A){
		my_time_day = (int)((time_A - SlotStartTime).Ticks/ myDay.Ticks);
		// TimeSpan.Seconds is the 0-59 component, not the total, so smallwave repeats every
		// minute.
		my_time_second = (time_A - SlotStartTime).Seconds;
		bigwave = (long)(700000 * Mathf.Sqrt(A*1.0f) * Mathf.Sin(my_time_day * Mathf.Sin(my_time_day)) % (10000 * A + 7));
		smallwave = (long)(1400f * Mathf.Sqrt(A * 1.0f) * Mathf.Sin(my_time_second * Mathf.Sin(my_time_second)));
		Jackpot = (long)Mathf.Abs (bigwave + smallwave);
		lastresult = Jackpot;
		return lastresult;
	}
	private int tempK=0;
	/// <summary>
	/// Recomputes only when seconds/2 (0-29) changes; otherwise it returns lastresult, which Pool
	/// also writes. Since tempK starts at 0, a first call during seconds 0-1 returns lastresult
	/// unchanged.
	/// </summary>
	public long PoolUseServerTime(int A){//使用服务器时间显示水池
		my_time_day = (int)((TimeManager.Instance.ServerTime - SlotStartTime).Ticks/ myDay.Ticks);
		my_time_second = (TimeManager.Instance.ServerTime - SlotStartTime).Seconds;
		if (my_time_second / 2 == tempK) 
			return lastresult;
		else
		{
			tempK = my_time_second / 2;
			bigwave = (long)(700000 * Mathf.Sqrt(A*1.0f) * Mathf.Sin(my_time_day * Mathf.Sin(my_time_day)) % (10000 * A + 7));
			smallwave = (long)(1400f * Mathf.Sqrt(A * 1.0f) * Mathf.Sin(my_time_second * Mathf.Sin(my_time_second)));
			Jackpot = (long)Mathf.Abs (bigwave + smallwave);
			lastresult = Jackpot;
			return lastresult;
		}
	}
}
