/*
 * Placeholder that, once its prop has a valid control index, swaps itself for the candidate object
 * the native simulation names for that index, then destroys itself. The chosen candidate is moved
 * into the current play area, enabled, and registered in GlobalWork's per-index tables, while
 * every AttachableProp under the placeholder is cleared and told to stop. If no candidate matches,
 * the index is left empty.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

public class RandomPlacement : MonoBehaviour
{
    private int placementIndex;
    public GameObject[] randomObjects;

    void Update()
    {
        AttachableProp baseObj = gameObject.GetComponent<AttachableProp>();

        this.placementIndex = baseObj.monoControlIndex;
        // A negative index returns early, and the check repeats every frame until an index is set.
        if (this.placementIndex < 0)
        {
            return;
        }

        GlobalWork gw = SingletonMonoBehaviour<GlobalWork>.Instance;
        GlobalManager gm = SingletonMonoBehaviour<GlobalManager>.Instance;

        // 空にしておく
        gw.monoCtrlIndex[this.placementIndex] = null;
        gw.activeProp[this.placementIndex] = false;
        gw.listProp[this.placementIndex] = null;

		IntPtr stringPointer = MonoGetPlacementMonoDataName(this.placementIndex);
		// 何を出すべきかを先に確認しよう
        string randomPropName = Marshal.PtrToStringAnsi(stringPointer);

        // Returns with the slot already cleared and without destroying the placeholder, so this
        // runs again next frame.
        if (randomObjects == null || randomObjects.Length == 0)
        {
            //	１つも登録されていない場合は、何もしない
            return;
        }

		// Gathered before the reparent below, including inactive children and the placeholder's
		// own component.
		var bProps = gameObject.GetComponentsInChildren<AttachableProp>(true);

        //	指定されたランダム配置メッシュが見つかったらオンにして位置調整
        if (Array.Exists(randomObjects, s => s.name.Equals(randomPropName)))
        {
			GameObject candy = Array.Find(randomObjects, s => s.name.Equals(randomPropName));

			candy.SetActive(true);
			candy.transform.SetParent(gw.objSceneTop[gw.playArea].transform);
			candy.transform.localPosition = this.transform.localPosition;	//親モデルの場所を継承しながら移動
			// Lifts by the native ground offset for this index after copying the placeholder's
			// local position.
			candy.transform.Translate(0, MonoGetHitOffsetGround(this.placementIndex), 0);

			AttachableProp bComp = candy.GetComponent<AttachableProp>();
			bComp.mRenderers = candy.GetComponentsInChildren<MeshRenderer>(true);
			bComp.smRenderers = candy.GetComponentsInChildren<SkinnedMeshRenderer>(true);

			foreach (var mr in bComp.mRenderers)
			{
				mr.enabled = true;
			}
			foreach (var smr in bComp.smRenderers)
			{
				smr.enabled = true;
			}

			bComp.mMeshColliders = candy.GetComponentsInChildren<MeshCollider>();

			foreach (var mc in bComp.mMeshColliders)
			{
				mc.enabled = true;
			}

			if(bComp.u16MonoNameIdx != 0)
			{
				// カテゴリID取得
				string categoryID = gw.monoName.list[gm.gYm_MonoGetTrueNameIndex(bComp.u16MonoNameIdx)].CATEGORY_ID;
				// The third underscore-separated part of the category ID is parsed as the category
				// number; IDs with fewer parts leave it unchanged.
				string[] retCategoryID = categoryID.Split('_');
				if(retCategoryID.Length >= 3)
				{
				    bComp.u8MonoCategory = (short)(int.Parse(retCategoryID[2]));
 
				    // お宝リザルトのカテゴリシーン要素（小さいやつね）用
					if( ( gw.dicCategoryMonoID.ContainsKey( bComp.u8MonoCategory ) == false ) && ( bComp.f32Radius > 0.0f ) )
					{
						// Keeps the first name index seen per category, and only for props with a
						// positive radius.
						gw.dicCategoryMonoID.Add( bComp.u8MonoCategory, bComp.u16MonoNameIdx );
					}

				}
			}

			//	関連箇所をまとめて止める
			foreach (var bp in bProps)
			{
				if (bp != null)
				{
					gw.monoCtrlIndex[bp.monoControlIndex] = null;
					gw.activeProp[bp.monoControlIndex] = false;

					// アクティブでない（ランダム配置用）ということで、念のためを止めておく
					SimulationNativeMethods.SetPropStopFlag(bp.monoControlIndex, 1);
				}
			}

            // Registration comes after the stop loop because that loop also clears this index
            // through the placeholder's own component.
            bComp.s8RandomLocGroupNo = -1;
            bComp.monoControlIndex = this.placementIndex;
			gw.monoCtrlIndex[this.placementIndex] = bComp;
            gw.listProp[this.placementIndex] = bComp;
			gw.activeProp[this.placementIndex] = true;

			SimulationNativeMethods.SetPropStopFlag(this.placementIndex, 0);
        }
        else
        {
			//	どう見てもランダムにしては変なのでログ出ししちゃう
			if( !randomPropName.StartsWith("DUMMY") )
			{
				Debug.LogWarning("Random Prop Fails to Spwan: " + randomPropName); 
			}

			//	関連箇所をまとめて止める
			foreach (var bp in bProps)
			{
				if (bp != null)
				{
					gw.monoCtrlIndex[bp.monoControlIndex] = null;
					gw.activeProp[bp.monoControlIndex] = false;

					// アクティブでない（ランダム配置用）ということで、念のためを止めておく
					SimulationNativeMethods.SetPropStopFlag(bp.monoControlIndex, 1);
				}
			}
        }

        // Reparenting above keeps the chosen object out of the hierarchy removed here.
        DestroyImmediate(gameObject);
    }

	[DllImport("PS2KatamariSimulation")]
    private static extern float MonoGetHitOffsetGround(int placementIndex);

	[DllImport("PS2KatamariSimulation")]
    private static extern IntPtr MonoGetPlacementMonoDataName(int placementIndex);
}
