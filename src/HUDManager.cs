/*
 * Drives the in-game HUD: Update waits until the game manager's HUD controller exists, caches its
 * cameras, timer texts, size widgets and canvases, then refreshes them every frame from the shared
 * GlobalWork state. Each player's current character is cloned onto named 3D canvases so the HUD
 * shows the prince, and OujiJumpAction moves the 1P clone to follow the player's jump camera
 * states. ShowCollectedProp clones a collected object into the prop canvas and starts countdowns
 * that Update runs to fade in a name window and flash a line toward the object, until
 * HideCollectedProp ends it. VS mode instead syncs escape and pause indicators, and both modes
 * share the remaining-time display, where s32RemainTime is divided by 30 for seconds and by 1800
 * for minutes.
 */
using System.Collections.Generic;
using UnityEngine;
using MyGame;
using UnityEngine.UI;
using DefineEnum;

public class HUDManager : MonoBehaviour
{
	[SerializeField]
	private float ratioCollectedProp = 1.0f;
	[SerializeField]
	private float sizeCollectedProp = 20.0f;

	/// <summary>
	/// Parent, local pose, scale and layer that CloneElement applies to a clone so it takes the
	/// place of a placeholder object in a canvas.
	/// </summary>
	private class CloneData
	{
		public Transform mParent;
		public Vector3 mPosition;
		public Quaternion mRotation;
		public Vector3 mScale;
		public int mLayer;
	}

	/// <summary>
	/// Filled by SetupCollectedPropElement; a non-null mParent is what lets the non-VS part of
	/// Update run at all.
	/// </summary>
	private CloneData mCollectedPropCloneData = new CloneData();
	/// <summary>
	/// Copied into mCollectedPropDisplayTimer each time a prop is shown, so the name window stays
	/// up for this many seconds.
	/// </summary>
	private float mCollectedPropDisplayTime = 3.50f;
	/// <summary>
	/// Three countdowns for the collected-prop line: [0] the window time, [1] the line's flash, and
	/// [2] a delay that must reach zero before [1] starts counting.
	/// </summary>
	private float[] s16TimeGetMono = new float[3];
	/// <summary>
	/// Only alpha[1] is used: the line's opacity, derived each frame from s16TimeGetMono[1].
	/// </summary>
	private float[] alpha = new float[2];
	/// <summary>
	/// Overwritten with the size of the Prop placeholder's mesh bounds when that mesh exists.
	/// </summary>
	public Vector3 mCloneTargetBounds = Vector3.one;
	/// <summary>
	/// Degrees per second for the collected prop's spin; 120 makes one full turn every three
	/// seconds.
	/// </summary>
	private float mPropRotationPerSecond = 120.0f;
	/// <summary>
	/// Read in the timer check at the end of Update to index oujiViewMode; the loop variable of the
	/// same name just before it is already out of scope there.
	/// </summary>
	public int playerNo;
	private float mKatamariScaleDefault = 20.0f;
	private float mKatamariScaleTarget = 30.0f;
	private float mKatamariScaleMax = 40.0f;
	private GameObject objUIKatamari;	// カタマリ関連
	private GameObject objUIGameTimer;	// タイマー関連
	/// <summary>
	/// Starts at -1, which no catch count equals, so the first frame in game type B places the
	/// sparkle and writes the count.
	/// </summary>
	private int u16CatchCountBOld = -1;

	// ゲーム終了時表示関連
	public bool isGameOver = false;
	/// <summary>
	/// Counts Update calls, not seconds, during the game-over move of the prince clone.
	/// </summary>
	int stepGameOver = 0;

	// ジャンプ演出用
	private Quaternion baseJumpRotation = Quaternion.identity;
	/// <summary>
	/// Base pose of the 1P clone, copied from the Prince placeholder in SetupCharacterElement;
	/// every jump resets to it.
	/// </summary>
	private Vector3 baseJumpPosition = Vector3.zero;
	private Vector3 startJumpPosition = Vector3.zero;
	private Vector3 goalJumpPosition = Vector3.zero;
	/// <summary>
	/// baseAngle and baseAxis are baseJumpRotation split by ToAngleAxis, so the 180 jump spin can
	/// be rebuilt around the same axis.
	/// </summary>
	private Vector3 baseAxis = Vector3.zero;
	/// <summary>
	/// END means no jump animation is running; any other value is the camera state seen on the
	/// previous frame.
	/// </summary>
	private Player.eCameraState cameraState = Player.eCameraState.END;

	public Camera HUDCamera;
	public Camera PropCamera;

	private bool mHUDLoaded;
	public GameObject[] objVSPausePrinceOn;
	public GameObject[] objVSPausePrinceOff;
	public GameObject[] mCharacterClone;
	public Transform[] transJungleBoard;
	private Animator[] mAnimatorClone;
	private GameObject[] mCharacterPauseCloneOn;
	private GameObject[] mCharacterPauseCloneOff;
	/// <summary>
	/// CanvasGroup on the parent of PropCanvas3D, faded from 0 to 1 while a collected prop is
	/// shown.
	/// </summary>
	private CanvasGroup collectedCanvasGroup;
	private GameObject objWarningBack;
	private GameObject objCollectBack;
	private GameObject objCollectBase;
	private GameObject objWarningEx;

	// 2P対戦用
	public Animator[] animVsMsg = null;
	public GameObject[] objVSHUDPrince = null;

	private float collectRot;
	private bool isSetUIKatamariEnable;

	private const float _TIME_GETMONO_FADE = 0.12f;
	private const float _TIME_GETMONO_CUR = 0.24f;
	private const float _TIME_GETMONO_CUR_FO = 0.12f;
	private const float _TIME_GETMONO_CUR_FI = 0.12f;
	private const float _TIME_GETMONO_WND = 3.5f;
	private const float _TIME_GETMONO_WND_FI = 3.38f;
	private const float _TIME_GETMONO_WND_FO = 0.12f;

	private float mCollectedPropDisplayTimer;
	private float mCollectedPropFadeTimer;
	private AttachableProp getAttachableProp;
	private GameObject mCollectedPropClone;
	private Animator mKatamariScaleAnimator;
	private Text mKatamariSizeText;
	private Text mKatamariMaxSizeText;
	private Text mKatamariMaxUnitText;
	private RectTransform mTimerHand;
	private RectTransform mTimerFace01;
	private RectTransform mTimerFace02;
	private Text mCollectedPropName;
	private Text mCollectedPropSize;
	private GameObject mCollectedPropWindow;

	public GameObject[] objVSEscape;
	public GameObject[] objVSEscapeOn;
	public GameObject[] objVSEscapeOff;
	public GameObject objVSContinue;
	public GameObject objVSResult;
	public GameObject objVSPause;
	public GameObject objVSMask;
	public GameObject[] objVsGuide;

	/// <summary>
	/// Set to -1 in Awake so the first size check always differs and the size widgets are refreshed
	/// at once.
	/// </summary>
	private float oldSizeInCentimetres;
	/// <summary>
	/// Last separation ratio seen in VS mode; escape indicators are reworked only when the ratio
	/// changes.
	/// </summary>
	private float oldSeparateRatio;

	private const float _CAM_Z = 19f;
	private const float _CAM_Y = 5f;

	/// <summary>
	/// True until Update finds the HUD controller; while true, Update returns before doing anything
	/// else.
	/// </summary>
	private bool isInit;
	private bool isDispFPS;
	private GameObject objLine;
	private Animator animSecTimer;
	private Vector3 srcPos;
	private TMPro.TextMeshProUGUI fpsLabel;
	private GlobalWork gWork;
	private GlobalManager gMan;
	private float frameCount;
	private float fpsNextTime;
	/// <summary>
	/// Last minute or second value written to the timer text, so texts and animations change only
	/// when the shown number changes.
	/// </summary>
	private int lastTimeAsInt;
	private GameObject objUICanvas;
	private GameObject objCollected;
	private GameObject objEarth;
	private GameObject objKira;
	/// <summary>
	/// Frames left before the type B sparkle hides; set to 60 when the count changes.
	/// </summary>
	private int objKiraCount;
	/// <summary>
	/// When true the UI canvas stays active even during a map change.
	/// </summary>
	private bool forceDisplayUI;
	private bool isTimerDispEnable;
	private RawImage rImage_mono;
	private RenderTexture renderTexture_mono;
	private float jumpTime;
	private float baseAngle;
	private bool isJump180;
	private bool isBrake;
	private float value;

	/// <summary>
	/// Registers this HUD in GlobalWork.manHUD and resets the per-game state; cameras and widgets
	/// are gathered later in Update because the HUD controller may not exist yet.
	/// </summary>
	private void Awake()
	{
		// Any real radius differs from -1, so the first frame rebuilds the size display.
		oldSizeInCentimetres = -1.0f;
		gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
		gMan = SingletonMonoBehaviour<GlobalManager>.Instance;
		gWork.manHUD = this;
		isDispFPS = false;
		fpsNextTime = Time.time + 1.0f;

		isGameOver = false;
		stepGameOver = 0;

		isSetUIKatamariEnable = true;
		isInit = true;

		if(objKira != null)
		{
			objKira.SetActive(false);
		}
		objKiraCount = 0;
		
		mHUDLoaded = true;

		// Two slots, filled with the 1P and 2P prince canvases by SetupCharacterElement.
		objVSHUDPrince = new GameObject[2];

		isTimerDispEnable = true;
	}

	/// <summary>
	/// Runs as a coroutine; outside the tutorial it makes a 256 by 256 render texture with a 16-bit
	/// depth buffer, which OnDestroy releases.
	/// </summary>
	private System.Collections.IEnumerator Start()
	{
		if (gWork.playMission != DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_TUTORIAL) {
			renderTexture_mono = new RenderTexture(256, 256, 16);

			mHUDLoaded = true;
			yield return null;
		}
	}

	private void OnDestroy()
	{
		// The render texture that Start made goes with the HUD.
		if(renderTexture_mono != null) {
			Destroy(renderTexture_mono);
		}
	}

	/// <summary>
	/// Animates clone 0 on the HUD: a hop and full spin while the player's 180 jump runs, and a
	/// rise, hold and fall driven by the player's jump camera states.
	/// </summary>
	private void OujiJumpAction()
	{
		if(mCharacterClone == null)
		{
			return;
		}
		Player player = gWork.player[0];
		if(player == null)
		{
			return;
		}

		// フラグ変化してたら 初期化
		if(isJump180 != player.IsJump180 || isBrake != player.IsBrake)
		{
			startJumpPosition = baseJumpPosition;
			mCharacterClone[0].transform.localRotation = baseJumpRotation;
			mCharacterClone[0].transform.localPosition = baseJumpPosition;
		}
		
		if(player.IsJump180 == true)
		{
			// PingPong on Jump180Time times 2 makes the hop go 0 to 40 and back as the time runs 0
			// to 1; at 0.25 the clone is 20 units up and turned 90 degrees from baseAngle.
			startJumpPosition.y = baseJumpPosition.y + Mathf.Lerp(0.0f, 40.0f, Mathf.PingPong (player.Jump180Time * 2.0f, 1.0f));
			mCharacterClone[0].transform.localPosition = startJumpPosition;
			float angleY = baseAngle - 360.0f * player.Jump180Time;
			mCharacterClone[0].transform.localRotation = Quaternion.AngleAxis(angleY, baseAxis);
		}

		isBrake = player.IsBrake;
		isJump180 = player.IsJump180;

		// Outside jump camera mode, or once the game is over or cleared, the base pose is restored
		// only on the first frame after a jump state, then the state is marked END.
		if(player.GetCameraMode() != Player.eCameraMode.GAMECAM_MODE_JUMP || gWork.u8State == DefineEnum.GAMEINFO_STATE.GAMEINFO_STATE_GAMEOVER || gWork.u8State == DefineEnum.GAMEINFO_STATE.GAMEINFO_STATE_GAMECLEAR)
		{
			if(cameraState != Player.eCameraState.END) // フレームの最後に 直す
			{	
				mCharacterClone[0].transform.localPosition = baseJumpPosition;
				mCharacterClone[0].transform.localRotation = baseJumpRotation;
			}
			cameraState = Player.eCameraState.END;
		}
		else
		{
			Player.eCameraState state = player.GetCameraState();
			switch(state)
			{
			case Player.eCameraState.GC_JUMPSTAT_UP:
				// Entering the rising state resets the clone and sets the goal 270 units above the
				// base.
				if(cameraState != state)
				{
					mCharacterClone[0].transform.localPosition = baseJumpPosition;
					mCharacterClone[0].transform.localRotation = baseJumpRotation;

					startJumpPosition = baseJumpPosition;
					goalJumpPosition = baseJumpPosition;
					goalJumpPosition.y += 270.0f;
					jumpTime = 0.0f;
				}

				jumpTime = Mathf.Clamp(jumpTime + Time.deltaTime, 0.0f, 1.0f);

				// Multiplying by 1.5 makes the rise finish after two thirds of a second; jumpTime
				// itself stays clamped to 0..1.
				float upTime = Mathf.Clamp(jumpTime * 1.5f, 0.0f, 1.0f);
				upTime = MyUtility.EasingOutF(MyUtility.EasingType.Quadratic, upTime, 0.0f, 1.0f, 1.0f);

				mCharacterClone[0].transform.localPosition = Vector3.Lerp(startJumpPosition, goalJumpPosition, upTime);
				break;
			case Player.eCameraState.GC_JUMPSTAT_STAY:
				// Holding at the top zeroes jumpTime, so a fall after a hold starts from the
				// beginning of its curve.
				jumpTime = 0.0f;
				break;
			case Player.eCameraState.GC_JUMPSTAT_DOWN:
				// The fall starts from wherever the clone is; if it follows the rise directly,
				// jumpTime is mirrored, so a rise cut at 0.4 starts the fall at 0.6, already 0.9
				// along its eased curve.
				if(cameraState != state)
				{
					startJumpPosition = mCharacterClone[0].transform.localPosition;
					goalJumpPosition = baseJumpPosition;
					if(jumpTime  != 0.0f)
					{
						jumpTime = 1.0f - jumpTime;
					}
				}

				jumpTime = Mathf.Clamp(jumpTime + Time.deltaTime, 0.0f, 1.0f);

				float downTime = Mathf.Clamp(jumpTime * 1.5f, 0.0f, 1.0f);
				downTime = MyUtility.EasingInF(MyUtility.EasingType.Quadratic, downTime, 0.0f, 1.0f, 1.0f);

				mCharacterClone[0].transform.localPosition = Vector3.Lerp(startJumpPosition, goalJumpPosition, downTime);
				break;
			}
			cameraState = state;
		}
	}

	/// <summary>
	/// Builds the HUD copies of each player's character, registers them with the player's animation
	/// controller, and moves each copy onto the 3D canvas whose name matches its role.
	/// </summary>
	private void SetupCharacterElement()
	{
		mCharacterClone = new GameObject[2];
		mAnimatorClone = new Animator[2];
		mCharacterPauseCloneOn = new GameObject[2];
		mCharacterPauseCloneOff = new GameObject[2];
		transJungleBoard = new Transform[2];

		// クローン作成
		for(int playerNo = Define.PLAYER_1; playerNo <= Define.PLAYER_2; playerNo++)
		{
			mCharacterClone[playerNo] = null;
			mAnimatorClone[playerNo] = null;
			if(gWork.player[playerNo] == null)
			{
				continue;
			}
			Player player = gWork.player[playerNo];
			GameObject currentCharacter = player.GetCurrentCharacter();
			if(currentCharacter == null)
			{
				continue;
			}
			// The clone is handed to the player's CharacterAnimationController, which is given
			// both the clone and its Animator.
			mCharacterClone[playerNo] = Instantiate(currentCharacter);
			mCharacterClone[playerNo].name = "HUD_CharacterClone";
			mAnimatorClone[playerNo] = mCharacterClone[playerNo].GetComponent<Animator>();
			CharacterAnimationController animController = player.GetComponent<CharacterAnimationController>();
			animController.SetClone(mCharacterClone[playerNo], mAnimatorClone[playerNo]);

			if(gWork.u8GameInfoMode == DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_VS)
			{
				// In VS mode two more copies per player are made for the pause screen's on and off
				// states.
				mCharacterPauseCloneOn[playerNo] = Instantiate(currentCharacter);
				mCharacterPauseCloneOff[playerNo] = Instantiate(currentCharacter);

				// 対戦ポーズ処理用にSetupしておく
				Define.SetLayer(mCharacterPauseCloneOn[playerNo], LayerMask.NameToLayer("HUDTop"));
				Define.SetLayer(mCharacterPauseCloneOff[playerNo], LayerMask.NameToLayer("HUDTop"));

				// The board on the main clone is kept so Update can turn it toward the HUD camera
				// each frame; the pause copies only have their boards' local rotation reset.
				transJungleBoard[playerNo] = mCharacterClone[playerNo].transform.Find("JungleBoard(Clone)");

				Transform jungleBoard = mCharacterPauseCloneOn[playerNo].transform.Find("JungleBoard(Clone)");
				if(jungleBoard != null)
				{
					jungleBoard.localRotation = Quaternion.identity;
				}
				jungleBoard = mCharacterPauseCloneOff[playerNo].transform.Find("JungleBoard(Clone)");
				if(jungleBoard != null)
				{
					jungleBoard.localRotation = Quaternion.identity;
				}
			}
		}

		Canvas[] canvasAll = FindObjectsOfType<Canvas>();
		foreach(Canvas canvas in canvasAll)
		{
			int playerNo = -1;
			// The pause canvas holds PrinceOn and PrinceOff placeholders for 1P and 2P; each copy
			// is placed at the origin facing 180 degrees and takes the placeholder's layer.
			if(canvas.name.Equals("PauseCursorCanvas3D"))
			{
				objVSPausePrinceOn = new GameObject[2];
				objVSPausePrinceOff = new GameObject[2];
				for(int n=0; n<2; n++)
				{
					objVSPausePrinceOn[n] = canvas.gameObject.transform.Find( "PrinceOn" + (1+n) + "P").gameObject;
					objVSPausePrinceOff[n] = canvas.gameObject.transform.Find("PrinceOff" + (1+n) + "P").gameObject;

					CloneData parData = new CloneData();
					parData.mParent = canvas.transform;
					parData.mPosition = new Vector3(0.0f, 0.0f, 0.0f);
					parData.mRotation = Quaternion.Euler(0.0f, 180.0f, 0.00f);
					parData.mScale = new Vector3(1.0f, 1.0f, 1.0f);
					parData.mLayer = objVSPausePrinceOn[n].layer;

					objVSPausePrinceOn[n].SetActive(false);
					CloneElement(mCharacterPauseCloneOn[n], parData);
					// CloneElement first parents the copy to the canvas; re-parenting with
					// worldPositionStays false keeps the same local pose relative to the
					// placeholder instead.
					mCharacterPauseCloneOn[n].transform.SetParent(objVSPausePrinceOn[n].transform, false);
					objVSPausePrinceOff[n].SetActive(false);
					CloneElement(mCharacterPauseCloneOff[n], parData);
					mCharacterPauseCloneOff[n].transform.SetParent(objVSPausePrinceOff[n].transform, false);
					if(gWork.selectCharacter[n] == 1)
					{
						gMan.OujiEquipItem(mCharacterPauseCloneOn[n]);
						gMan.OujiEquipItem(mCharacterPauseCloneOff[n]);
					}
				}
			}
			else if(canvas.name.Equals("PrinceCanvas3D_1P"))
			{
				playerNo = 0;
				objVSHUDPrince[0] = canvas.gameObject;
			}
			else if(canvas.name.Equals("PrinceCanvas3D_2P"))
			{
				playerNo = 1;
				objVSHUDPrince[1] = canvas.gameObject;
			}
			else if(canvas.name == "PrinceCanvas3D")
			{
				playerNo = 0;
			}

			// For a prince canvas, the clone takes over the hidden Prince placeholder's local
			// pose, scale and layer.
			if(playerNo != -1)
			{
				Transform princePrefab = canvas.transform.Find("Prince");
	
				CloneData parData = new CloneData();
				parData.mParent = canvas.transform;
				parData.mPosition = princePrefab.transform.localPosition;
				parData.mRotation = princePrefab.transform.localRotation;
				parData.mScale = princePrefab.transform.localScale;
				parData.mLayer = princePrefab.gameObject.layer;
	
				princePrefab.gameObject.SetActive(false);
	
				CloneElement(mCharacterClone[playerNo], parData);

				// The base jump pose is recorded from the placeholder just used, so with several
				// prince canvases it comes from the last one handled.
				baseJumpPosition = parData.mPosition;
				baseJumpRotation = parData.mRotation;
				baseJumpRotation.ToAngleAxis (out baseAngle, out baseAxis);
			}
		}

		// 残りクローンの処理
		for(int playerNo = 0; playerNo < 2; playerNo++)
		{
			if(mCharacterClone[playerNo] != null)
			{
				Define.SetLayer(mCharacterClone[playerNo], LayerMask.NameToLayer("HUDTop"));
			}
		}
	}

	/// <summary>
	/// Finds the PropCanvas3D canvas and records where collected props are shown, the name and size
	/// texts, the warning and circle widgets, and the sibling RawImage whose name starts with
	/// CollectProp_2D.
	/// </summary>
	private void SetupCollectedPropElement()
	{
		Canvas[] canvasAll = FindObjectsOfType<Canvas>();
		foreach(Canvas canvas in canvasAll)
		{
			if(!canvas.name.Equals("PropCanvas3D"))
			{
				continue;
			}

			Transform princePrefab = canvas.transform.Find("Prop");

			collectedCanvasGroup = canvas.transform.parent.gameObject.GetComponent<CanvasGroup>();

			MeshCollider meshCol = princePrefab.GetComponentInChildren<MeshCollider>();
			if((meshCol != null) && (meshCol.sharedMesh != null))
			{
				mCloneTargetBounds = meshCol.sharedMesh.bounds.size;
			}

			// mScale is not set here, so CloneElement applies this data with a zero scale vector.
			mCollectedPropCloneData.mParent = canvas.transform;
			mCollectedPropCloneData.mPosition = princePrefab.transform.localPosition;
			mCollectedPropCloneData.mRotation = princePrefab.transform.localRotation;
			mCollectedPropCloneData.mLayer = princePrefab.gameObject.layer;

			// ゲット表示
			GameObject collectedPropNameObj = GameObject.Find("Circle_back0/CollectedPropName");
			mCollectedPropName = collectedPropNameObj.GetComponent<Text>();
			GameObject collectedPropSizeObj = GameObject.Find("Circle_back0/CollectedPropSize");
			mCollectedPropSize = collectedPropSizeObj.GetComponent<Text>();
			mCollectedPropWindow = GameObject.Find("window_name");
			mCollectedPropWindow.SetActive(false);

			// コレクション時の子供アイテムを非表示にする
			princePrefab.gameObject.SetActive(false);

			// 円作成
			objWarningBack = canvas.transform.Find("ItemCircleSet/WarningSet").gameObject;
			objWarningBack.SetActive(false);
			objWarningEx = canvas.transform.Find("ItemCircleSet/WarningSet/panicSign").gameObject;
			objCollectBack = canvas.transform.Find("ItemCircleSet/Circle_back0").gameObject;
			objCollectBack.SetActive(false);
			objCollectBase = objCollectBack.transform.parent.parent.gameObject;

			// Fill2DのRawImageをHUDCacheで取得かつ、ゲームで表示する大きさに
			// 取得(キャラ用を兼ねて取得のため)
			for(int i = 0; i < canvas.transform.parent.childCount; i++)
			{
				Transform centerObj = canvas.transform.parent.GetChild(i);
				if(centerObj.name.StartsWith("CollectProp_2D"))
				{
					rImage_mono = centerObj.GetComponent<RawImage>();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Takes the first Animator under the given transform as the scale animator; the size text is
	/// looked up only once, on the parent's parent.
	/// </summary>
	private void SetupKatamariScaleElement(RectTransform parent)
	{
		mKatamariScaleAnimator = parent.GetComponentInChildren<Animator>();
		if(mKatamariSizeText == null)
		{
			Transform textObj = parent.parent.Find("SizeText");
			if(textObj != null)
			{
				mKatamariSizeText = textObj.GetComponent<Text>();
			}
		}
	}

	/// <summary>
	/// Re-binds the timer widgets without hiding them and copies the given minute and second texts
	/// into the HUD controller's timer.
	/// </summary>
	public void ReSetupTimer(Text _text_CountDown, Text _text_CountDown_last)
	{
		HUDController hController = gWork.manGame.hudController;
		if( hController != null )
		{
			SetupKatamariTimerElement(hController.transUIGameTimer, false);
			hController.transUIGameTimer.Find("CountDown").GetComponent<Text>().text = _text_CountDown.text;
			hController.transUIGameTimer.Find("CountDown_last").GetComponent<Text>().text = _text_CountDown_last.text;
		}
	}

	/// <summary>
	/// textTimeTarget[1] receives the minutes text and [0] the seconds text; with changeAnimator
	/// true both start hidden until the timer code in Update shows one.
	/// </summary>
	public void SetupKatamariTimerElement(RectTransform parent, bool changeAnimator = true)
	{
		Transform textObj;

		// 制限時間：分
		textObj = parent.Find("CountDown");
		if(textObj != null)
		{
			gWork.textTimeTarget[1] = textObj.gameObject.GetComponent<Text>();
			if(changeAnimator == true)
			{
				gWork.textTimeTarget[1].gameObject.SetActive(false);
			}
		}
		// 制限時間：秒
		textObj = parent.Find("CountDown_last");
		if(textObj != null)
		{
			gWork.textTimeTarget[0] = textObj.gameObject.GetComponent<Text>();
			if(changeAnimator == true)
			{
				gWork.textTimeTarget[0].gameObject.SetActive(false);
			}
			animSecTimer = gWork.textTimeTarget[0].gameObject.GetComponent<Animator>();
			
		}
		// タイマー用針
		textObj = parent.Find("I_TimerHand");
		if(textObj != null)
		{
			mTimerHand = textObj.GetComponent<RectTransform>();
		}
		// タイマー用背景1面
		textObj = parent.Find("I_TimerFace_01");
		if(textObj != null)
		{
			// Face 01 is shown during the minute phase; face 02 replaces it when the seconds
			// countdown starts.
			mTimerFace01 = textObj.GetComponent<RectTransform>();
			mTimerFace01.gameObject.SetActive(true);
		}
		// タイマー用背景2面
		textObj = parent.Find("I_TimerFace_02");
		if(textObj != null)
		{
			mTimerFace02 = textObj.GetComponent<RectTransform>();
			mTimerFace02.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		float deltaTime = Time.deltaTime;

		// ゲーム準備完了待ち
		if(isInit)
		{
			// Setup waits for the game manager's HUD controller; until it exists Update returns
			// before anything else.
			HUDController hController = gWork.manGame.hudController;
			if(hController != null)
			{
				// 共通
				PropCamera = hController.propCamera;
				PropCamera.gameObject.SetActive(false);
				HUDCamera = hController.hudCamera;
				gWork.camUI = HUDCamera;
				gWork.camUITop = hController.topCamera;
				gWork.feedBackEffect = hController.topCamera.gameObject.GetComponent<FeedbackEffect>();
				objUIGameTimer = hController.transUIGameTimer.gameObject;
				// Outside VS mode, game type X has no timer: the object is destroyed and its
				// reference cleared, which the timer visibility check at the end of Update tests
				// for.
				if (gWork.u8GameInfoMode != DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_VS && gWork.u8GameType == DefineEnum.GI_GAMETYPE.GI_GAMETYPE_X) {
					DestroyImmediate(objUIGameTimer);
					objUIGameTimer = null;
				} else {
					SetupKatamariTimerElement(hController.transUIGameTimer);
				}
				fpsLabel = hController.objFpsLabel.GetComponent<TMPro.TextMeshProUGUI>();
				hController.objFpsLabel.SetActive(false);
				// Depth-only clearing keeps the colour drawn by earlier cameras, so the HUD draws
				// over the game view.
				HUDCamera.clearFlags = CameraClearFlags.Depth;
				SetupCharacterElement();
				objUICanvas = hController.objUICanvas;


                // Turns off any AudioListener on the HUD camera so it does not act as a listener.
                AudioListener disAudio =  HUDCamera.GetComponent<AudioListener>();
                if (disAudio)
                {
                    disAudio.enabled = false;
                }

				// 1Pのカメラで処理判別(2Pカメラを使用していないので)
				if(gWork.u8GameInfoMode == DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_VS)
				{
					hController.objContinue.SetActive(false);
					// 対戦用矢印の初期化
					for(int i = 0; i < hController.objMsgArrow.Length; i++)
					{
						hController.objMsgArrow[i].SetActive(false);
					}
					hController.objMsgArrowResult.SetActive(false);
					objVSPause = hController.objVSPause;
					objVSEscape = hController.objVSEscape;
					objVSEscapeOn = hController.objVSEscapeOn;
					objVSEscapeOff = hController.objVSEscapeOff;
					objVSContinue = hController.objContinue;
					objVSResult = hController.objVSResult;
					objVSMask = hController.objVSMask;
					if(hController.objVsGuide != null)
					{
						objVsGuide = new GameObject[hController.objVsGuide.Length];
						for(int i = 0; i < hController.objVsGuide.Length; i++)
						{
							objVsGuide[i] = hController.objVsGuide[i];
						}
					}

					objVSMask.SetActive(false);

					// Takes the Animators of the first three message arrows, so objMsgArrow needs
					// at least three entries.
					animVsMsg = new Animator[3];
					for(int i = 0; i < 3; i++)
					{
						animVsMsg[i] = hController.objMsgArrow[i].GetComponent<Animator>();
					}

					// ゲーム中勝敗表示
					for(int i = 0; i < 2; i++)
					{
						hController.objVSEscape[i].SetActive(false);
						hController.objVSEscapeOn[i].SetActive(false);
						hController.objVSEscapeOff[i].SetActive(false);
					}
					gWork.objVsMsgArrow = hController.objMsgArrow;
					gWork.animVsScale = hController.animVSScale;
					gWork.objVsMsgArrowResult = hController.objMsgArrowResult;
					gWork.objVsContinue = hController.objContinue;
				}
				else
				{
					gWork.camUITop.depth = 1.0f;

					SetupCollectedPropElement();

					gMan.objHUDFade = hController.objHUDFade;
					objEarth = hController.objEarth;

					// 回転ゲージ
					objLine = hController.objLine;
					objLine.SetActive(false);
					
					// カタマリ関連
					objUIKatamari = hController.objUIKatamari;
					if (gWork.u8GameType == DefineEnum.GI_GAMETYPE.GI_GAMETYPE_E) {
						hController.transKatamariScale.gameObject.SetActive(false);
					} else {
						SetupKatamariScaleElement(hController.transKatamariScale);
					}
					gWork.objHUDTarget = hController.objHUDTarget;
					gWork.objHUDTarget.SetActive(false);

					if (gWork.u8GameType != DefineEnum.GI_GAMETYPE.GI_GAMETYPE_B) {
						mKatamariMaxSizeText = hController.objMaxSizeText.GetComponent<Text>();
						// The clear diameter is shown in metres from 100 up and in centimetres
						// below; 250 gives 2.5m and 45 gives 45cm, while the #.# format drops a
						// zero before the point, so 0.5 would read .5cm.
						if (gWork.f32ClearDiameter >= 100.0f)
							mKatamariMaxSizeText.text = (gWork.f32ClearDiameter / 100.0f).ToString("#.#") + "m";
						else
							mKatamariMaxSizeText.text = gWork.f32ClearDiameter.ToString("#.#")  + "cm";
					}
					
					gWork.objHUDTarget2 = hController.objHUDTarget2;
					gWork.objHUDTarget3 = hController.objHUDTarget3;
					objKira = hController.objKira;
					if(gWork.u8GameType == DefineEnum.GI_GAMETYPE.GI_GAMETYPE_A ||
						gWork.u8GameType == DefineEnum.GI_GAMETYPE.GI_GAMETYPE_B ||
						gWork.u8GameType == DefineEnum.GI_GAMETYPE.GI_GAMETYPE_C ||
						gWork.u8GameType == DefineEnum.GI_GAMETYPE.GI_GAMETYPE_D ||
						gWork.u8GameType == DefineEnum.GI_GAMETYPE.GI_GAMETYPE_E)
					{
						if(gWork.u8GameType == DefineEnum.GI_GAMETYPE.GI_GAMETYPE_E) {
							gWork.objHUDTarget2.SetActive(false);
							hController.objSetSize.SetActive(false);
						} else {
							// Missions 17 and 19 hide both max-size texts and instead turn on
							// child 4 or child 5 of the second target object.
							if((gWork.playMission != DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_17) &&
								(gWork.playMission != DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_19)) {
								mKatamariMaxSizeText = hController.objKatamariMaxSizeText.GetComponent<Text>();
								hController.objKatamariMaxSizeText2.GetComponent<Text>().text = gMan.GetPropUnit();
								hController.objKatamariMaxSizeText.SetActive(true);
								hController.objKatamariMaxSizeText2.SetActive(true);
							} else {
								hController.objKatamariMaxSizeText.SetActive(false);
								hController.objKatamariMaxSizeText2.SetActive(false);
								gWork.objHUDTarget2.transform.GetChild(4).gameObject.SetActive(false);
								gWork.objHUDTarget2.transform.GetChild(5).gameObject.SetActive(false);
								switch(gWork.playMission) {
								case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_17:
									gWork.objHUDTarget2.transform.GetChild(4).gameObject.SetActive(true);
									break;
								case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_19:
									gWork.objHUDTarget2.transform.GetChild(5).gameObject.SetActive(true);
									break;
								}
							}
						}
					}
					else
					{
						gWork.objHUDTarget2.SetActive(false);
					}

					// チュートリアルディスエーブル処理
					if(gWork.u8GameMode == DefineEnum.GI_GMODE.GI_GMODE_TUTORIAL && hController.tutorialDisable != null)
					{
						for(int i = 0; i < hController.tutorialDisable.Length; i++)
						{
							hController.tutorialDisable[i].SetActive(false);
						}
					}

				}

				isInit = false;
			}
			else
			{
				return;
			}
		}

		// FPSが表示対象か
		frameCount++;
		// When the debug FPS flag changes, the label follows it and counting restarts with a fresh
		// one-second window.
		if(GameDebug.canDisplayFPS != isDispFPS)
		{
			isDispFPS = GameDebug.canDisplayFPS;
			if(fpsLabel.gameObject.activeSelf != isDispFPS)
			{
				fpsLabel.gameObject.SetActive(isDispFPS);
			}
			frameCount = 0.0f;
			fpsNextTime = Time.time + 1.0f;
		}
		// Shows frames counted over the last second; adding 1 to fpsNextTime rather than resetting
		// it from Time.time keeps the windows one second apart.
		if(isDispFPS && Time.time >= fpsNextTime)
		{
			if(isDispFPS && fpsLabel != null)
			{
				fpsLabel.SetText("FPS {0}", frameCount);
			}
			frameCount = 0.0f;
			fpsNextTime += 1.0f;
		}
		
		bool activeKatamari = true;

		// player
		if (gWork.u8GameInfoMode == DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_VS)
		{
			for(int n=0; n<2; n++) {
				// The look-at point differs from the board only in z, set to the HUD camera's z,
				// so the board faces along the z axis.
				if (transJungleBoard[n] != null) {
					transJungleBoard[n].LookAt(new Vector3(
						transJungleBoard[n].position.x,
						transJungleBoard[n].position.y,
						HUDCamera.transform.position.z));
				}
			}

			// Pause処理
			if(gWork.u8Pause != 0)
			{
				for(int i = 0; i < 2; i++)
				{
					if(objVSEscape[i].activeSelf == true)
					{
						objVSEscape[i].SetActive(false);
					}
				}
			}
			else
			{
				if(gWork.u8SwFreeze == 0)
				{
					// ジョイパッド、ポーズ処理
					// 今回表示するものを調べる
					int index = -1;
					// Exact float matches choose the indicator: 1.1 selects index 1, -1.1 selects
					// index 0, and any other ratio selects none.
					if(gWork.f32SeparateRatio == 1.1f)
					{
						index = 1;
					}
					else if(gWork.f32SeparateRatio == -1.1f)
					{
						index = 0;
					}
					if(index != -1)
					{
						if(objVSEscape[index].activeSelf == false)
						{
							objVSEscape[index].SetActive(true);
						}
					}

					// On a ratio change, either both indicators hide or the chosen one shows and
					// the other hides; the ratio is then stored.
					if(gWork.f32SeparateRatio != oldSeparateRatio)
					{
						if(index == -1)
						{
							for(int i = 0; i < 2; i++)
							{
								if(objVSEscape[i].activeSelf == true)
								{
									objVSEscape[i].SetActive(false);
								}
							}
						}
						else
						{
							if(objVSEscape[index].activeSelf == false)
							{
								objVSEscape[index].SetActive(true);
							}

							if(objVSEscape[1 - index].activeSelf == true)
							{
								objVSEscape[1 - index].SetActive(false);
							}
						}

						// 記録
						oldSeparateRatio = gWork.f32SeparateRatio;
					}


					// 対象があるならスイッチのON、OFFを同期させる
					if(index != -1)
					{
						if(gWork.player[index].isControllerOn == true)
						{
							if(objVSEscapeOn[index].activeSelf == false)
							{
								objVSEscapeOn[index].SetActive(true);
							}
							if(objVSEscapeOff[index].activeSelf == true)
							{
								objVSEscapeOff[index].SetActive(false);
							}
						}
						else
						{
							if(objVSEscapeOff[index].activeSelf == false)
							{
								objVSEscapeOff[index].SetActive(true);
							}
							if(objVSEscapeOn[index].activeSelf == true)
							{
								objVSEscapeOn[index].SetActive(false);
							}
						}
					}
				}
			}
		}
		else
		{
			// Non-VS HUD work needs the prop canvas and a finished game-state setup; otherwise
			// Update returns before the player, timer and canvas steps.
			if(mCollectedPropCloneData.mParent != null && gWork.isInitGameState == false)
			{
				// ゲームオーバー演出用
				// ナナメ上におうじを持っていく感じ
				if(isGameOver == true){
					// Frame 0 stores the start position; frames 1 to 119 move toward the fixed
					// point at step/120 of the way and spin 360 degrees per 60 frames, so frame 60
					// is halfway with a yaw of 220; frame 119 starts the HANG motion.
					if(stepGameOver == 0) {
						srcPos = mCharacterClone[0].transform.localPosition;
					} else if(stepGameOver < 120) {
						float per = (float)stepGameOver / 60.0f;
						mCharacterClone[0].transform.localPosition = Vector3.Lerp(srcPos, new Vector3(81.0f, -370.0f, 400.0f), per * 0.5f);
						mCharacterClone[0].transform.rotation = Quaternion.Euler(0.0f, -140.0f + 360.0f * per, 0.0f);
						if(stepGameOver == 119) {
							// Side Idle(1)へ変更
							gWork.player[0].CharacterAnimController.PlayAnimation(DefineEnum.OUJI_MOT.OUJI_MOT_HANG, 1.0f);
						}
					}
   					stepGameOver++;
					// Returning here skips every later step of Update while the game-over move
					// runs.
					return;
				} else {

					bool dispKiraWaku = false;
					bool dispKiraWakuEx = false;


					// Pause処理（UIを非表示に）
					if(gWork.u8Pause != 0)
					{
						if(mCollectedPropClone != null)
						{
							mCollectedPropClone.SetActive(false);
						}
						if(objLine != null)
						{
							objLine.SetActive(false);
						}
						if(mCollectedPropCloneData.mParent.parent.gameObject.activeSelf == true)
						{
							mCollectedPropCloneData.mParent.parent.gameObject.SetActive(false);
						}
					}
					else
					{
						if(mCollectedPropCloneData.mParent.parent.gameObject.activeSelf == false)
						{
							mCollectedPropCloneData.mParent.parent.gameObject.SetActive(true);
						}

						if(objCollectBack != null)
						{
							// 警告表示処理
							if(gWork.alermMode[0] == 0)
							{
								if(objWarningBack.activeSelf == true)
								{
									objWarningBack.SetActive(false);
								}
							}
							else
							{
								if(objWarningBack.activeSelf == false)
								{
									objWarningBack.SetActive(true);
								}

								bool _dispKiraWaku = true;
								if(mCollectedPropClone != null)
								{
									_dispKiraWaku = false;
								}
								if(objWarningEx.activeSelf != _dispKiraWaku)
								{
									objWarningEx.SetActive(_dispKiraWaku);
								}
							}

							// The prop clone spins around y from 0 each time it is reactivated;
							// multi-mesh props also get monoRotation[1] applied after the spin.
							if(mCollectedPropClone != null)
							{
								if(mCollectedPropClone.activeSelf == false)
								{
									mCollectedPropClone.SetActive(true);
									collectRot = 0;
								}

								AttachableProp attachableProp = mCollectedPropClone.GetComponentInChildren<AttachableProp>();
								// プロップを回転させる
								mCollectedPropClone.transform.rotation = Quaternion.Euler(0.0f, collectRot, 0.0f);

								if(attachableProp.isMultiMesh == true)
								{
									mCollectedPropClone.transform.rotation = mCollectedPropClone.transform.rotation * attachableProp.monoRotation[1];
								}

								attachableProp.DispProcess(PropCamera.transform.position);

								collectRot += mPropRotationPerSecond * deltaTime;
							}
	
							// The canvas alpha is twice the fade timer, so it reaches full after
							// half a second.
							if(mCollectedPropDisplayTimer > 0.0f && getAttachableProp != null)
							{
								mCollectedPropFadeTimer += deltaTime;
								collectedCanvasGroup.alpha = Mathf.Lerp(0.0f, 1.0f, mCollectedPropFadeTimer * 2.0f);	// 1sec

								s16TimeGetMono[0] -= deltaTime;
								if(s16TimeGetMono[2] <= 0 && s16TimeGetMono[1] > 0) {
									s16TimeGetMono[1] -= deltaTime;
								}

								// カーテン用
								if(s16TimeGetMono[2] <= 0) {
									if(s16TimeGetMono[1] >= _TIME_GETMONO_CUR_FO) {
										alpha[1] =
											((s16TimeGetMono[1] - _TIME_GETMONO_CUR_FO) / _TIME_GETMONO_CUR_FO);
										alpha[1] = 1 - alpha[1];
									} else {
										if(s16TimeGetMono[1] >= _TIME_GETMONO_CUR_FO) {
											alpha[1] = 1.0f;
										} else {
											alpha[1] =
												s16TimeGetMono[1] / _TIME_GETMONO_CUR_FO;
										}
									}
								} else {
									s16TimeGetMono[2] -= deltaTime;
									alpha[1] = 0;
								}

								// The line is drawn only while it has some alpha and the collected
								// object is attached to the katamari.
								if(objCollected != null && alpha[1] > 0f && getAttachableProp.IsAttachedToKatamari)
								{
									// カメラ同士の画面比で対応
									Vector2 pos = Vector2.zero;
									RectTransform parent = objUICanvas.GetComponent<RectTransform>();

									// The object's screen point from game camera 0 is rescaled to
									// the full screen width and a 16:9 height.
									Vector2 vec = RectTransformUtility.WorldToScreenPoint(gWork.camGame[0], objCollected.transform.position);
									// 変換前の比率だけ取得
									float viewwidth = gWork.camGame[0].pixelWidth;
				                   	vec.x *= (float)Screen.width / (float)gWork.camGame[0].pixelWidth;   // recalculate 
				                   	vec.y *= Screen.width * 0.5625f / gWork.camGame[0].pixelHeight;
									
									float _wRatio = 1.7777778f;
									// Wider than 16:9 screens lose the side bars from x: at 2560
									// by 1080 the content is 1920 wide and x moves left 320;
									// taller screens add the top bar to y, 60 at 1920 by 1200.
									if ((float)Screen.width / (float)Screen.height > _wRatio) { // HD以上(大きい方に合わせて)
										viewwidth = Screen.height * _wRatio;
										vec.x -= (Screen.width - Screen.height * _wRatio) * 0.5f;
									} else { // WVGA(大きい方に合わせて)
										viewwidth = Screen.width;
										vec.y += (Screen.height - Screen.width * 0.5625f) * 0.5f;
									}

				                   	RectTransformUtility.ScreenPointToLocalPointInRectangle(parent, vec, HUDCamera, out pos);

									Vector3 originPos = objLine.transform.localPosition;
									float _x = originPos.x - pos.x;
									float _y = originPos.y - pos.y;
									// The angle is that of the vector from the target point to the
									// line's origin, in canvas units.
									float rot = Mathf.Atan2(_y, _x);
									float angle = Mathf.Rad2Deg * rot;

									RectTransform rect = objLine.transform.GetComponent<RectTransform>();
									Vector2 size = rect.sizeDelta;

									float viewRatio = 1.5f;

									// 物理上の画面間にある線と見た目を同期させるため
									// 画面幅の違いによる影響を計算
									viewRatio = gWork.texRender == null ? (HUDCamera.pixelWidth / viewwidth) : ((float)HUDCamera.pixelWidth / (float)gWork.texRender.width);

									float distance = Vector2.Distance(
										new Vector2(originPos.x, originPos.y),
										pos)
										* viewRatio;

									rect.sizeDelta = new Vector2(
										distance,
										size.y);

									size = new Vector2(
										distance,
										size.y);

                                    objLine.transform.rotation = Quaternion.Euler(0.0f, 0.0f, angle);
									if(objLine.activeSelf == false)
									{
										objLine.SetActive(true);
									}

									// フルカラー
									objLine.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, alpha[1]);
								}
								else
								{
									if(objLine.activeSelf == true)
									{
										objLine.SetActive(false);
									}
								}

								// When the display timer runs out the prop is hidden; until then
								// the circle base and back stay visible.
								mCollectedPropDisplayTimer -= deltaTime;
								if(mCollectedPropDisplayTimer <= 0.0f)
								{
									mCollectedPropDisplayTimer = 0;

									HideCollectedProp();
								} else {
									dispKiraWaku = true;
									dispKiraWakuEx = true;
								}
							}

							// An active warning keeps the circle base visible even with no prop
							// shown.
							if(gWork.alermMode[0] != 0) {
								dispKiraWaku = true;
							}
							if(objCollectBase.activeSelf != dispKiraWaku) {
								objCollectBase.SetActive(dispKiraWaku);
							}
							if(objCollectBack.activeSelf != dispKiraWakuEx) {
								objCollectBack.SetActive(dispKiraWakuEx);
							}
						}
					}
	
					// renewal Jump
					OujiJumpAction();
				}

				// The katamari UI is hidden when the view mode of the current player is 2 or the
				// game is paused.
				if(gWork.oujiViewMode[gWork.u8Player] == 2 || gWork.u8Pause == Define.ON) {
					activeKatamari = false;
				}

				if(gWork.u8GameMode != DefineEnum.GI_GMODE.GI_GMODE_TUTORIAL)
				{
					// カタマリ用表示情報
					if(isSetUIKatamariEnable != activeKatamari)
					{
						// Alpha is set on every CanvasRenderer, inactive ones included, and only
						// when the wanted state changes.
						CanvasRenderer[] crArray = objUIKatamari.GetComponentsInChildren<CanvasRenderer>(true);
						foreach(CanvasRenderer cr in crArray){
							cr.SetAlpha(activeKatamari ? 1 : 0);
						}
						isSetUIKatamariEnable = activeKatamari;
					}
				}
	
				// おうじゲームオーバー時（ムービーが終わる前に事前に今取れる状態へ）
				// 今取れる状態から自然にムービが終わる時に）
				if(gWork.isOujiGameOver == true)
				{
					int stepMode = gWork.stepOujiGameOver;
					if(stepMode == 1) {
						// 手を後ろへ持ってくる
						gWork.player[0].CharacterAnimController.PlayAnimation(DefineEnum.OUJI_MOT.OUJI_MOT_HANG, 1.0f);
					}

					return;
				}
	
				float RSize;
				RSize = gWork.katamariRadius[0];
				// The size widgets are rebuilt only when the katamari radius changes.
				if(oldSizeInCentimetres != RSize)
				{
					oldSizeInCentimetres = RSize;
					float percentage = gWork.katamariRadiusTargetPercent[0];

					float scale = 1.0f;
					// Missions with enum values 1 to 10 scale by the target percent; the
					// constellation missions scale by the catch fraction, so 12 of 40 gives 1.3;
					// any scale is capped at 2.4.
					if(1 <= (int)gWork.playMission && (int)gWork.playMission <= 10)
					{
						scale = scale + gWork.katamariRadiusTargetPercent[0];
					}
					else if( 11 <= (int)gWork.playMission && (int)gWork.playMission <= 16
						|| gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_18
					)
					{
						int max = GlobalManager.GetConstellationMaximum(gWork.playMission);
						int catchCount = SimulationNativeMethods.GetKatamariCatchCountB();
						scale = scale + (float)catchCount/(float)max;
					}

					if(scale > 2.4f)
					{
						scale = 2.4f;
					}

					if(mKatamariScaleAnimator != null)
					{
						mKatamariScaleAnimator.transform.localScale = new Vector3(scale, scale, scale);
					}
					if(mKatamariSizeText != null)
					{
						// The radius is multiplied by 10 and truncated before StringHelper builds
						// the size text.
						Dictionary<string, int> dicSizeUnit = StringHelper.GetDiplayKatariSizeUnit((int)(gWork.katamariRadius[0] * 10.0f));
						string textSize = StringHelper.ConvertSizeToString(dicSizeUnit, gWork);
						
						mKatamariSizeText.text = textSize;
					}
				}
				if(gWork.u8GameType == DefineEnum.GI_GAMETYPE.GI_GAMETYPE_B && mKatamariMaxSizeText != null)
				{
					if(u16CatchCountBOld != gWork.u16CatchCountB)
					{
						u16CatchCountBOld = gWork.u16CatchCountB;
						if(objKira.activeSelf)
						{
							objKira.SetActive(false);
						}
						Vector3 kiraPos = objKira.transform.localPosition;
						// Sparkle x position depends on digit count, starting at 38, 78 or 118 for
						// three, two or one digits, and shifts 10 per digit equal to 1, presumably
						// because that glyph is narrower.
						if(u16CatchCountBOld > 99) {
							kiraPos.x = 38;
							if(u16CatchCountBOld / 100 == 1) {
								kiraPos.x += 10;
							}
							if((u16CatchCountBOld / 10) % 10 == 1) {
								kiraPos.x += 10;
							}
							if(u16CatchCountBOld % 10 == 1) {
								kiraPos.x += 10;
							}
						} else if(u16CatchCountBOld > 9) {
							kiraPos.x = 78;
							if(u16CatchCountBOld / 10 == 1) {
								kiraPos.x += 10;
							}
							if(u16CatchCountBOld % 10 == 1) {
								kiraPos.x += 10;
							}
						} else {
							kiraPos.x = 118;
							if(u16CatchCountBOld == 1) {
								kiraPos.x += 10;
							}
						}
						objKira.transform.localPosition = kiraPos;
						objKira.SetActive(true);
						// The sparkle stays for 60 Update calls unless the count changes again.
						objKiraCount = 60;
					} else {
						if(objKiraCount > 0) {
							objKiraCount--;
							if(objKiraCount == 0) {
								objKira.SetActive(false);
							}
						}
					}
	
					mKatamariMaxSizeText.text = gWork.u16CatchCountB.ToString(string.Empty);
				}
			}
			else
			{
				return;
			}
		}

		// 自分の状態をおうじに反映
		for(int playerNo = 0; playerNo < 2; playerNo++)
		{
			if(gWork.player[playerNo] == null ||
				gWork.player[playerNo].f32Alpha == 1.0f
				)
			{
				continue;
			}

			// 床用（おうじ用）
			if(objEarth != null)
			{
				objEarth.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, gWork.player[playerNo].f32Alpha);
			}	

			SkinnedMeshRenderer[] renderers = mCharacterClone[playerNo].GetComponentsInChildren<SkinnedMeshRenderer>(true);
			foreach (SkinnedMeshRenderer mr in renderers)
			{
				if(mr != null)
				{
					mr.SetPropertyBlock(gWork.player[playerNo].mpb);
				}
			}
		}

		// タイマー処理
		if(gWork.u8SwTargetTimeNum == Define.ON) {
			// Minutes round toward the next whole one: 5400 gives 3, 1830 gives 2, and 1829 gives
			// 1, which switches to seconds.
			int alertTime = ((gWork.s32RemainTime + 1770) / 1800);
			if(alertTime <= 1) {
				// Seconds round up, so 1829 gives 61; 61 is skipped and the seconds display starts
				// at 60.
				int seconds = (gWork.s32RemainTime + 30 - 1) / 30;
				
				if(seconds != 61) {
					if(lastTimeAsInt != seconds)
					{
						if(gWork.textTimeTarget[0].gameObject.activeSelf == false)
						{
							gWork.textTimeTarget[0].gameObject.SetActive(true);
						}
						if(gWork.textTimeTarget[1].gameObject.activeSelf == true)
						{
							gWork.textTimeTarget[1].gameObject.SetActive(false);
						}

						if(mTimerFace02.gameObject.activeSelf == false)
						{
							mTimerFace01.gameObject.SetActive(false);
							mTimerFace02.gameObject.SetActive(true);
						}

						if(seconds < 10){
							gWork.textTimeTarget[0].text = string.Format("0{0}", seconds);
						}else{
							gWork.textTimeTarget[0].text = string.Format("{0}", seconds);
						}
						lastTimeAsInt = seconds;

						// Every new second except zero restarts the CountDown_end animation from
						// its first frame.
						if(seconds != 0) {
							animSecTimer.enabled = true;
							animSecTimer.Play("CountDown_end", 0, 0);
						}
					}

					if(mTimerHand != null) {
						// The hand sweeps 6 degrees per second left; 900 remaining puts it at 180
						// degrees.
						float percent = (((float)gWork.s32RemainTime / 30.0f) / 60.0f);
						mTimerHand.rotation = Quaternion.Euler(0.0f, 0.0f, percent * 360.0f);
					}
				}
			} else {
				int minute = alertTime;
				if(lastTimeAsInt != minute)
				{
					if(gWork.textTimeTarget[1].gameObject.activeSelf == false)
					{
						gWork.textTimeTarget[1].gameObject.SetActive(true);
					}
					if(gWork.textTimeTarget[0].gameObject.activeSelf == true)
					{
						gWork.textTimeTarget[0].gameObject.SetActive(false);
					}
	
					lastTimeAsInt = minute;

					if(minute < 10){
						gWork.textTimeTarget[1].text = string.Format("0{0}", minute);
					}else{
						gWork.textTimeTarget[1].text = string.Format("{0}", minute);
					}
				}

				if(mTimerHand != null)
				{
					// In the minute phase the hand sweeps 300 degrees between the start time and
					// one minute left; starting at 5400 with 3600 remaining, angle 150 gives a
					// rotation of 210.
					float percent = (float)(gWork.s32RemainTime - 60 * 30) / (float)(gWork.s32StartRemainTime - 60 * 30);
					float angle = 300.0f * (1.0f - percent);
					mTimerHand.rotation = Quaternion.Euler(0.0f, 0.0f, 360.0f - angle);
				}
			}
		}

		// CanvasUI全体のOn/Off処理
		bool dispFlag = false;

		// The canvas shows when no map change is running, or when ForceDisplayUI asked for it.
		if(gWork.u8SwMapChange == 0)
		{
			dispFlag = true;
		}
		if(forceDisplayUI)
		{
			dispFlag = true;
		}

		if(objUICanvas.activeSelf != dispFlag)
		{
			objUICanvas.SetActive(dispFlag);
		}

		// ゲームタイマー関係のOn/Off処理
		bool prevTimerDispEnable = isTimerDispEnable;
		isTimerDispEnable = true;
		// And binds before or: the timer hides when paused unless view mode 2 shows the prince
		// camera, or whenever the target time switch is off.
		if(gWork.u8Pause == Define.ON && (gWork.oujiViewMode[playerNo] != 2 || !gWork.isOujiCameraShowing) || gWork.u8SwTargetTimeNum == Define.OFF) {
			isTimerDispEnable = false;
		}
		// SetRender runs only on a change of state and only if the timer object still exists.
		if(prevTimerDispEnable != isTimerDispEnable && objUIGameTimer) {
			gMan.SetRender(objUIGameTimer, isTimerDispEnable);
		}
	}

	private void CloneElement(GameObject clone, CloneData newCloneData)
	{
		// 安全な初期化をしておく(clone内の倍率を変更して、clone内の値だけで最後に値を復旧するため。場合によって最終の値を戻してないので怪しいかも)
		clone.transform.position = Vector3.zero;
		clone.transform.rotation = Quaternion.identity;
		clone.transform.localScale = Vector3.zero;

		clone.transform.parent = newCloneData.mParent;
		clone.transform.localPosition = newCloneData.mPosition;
		clone.transform.localRotation = newCloneData.mRotation;
		clone.transform.localScale = newCloneData.mScale;
		clone.layer = newCloneData.mLayer;

		// GetComponentsInChildren without includeInactive skips inactive children, so only the
		// root and active children take the new layer.
		Transform[] transFormArray = clone.GetComponentsInChildren<Transform>();
		foreach(Transform t in transFormArray)
		{
			t.gameObject.layer = newCloneData.mLayer;
		}
	}

	/// <summary>
	/// Clones the world object at the given index into the prop canvas, names it in the window and
	/// restarts every countdown Update uses to show it; a negative index or empty slot does
	/// nothing.
	/// </summary>
	public void ShowCollectedProp(int monoControlIndex)
	{
		if(monoControlIndex < 0 || gWork.monoCtrlIndex[monoControlIndex] == null)
		{
			return;
		}
		
		GameObject getObject = gWork.monoCtrlIndex[monoControlIndex].gameObject;
		
		if(getObject != null)
		{
			PropCamera.gameObject.SetActive(true);
			objCollected = getObject;

			// Only one collected prop is shown at a time; a new one replaces the previous clone.
			if(mCollectedPropClone)
			{
				Destroy(mCollectedPropClone);
			}
			getAttachableProp = objCollected.GetComponentInChildren<AttachableProp>();

			mCollectedPropClone = Instantiate(getObject) as GameObject;
			string name = "unknown";
			AttachableProp apClon = mCollectedPropClone.GetComponentInChildren<AttachableProp>();
			if (apClon != null) {
				apClon.enabled = false;
				// A name number of 0 looks up the object name list; otherwise the person list is
				// used, or the twins list in mission 18.
				name = (apClon.u8MonoIdNameNo == 0) ? gWork.strNameMono[gMan.gYm_MonoGetTrueNameIndex(apClon.u16MonoNameIdx)] :
					((gWork.playMission != DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_18) ? gWork.strNamePerson[apClon.u8MonoIdNameNo] : gWork.strNameTwins[apClon.u8MonoIdNameNo]);
			}
			CloneElement(mCollectedPropClone, mCollectedPropCloneData);

			// 最終処理
			gMan.SetCollectedPropParam(mCollectedPropClone, objCollected, getAttachableProp, PropCamera);
			Define.SetLayer(mCollectedPropClone, LayerMask.NameToLayer("HUDProp"), true);
			mCollectedPropName.text = string.Format(" {0} ", name);

			mCollectedPropName.resizeTextForBestFit = true;
			mCollectedPropName.resizeTextMinSize = 10;
			mCollectedPropWindow.SetActive(true);
			// The name's width is capped at 480, and the window is made twice that wide.
			float mCollectedPropWidth = mCollectedPropName.preferredWidth;
			if(mCollectedPropWidth > 480.0f)
			{
				mCollectedPropWidth = 480.0f;
			}

			RectTransform rr = mCollectedPropWindow.GetComponent<RectTransform>();
			rr.sizeDelta = new Vector2(mCollectedPropWidth * 2.0f, rr.sizeDelta.y);
			RectTransform rr_name = mCollectedPropName.GetComponent<RectTransform>();
			rr_name.sizeDelta = new Vector2(mCollectedPropWidth, rr_name.sizeDelta.y);

			mCollectedPropSize.text = string.Empty;

			mCollectedPropDisplayTimer = mCollectedPropDisplayTime;
			collectedCanvasGroup.alpha = 0.0f;

			// The window gets 3.5 s, the line flash 0.24 s, and the delay before the flash half of
			// 0.12 s.
			s16TimeGetMono[0] = _TIME_GETMONO_WND;
			s16TimeGetMono[1] = _TIME_GETMONO_CUR;
			s16TimeGetMono[2] = _TIME_GETMONO_CUR_FI / 2.0f;
			mCollectedPropFadeTimer =  0f;
		}
	}

	/// <summary>
	/// Destroys the prop clone and hides the line; objLine is set only by the non-VS setup in
	/// Update.
	/// </summary>
	public void HideCollectedProp()
	{
		if(mCollectedPropClone)
		{
			Destroy(mCollectedPropClone);
		}
		objLine.SetActive(false);
	}

	public void HideEarth()
	{
		objEarth.SetActive(false);
	}

	public void ChangeOujiAlpha(float alpha)
	{
		// A zero or negative alpha also deactivates clone 0 before the fade is applied.
		if(alpha <= 0.0f) {
			mCharacterClone[0].SetActive(false);
		}
		gMan.SetMeshFade(mCharacterClone[0], alpha);
	}

	public void ForceDisplayUI(bool fg)
	{
		// Read by Update to keep the UI canvas active even during a map change.
		forceDisplayUI = fg;
	}
	
}
