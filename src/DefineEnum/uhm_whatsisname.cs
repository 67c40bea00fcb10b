/*
 * Declares the game's shared constant sets as enums in the DefineEnum namespace, along with a
 * text-lookup interface and a serializable effect pairing outside it. Except where a value is
 * written out, each enum member takes its position counting from 0. Several enums end in a _MAX
 * member whose value equals the number of members before it, so it works as a count or array
 * length rather than a real choice. Changing the order of members changes the number behind every
 * later one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DefineEnum;

namespace DefineEnum
{
	/// <summary>
	/// Members run from BGM_M_LOAD = 0 to BGM_M_TUTORIAL3 = 21, so BGM_M_MAX is 22, the number of
	/// tracks.
	/// </summary>
	public enum BGM_M
	{
		BGM_M_LOAD,
		BGM_M_KING,
		BGM_M_TUTORIAL1,
		BGM_M_SELECT,
		BGM_M_RESULT,
		BGM_M_ATTRACT,
		BGM_M_VIEWING,
		BGM_M_STAFFROL,
		BGM_M_OVER,
		BGM_M_TITLE,
		BGM_M_BGM1,
		BGM_M_BGM2,
		BGM_M_BGM3,
		BGM_M_BGM4,
		BGM_M_BGM5,
		BGM_M_BGM6,
		BGM_M_BGM7,
		BGM_M_BGM8,
		BGM_M_BGM9,
		BGM_M_BGM10,
		BGM_M_TUTORIAL2,
		BGM_M_TUTORIAL3,
		BGM_M_MAX
	}

	public enum FADE_TYPE
	{
		FADE_TYPE_NONE,
		FADE_TYPE_IN,
		FADE_TYPE_OUT
	}
	
	public enum FONTMOUTH
	{
		FONTMOUTH_LT,
		FONTMOUTH_T,
		FONTMOUTH_RT,
		FONTMOUTH_LB,
		FONTMOUTH_B,
		FONTMOUTH_RB
	}

	public enum FONTWND
	{
		FONTWND_2,
		FONTWND_3,
		FONTWND_4
	}

	public enum GAMECAM_MODE
	{
		GAMECAM_MODE_NORMAL,
		GAMECAM_MODE_JUMP,
		GAMECAM_MODE_UP,
		GAMECAM_MODE_MVMONO,
		GAMECAM_MODE_CLEAR,
		GAMECAM_MODE_SHOOT,
		GAMECAM_MODE_SHOOTRET,
		GAMECAM_MODE_ENDING_1,
		GAMECAM_MODE_ENDING_2,
		GAMECAM_MODE_ENDING_3,
		GAMECAM_MODE_AREACHANGE,
		GAMECAM_MODE_CLEAR_A,
		GAMECAM_MODE_VS_RESULT
	}

	public enum GAMECAM_SHAKE
	{
		GAMECAM_SHAKE_MODE_NONE,
		GAMECAM_SHAKE_MODE_CRUMBLE,
		GAMECAM_SHAKE_MODE_LAND
	}

	public enum GAMEINFO_AREA
	{
		GAMEINFO_AREA_A,
		GAMEINFO_AREA_B,
		GAMEINFO_AREA_C,
		GAMEINFO_AREA_D,
		GAMEINFO_AREA_E,
		/// <summary>
		/// Equals 5, the count of areas A through E.
		/// </summary>
		GAMEINFO_AREA_MAX
	}

	public enum GAMEINFO_CLEAR
	{
		GAMEINFO_CLEAR_PLAY,
		GAMEINFO_CLEAR_SUCCESS,
		GAMEINFO_CLEAR_FAILURE
	}
	public enum GAMEINFO_MIS
	{
		GAMEINFO_MIS_00,
		GAMEINFO_MIS_01,
		GAMEINFO_MIS_02,
		GAMEINFO_MIS_03,
		GAMEINFO_MIS_04,
		GAMEINFO_MIS_05,
		GAMEINFO_MIS_06,
		GAMEINFO_MIS_07,
		GAMEINFO_MIS_08,
		GAMEINFO_MIS_09,
		GAMEINFO_MIS_10,
		GAMEINFO_MIS_11,
		GAMEINFO_MIS_12,
		GAMEINFO_MIS_13,
		GAMEINFO_MIS_14,
		GAMEINFO_MIS_15,
		GAMEINFO_MIS_16,
		GAMEINFO_MIS_17,
		GAMEINFO_MIS_18,
		GAMEINFO_MIS_19,
		GAMEINFO_MIS_20,
		GAMEINFO_MIS_21,
		GAMEINFO_MIS_22,
		GAMEINFO_MIS_23,
		GAMEINFO_MIS_24,
		GAMEINFO_MIS_SHOPDEMO,
		GAMEINFO_MIS_26,
		GAMEINFO_MIS_27,
		GAMEINFO_MIS_TUTORIAL,
		GAMEINFO_MIS_ENDING,
		GAMEINFO_MIS_LOAD,
		GAMEINFO_VS_00,
		GAMEINFO_VS_01,
		GAMEINFO_VS_02,
		GAMEINFO_VS_03,
		GAMEINFO_VS_04,
		GAMEINFO_VS_05,
		GAMEINFO_VS_06,
		GAMEINFO_VS_07,
		GAMEINFO_MIS_GAMESHOW,
		GAMEINFO_TEST_00,
		GAMEINFO_TEST_01,
		GAMEINFO_TEST_02,
		GAMEINFO_TEST_03,
		/// <summary>
		/// Counting from GAMEINFO_MIS_00 = 0, GAMEINFO_MIS_TUTORIAL is 28, GAMEINFO_VS_00 is 31 and
		/// GAMEINFO_TEST_03 is 43, so this is 44, the count of all members before it.
		/// </summary>
		GAMEINFO_MIS_MAX,
		/// <summary>
		/// The written 28 gives this member the same value as GAMEINFO_MIS_TUTORIAL, so a test of
		/// value &lt; GAMEINFO_MIS_1P_MAX holds for exactly the 28 members GAMEINFO_MIS_00 through
		/// GAMEINFO_MIS_27, SHOPDEMO at 25 included.
		/// </summary>
		GAMEINFO_MIS_1P_MAX = 28
	}

	public enum GAMEINFO_MODE
	{
		GAMEINFO_MODE_1P,
		GAMEINFO_MODE_VS
	}

	public enum GAMEINFO_RESULT
	{
		GAMEINFO_RESULT_EXIT,
		GAMEINFO_RESULT_GAMEOVER,
		GAMEINFO_RESULT_CLEAR
	}

	public enum GAMEINFO_SEP
	{
		GAMEINFO_SEP_UD,
		GAMEINFO_SEP_LR
	}

	/// <summary>
	/// 0 means the game is playing; any other value is a pending transition.
	/// </summary>
	public enum GAMEINFO_STATE
	{
		GAMEINFO_STATE_PLAY,
		GAMEINFO_STATE_GAMEOVER,
		GAMEINFO_STATE_GAMECLEAR,
		GAMEINFO_STATE_EXIT
	}

	/// <summary>
	/// Clear level, cast from SI_MISSION.u8Rating; D is the best and gets the biggest star.
	/// </summary>
	public enum GI_CLEVEL
	{
		GI_CLEVEL_A,
		GI_CLEVEL_B,
		GI_CLEVEL_C,
		GI_CLEVEL_D
	}

	public enum GI_DEST
	{
		GI_DEST_NONE,
		GI_DEST_KINOKO
	}

	public enum GI_GAMETYPE
	{
		GI_GAMETYPE_A,
		GI_GAMETYPE_B,
		GI_GAMETYPE_C,
		GI_GAMETYPE_D,
		GI_GAMETYPE_E,
		GI_GAMETYPE_N,
		GI_GAMETYPE_X
	}

	/// <summary>
	/// GI_GMODE_NORMAL is normal play, the value none of the special modes take.
	/// </summary>
	public enum GI_GMODE
	{
		GI_GMODE_NORMAL,
		GI_GMODE_TUTORIAL,
		GI_GMODE_TUTORIAL_B,
		GI_GMODE_ENDING,
		GI_GMODE_LOAD
	}

	public enum IDX_DLL
	{
		IDX_DLL_SELECT
	}

	/// <summary>
	/// In the text table's column order: jp, en, fr, de, it, es, tc_tw.
	/// </summary>
	public enum LANGUAGE
	{
		LANGUAGE_JAPANESE,
		LANGUAGE_ENGLISH,
		LANGUAGE_FRENCH,
		LANGUAGE_GERMAN,
		LANGUAGE_ITALIAN,
		LANGUAGE_SPANISH,
		LANGUAGE_CHINESE_TW
	}

	/// <summary>
	/// Prince motions; the name is the Animator state played.
	/// </summary>
	public enum OUJI_MOT
	{
		OUJI_MOT_HANG,
		OUJI_MOT_LOOKUP
	}

}

/// <summary>
/// Its one method maps a text id to a dictionary of string pairs, and the sheet id may be left out.
/// </summary>
public interface IJalriviaXlsx
{
	Dictionary<string, string> getParam(string textid, string sheetid = "");
}

/// <summary>
/// The Serializable attribute lets Unity keep these three fields in serialized data, such as a
/// field shown in the inspector.
/// </summary>
[Serializable]
public struct ParticlPair
{
	public GameObject VisualFXPrefab;

	public string HUDVisualFXName;

	public bool Play;
}
