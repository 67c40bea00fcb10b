/*
 * Holds per-stage lists of node name strings in an asset; GetStageParam returns the list of the
 * first entry whose stageNo matches, or null when none does.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DefineType;

/**
 * @brief 	青井無視リストを作られているScriptableObject.
 */
public class Entity_aoignore : ScriptableObject
{
	[Serializable]
	public class Param
	{
		public int stageNo = default;
		public List< string > listNode = new List< string >();
	}

	public List<Param> list = new List<Param>();

	public List<string> GetStageParam( int stageNo )
	{
		foreach( Param param in list )
		{
			if( param.stageNo == stageNo )
				return param.listNode;
		}

		return null;
	}
}
