/*
 * Stores end-roll content strings in two separate serialized lists, list_jpn and list_eng, of
 * single-field Param rows.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/**
 * @brief	エンドロールリストを作られているScriptableObject.
 */
public class Entity_endRoll : ScriptableObject
{
	[Serializable]
	public class Param
	{
		public string CONTENT = default;
	}

    public List< Param > list_jpn = new List< Param >();
    public List< Param > list_eng = new List< Param >();
}
