using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Names of the things to roll up, Resources/Data/monoName, indexed by AttachableProp.u16MonoNameIdx.
/// CATEGORY_ID is "OT_CTG_NNN" (NNN the category number) or "" for no category.
/// </summary>
public class Entity_monoName : ScriptableObject
{
    public List<Param> list = new List<Param>();

    [System.Serializable]
    public class Param : Entity_eula.Param
    {
        public string CATEGORY_ID = string.Empty;
    }
}
