/*
 * Holds references to the stage HUD's cameras, panels, texts and animators, filled in the scene,
 * with no behaviour of its own. GameManager keeps one in its hudController field, so the HUD parts
 * can be reached from the stage's manager instead of being searched for in the scene.
 */
using UnityEngine;

/// <summary>
/// The stage HUD's scene references, read once by HUDManager when the game is ready.
/// </summary>
public class HUDController : MonoBehaviour
{
    public Camera propCamera;
    public Camera hudCamera;
    public Camera topCamera;
    public RectTransform transUIGameTimer;
    public RectTransform transKatamariScale;
    public GameObject objFpsLabel;
    public GameObject objUICanvas;
    public GameObject objContinue;
    public GameObject[] objMsgArrow;
    public GameObject objMsgArrowResult;
    public GameObject objVSPause;
    public GameObject[] objVSEscape;
    public GameObject[] objVSEscapeOn;
    public GameObject[] objVSEscapeOff;
    public GameObject objVSResult;
    public GameObject objVSMask;
    public GameObject[] objVsGuide;
    public Animator[] animVSScale;
    public GameObject objHUDFade;
    public GameObject objEarth;
    public GameObject objLine;
    public GameObject objUIKatamari;
    public GameObject objHUDTarget;
    public GameObject objHUDTarget2;
    public GameObject objHUDTarget3;
    public GameObject objMaxSizeText;
    public GameObject objKira;
    public GameObject objSetSize;
    public GameObject objKatamariMaxSizeText;
    public GameObject objKatamariMaxSizeText2;
    public GameObject[] tutorialDisable;
}
