using UnityEngine;

/// <summary>
/// A prop of the stage. Each frame the simulation hands it whether it shows, whether it sticks to the
/// katamari, its alpha and its status byte; a shown prop takes its place from the simulation's matrix.
/// </summary>
public class AttachableProp : MonoBehaviour
{
    public static PS2KatamariSimulation mSimulation;

    /// <summary>The prop's slot in the simulation; -1 until one is assigned.</summary>
    public int monoControlIndex = -1;
    public int u16MonoNameIdx;
    public short u8MonoCategory;
    public int u8MonoIdNameNo;
    public int s8RandomLocGroupNo;
    public float f32Radius;
    public bool isMultiMesh;
    public bool isForceDisp;
    public bool isDisp;
    public bool isFarFadeIn;
    /// <summary>[1] turns a multi-mesh prop upright in the HUD's collected-prop window.</summary>
    public Quaternion[] monoRotation = { Quaternion.identity, Quaternion.identity };
    public MeshRenderer[] mRenderers;
    public SkinnedMeshRenderer[] smRenderers;
    public MeshCollider[] mMeshColliders;

    private bool mAttach;
    private float mAlpha = 1f;

    /// <summary>The prop takes its slot in the stage's lists as it starts (a disabled copy does not).</summary>
    void Start()
    {
        GlobalWork gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
        gWork.listProp[monoControlIndex] = gWork.monoCtrlIndex[monoControlIndex] = this;
        gWork.activeProp[monoControlIndex] = true;
    }

    public bool IsAttachedToKatamari
    {
        get { return mAttach; }
    }

    public void UpdateMono(bool isDisp, bool attach, float alpha, int status)
    {
        this.isDisp = isDisp;
        mAttach = attach;
        SetRenderers(isDisp);
        if (!isDisp)
        {
            return;
        }
        if (alpha != mAlpha)
        {
            mAlpha = alpha;
            SingletonMonoBehaviour<GlobalManager>.Instance.SetMeshFade(gameObject, alpha);
        }
        if (mSimulation == null || monoControlIndex < 0)
        {
            return;
        }
        // Rows 1 to 3 of the simulation's matrix are the up axis, the forward axis and the position;
        // a zero forward axis means the simulation has not placed the prop.
        Matrix4x4 m;
        mSimulation.GetPropMatrixFromSimulation(monoControlIndex, out m);
        if (m.m20 != 0f || m.m21 != 0f || m.m22 != 0f)
        {
            transform.localRotation = Quaternion.LookRotation(new Vector3(m.m20, m.m21, m.m22), new Vector3(m.m10, m.m11, m.m12));
            transform.localPosition = new Vector3(m.m30, m.m31, m.m32);
        }
    }

    /// <summary>Shows the prop to a camera at cameraPosition (the HUD's copy of a collected prop).</summary>
    public void DispProcess(Vector3 cameraPosition)
    {
        isDisp = true;
        SingletonMonoBehaviour<GlobalManager>.Instance.SetRender(gameObject, true);
    }

    private void SetRenderers(bool on)
    {
        if (mRenderers == null)
        {
            mRenderers = GetComponentsInChildren<MeshRenderer>(true);
        }
        if (smRenderers == null)
        {
            smRenderers = GetComponentsInChildren<SkinnedMeshRenderer>(true);
        }
        foreach (MeshRenderer r in mRenderers)
        {
            r.enabled = on;
        }
        foreach (SkinnedMeshRenderer r in smRenderers)
        {
            r.enabled = on;
        }
    }
}
