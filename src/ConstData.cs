/*
 * Loads the game's text tables from the JSON text asset "GStrList" in Resources into static
 * fields, then returns indexed strings from two lists, falling back to the first entry. init must
 * run before any lookup. It fills the optional sections only when their keys are present, but
 * reads both string lists without a presence check. Any exception during parsing is logged, and
 * sections read before it stay filled.
 */
using UnityEngine;
using System;

public class ConstData {

	//----------城寨的文字描述----------
	public static BaseAttributeName BAName;
	public static string[] iPauseTips;
	public static string[] DragonGeneration;
	public static string[] Message;

	/// <summary>
	/// Both lists only grow: each init call appends, so calling it twice duplicates the entries
	/// after the existing ones.
	/// </summary>
	static System.Collections.Generic.List<string> mGameString = new System.Collections.Generic.List<string>();
	static System.Collections.Generic.List<string> mGameNewString = new System.Collections.Generic.List<string>();

	static public void init(){
		TextAsset aTextAsset = (TextAsset)Resources.Load("GStrList", typeof(TextAsset));
		string sJson = aTextAsset.text;
		try{
			LitJson.JsonData aData = LitJson.JsonMapper.ToObject(sJson);

			// 龙属性文字
			if (aData["baName"] != null) {
				BAName = new BaseAttributeName();
				BAName.ReadJson(aData["baName"]);
			}
			// 暂停游戏提示信息
			if (aData["pauseTips"] != null) {
				iPauseTips = AbsJsonObject.ReadArray<string[]>("pauseTips", aData);
			}
			// 龙的来源
			if (aData["dragonGene"] != null) {
				DragonGeneration = AbsJsonObject.ReadArray<string[]>("dragonGene", aData);
			}
			// 城寨动画需要的文字
			if (aData["message"] != null) {
				Message = AbsJsonObject.ReadArray<string[]>("message", aData);
			}
			// Unlike the sections above, these two arrays are read without a presence check.
			string[] arr = AbsJsonObject.ReadArray<string[]>("mGameString", aData);
			for (int i = 0; i < arr.Length; i++) {
				mGameString.Add(arr[i]);
			}
			string[] arrNew = AbsJsonObject.ReadArray<string[]>("mGameNewString", aData);
			for (int i = 0; i < arrNew.Length; i++) {
				mGameNewString.Add(arrNew[i]);
			}
		}catch( Exception e ){
			Debug.LogError( e );
		}
	}

	public static string GetLocalString( int index ){
		// Out-of-range indices fall back to entry 0, so index 5 on a three-entry list returns the
		// first string; this still needs at least one loaded entry.
		if (index < 0 || index >= mGameString.Count) {
			index = 0;
		}
		return mGameString [index];
	}

	public static string GetLocalNewString( int index ){
		if (index < 0 || index >= mGameNewString.Count) {
			index = 0;
		}
		return mGameNewString [index];
	}
	
	// 颜色品质
	public static string[] RateColor = { "6FFF79", "6FE2FF", "EC6FFF", "FFA34A"};
	// 性别
	public static int[] DragonSex = { 76, 77 };
	// 文字提示ID
	public static int TeachFeedID = 17;				// 喂养食物
	public static int TeachRideID = 17;				// 进入骑乘界面
	public static int TeachShopID = 19;				// 商店
	public static int TeachGameBCID = 20;			// 赛场
	public static int TeachHumanID = 18;
	public static int TeachCTypeID = 19;
	// 社交分享商店ID
	public static int FBShopID = 200;
	// 双倍金币ID
	public static int GoodsDoubleMoneyID = 8;
	// 复投券ID
	public static int GoodsFutouID = 0;
	// 护盾ID
	public static int GoodsShieldID = 2;
}
