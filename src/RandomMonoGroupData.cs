/*
 * Plain holder whose four public fields are set unchanged from the constructor's four arguments.
 */
using UnityEngine;

public class RandomMonoGroupData
{
    public int MonoAllNum;
    public int MonoLocNum;
    public string MonoNameIdx;
    public int MonoLocRatio;

    public RandomMonoGroupData(int all, int loc, string name, int ratio)
    {
        MonoAllNum = all;
        MonoLocNum = loc;
        MonoNameIdx = name;
        MonoLocRatio = ratio;
    }
}
