/*
 * Runs the in-game pause layer for one- and two-player play. Every frame, Update calls PauseProc,
 * which checks a chain of blocking states in the shared gWork object, watches each entered
 * player's Start button, and toggles pause through Pause, sInit and sContinue. While paused it
 * copies the stored game camera transform onto its own cameras. In two-player mode it drives a
 * continue/quit choice; in one-player mode it shows collection statistics, a Y-button return
 * dialog, and the look-up view with a camera window from the additive "UI_Camera" scene. Leaving
 * the stage runs GoToOujiStar, which fades to black, unpauses and picks the next scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class PauseMenu : MonoBehaviour {

	public Transform canvas;

	/// <summary>
	/// These three references are cached in Awake from singletons, and every later method uses them
	/// without a null check.
	/// </summary>
	private MyGame.InputController input;
	private GlobalWork gWork;
	private GlobalManager gMan;

	[SerializeField]	private GameObject	objGameCamera;		//フックしてるカメラ
	[SerializeField]	private GameObject	objMaskCamera;
	[SerializeField]	private GameObject	objKatamariCamera;	//フックしてるカメラのコピー
	[SerializeField]	private GameObject	objGuidePause;
	[SerializeField]	private GameObject	objGuideLookDown;
	[SerializeField]	private GameObject	objGuideLookUp;
	[SerializeField]	private GameObject	objAreaChange;
	[SerializeField]	private GameObject objTextMonoNum;
	[SerializeField]    private GameObject[] objMonoRank;
	[SerializeField]    private GameObject[] objMonoName;
	[SerializeField]    private Text[] _text_monoRankNumber;
	[SerializeField]	private GameObject	objLineDot;						//点線
	[SerializeField]	private int[]		lineDotWidth;					//各国語の点線の長さ
	[SerializeField]	private Camera		propCamera;

	[SerializeField]	private GameObject	objUIPause;
	[SerializeField]	private GameObject	objUIMask;
	[SerializeField]	private GameObject	_go_constellation;		// 星座ミッションUI
	[SerializeField]	private GameObject	_go_kumaUsi;			// 熊退治・牛退治ミッションUI
	[SerializeField]	private Text		_text_constellationMakikomi;
	[SerializeField]	private Text		_text_constellationTargetCount;
	[SerializeField]	private Text		_text_kumaUsiMakikomi;
	[SerializeField]	private Text		_text_dialogYes;		// 確認ダイアログボタン
	[SerializeField]	private Text		_text_dialogNo;			// 確認ダイアログボタン
	[SerializeField]	private Text		_text_question;
	[SerializeField]	private Text		_text_question2;
	[SerializeField]	private Image		_image_kumaFrame;		///< 熊退治ウィンドウのフレーム
	[SerializeField]	private Image		_image_usiFrame;		///< 牛退治ウィンドウのフレーム
	[SerializeField]	private Image		_image_dialogBack;
	[SerializeField]	private GameObject	_go_windowNormal;
	[SerializeField]	private GameObject	_go_windowConstellation;
	[SerializeField]	private GameObject	_go_windowKumaUsi;
	[SerializeField]	private GameObject	_go_dialogReturn;
	[SerializeField]	private GameObject	_go_guidePrinceLookCamera;
	[SerializeField]	private GameObject	_go_guidePrinceLook;
	[SerializeField]	private GameObject	_go_guidePrinceJump;

	private int su8Continue;
	private int su8PauseType;		// PAUSE_TYPE
	private int su8PauseStep;
	private int su8SwExit;

	/// <summary>
	/// While true, PauseProc skips all other pause handling and only runs UpdateDialog each frame,
	/// so the dialog owns the input until it closes.
	/// </summary>
	public bool		isActiveDialogReturn;		// 戻る確認ダイアログが出ているかどうか
	/// <summary>
	/// Set by UpdateDialog each time the dialog closes: true for a decide on YES, false for any
	/// cancel.
	/// </summary>
	public bool		isDialogSelectYes;			// 戻る確認ダイアログのYESを選んだか
	/// <summary>
	/// Once set, PauseProc returns at its first line every frame and OnClick ignores clicks, so no
	/// menu input is handled while GoToOujiStar runs; nothing in this class clears it again.
	/// </summary>
	private bool	isGoToOujiStar = false;

	//Object[]ではダメだったんでポーズしたプレイヤーを見るためにintで制御
	//0か1が入る
	[SerializeField]
	int playerNo;

	//↓ポーズメニュー内で使う時間くん
	float lastRealTime;

	/// <summary>
	/// Cursor of the two-player continue/quit dialog: 0 is continue, 1 is quit.
	/// </summary>
	private int isSelectVSMenu;

	//デバッグメニューを使うか
	private GameDebug _gameDebug;
	/// <summary>
	/// Set in Start when a GameDebug object exists; it gates the debug pause hooks in PauseProc.
	/// </summary>
	bool isEnableGameDebug;

	/// <summary>
	/// Focus colours for the Yes/No dialog, captured in Awake from the two texts' starting colours.
	/// Which button has focus is read only by comparing the YES text colour with _color_enable, so
	/// the two colours must differ.
	/// </summary>
	private Color	_color_enable;
	private Color	_color_disable;

	/// <summary>
	/// Found in Start among the root objects of the additive UI_Camera scene. It is only set in
	/// one-player mode and is only used when the view mode is 2.
	/// </summary>
	private OujiCameraController _oujiCameraController;

	/// <summary>
	/// Hides every pause camera, guide, window and dialog so the layer starts inactive, and
	/// registers this instance as gWork.pauseMenu for other code to call ShowDialog or Pause.
	/// </summary>
	private void Awake() {

		//gWork最初にとっとかないとなんか時間差で出す演出入れた時にgWork死んでたと思う
		gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
		gMan = SingletonMonoBehaviour<GlobalManager>.Instance;

		input = SingletonMonoBehaviour<MyGame.InputController>.Instance;

		gWork.pauseMenu = this;

		gWork.isOujiCameraShowing = false;

		isSelectVSMenu = 0;

		canvas.gameObject.SetActive(false);
		objGameCamera.SetActive(false);
		objKatamariCamera.SetActive(false);
		objGuidePause.SetActive(false);
		objGuideLookDown.SetActive(false);
		objGuideLookUp.SetActive(false);

		_go_windowNormal.SetActive(false);
		_go_windowConstellation.SetActive(false);
		_go_windowKumaUsi.SetActive(false);

		_go_guidePrinceLookCamera.SetActive(false);

		//↓ポーズメニュー内で使う時間くん
		lastRealTime = Time.realtimeSinceStartup;

		if(_image_dialogBack != null)		_image_dialogBack.gameObject.SetActive(false);
		_go_dialogReturn.SetActive(false);

		_color_enable = _text_dialogYes.color;
		_color_disable = _text_dialogNo.color;

		isActiveDialogReturn = false;

		//広角のチュートリアルで使用しない物を非アクティブに
		if (gWork.u8GameMode == DefineEnum.GI_GMODE.GI_GMODE_TUTORIAL_B && tutorialDisable != null) {
			for (int i=0; i<tutorialDisable.Length; i++) {
				tutorialDisable [i].SetActive (false);
			}
		}

		// 縦横比によってカメラのFOVを調整する
		Camera cam = this.objGameCamera.GetComponent<Camera>();
		// The three aspect checks run in sequence, so if more than one matched, the last one's
		// field of view would stand. The katamari camera gets the same value as the game camera so
		// the two pause cameras match.
		if (cam != null)
		{
			if (UIScreenHelper.IsSameAspectFullScreen( UIScreenHelper.ASPECT._4_3, cam )) {
				this.objGameCamera.GetComponent<Camera>().fieldOfView = 48f;
				this.objKatamariCamera.GetComponent<Camera>().fieldOfView = 48f;
			}
			if (UIScreenHelper.IsSameAspectFullScreen( UIScreenHelper.ASPECT._16_10, cam )) {
				this.objGameCamera.GetComponent<Camera>().fieldOfView = 40f;
				this.objKatamariCamera.GetComponent<Camera>().fieldOfView = 40f;
			}
			if (UIScreenHelper.IsSameAspectFullScreen( UIScreenHelper.ASPECT._21_9, cam )) {
				this.objGameCamera.GetComponent<Camera>().fieldOfView = 37f;
				this.objKatamariCamera.GetComponent<Camera>().fieldOfView = 37f;
			}
		}
	}

	/// <summary>
	/// 最初にやれば消さないやつ
	/// </summary>
	/// <returns>The start.</returns>
	IEnumerator Start()
	{
		// Picks the dotted line's width by the language enum's integer value, so lineDotWidth
		// needs one entry per language in enum order; the height is kept as authored.
		objLineDot.GetComponent<RectTransform>().sizeDelta = new Vector2(lineDotWidth[(int)gWork.language], this.objLineDot.GetComponent<RectTransform>().sizeDelta.y);

		//おおもとのカメラはpropcameraだけだからそれを消すだけ
		propCamera.gameObject.SetActive(false);

		//このタイミングじゃないとNullになる
		//ここじゃないとゲームシーンから戻った時に参照できない
		_gameDebug = GameObject.FindObjectOfType<GameDebug>();

		if(_gameDebug != null)
		{		
			//ゲームシーンから帰ってくると、デバッグメニュー見たままになることが多いので
			//ここでリセット
			_gameDebug.ResetDebugMode();
		}

		isEnableGameDebug = _gameDebug != null;

		if(gWork.u8GameInfoMode == DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_1P)
		{
			//oujiカメラは、OPのマップチェンジとか他でも使うので、別シーンにする
			// 始終最上位にシーンをアタッチ（Scene切り替え時にUnloadする予定）
			yield return SceneManager.LoadSceneAsync("UI_Camera", LoadSceneMode.Additive );
			yield return null;

			//プレハブから生成取りやめ
			List<GameObject> rootObjs = new List<GameObject>( SceneManager.GetSceneByName("UI_Camera").GetRootGameObjects() );

			// The controller is found by its exact root object name; if no root object has that
			// name, goController is null and the GetComponent call throws.
			GameObject goController = rootObjs.Find( delegate(GameObject go) { return go.name == "GO_OujiCameraController"; } );
			_oujiCameraController = goController.GetComponent<OujiCameraController>();
			// カメラの表示が切り替わる前から非表示にしておく
			_oujiCameraController.Hide();
		}
	}

	void OnDestroy()
	{
		// Unloads the additive scene only in one-player mode, the same condition under which Start
		// loaded it.
		if (gWork.u8GameInfoMode == DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_1P) {
			SceneManager.UnloadSceneAsync ("UI_Camera");
		}
	}

	/// <summary>
	/// Per-player copies of gWork.oujiViewMode, indexed 0 and 1. oujiViewModePrev detects a
	/// view-mode change for playerNo. oldViewMode[0] still holds the previous frame's value when
	/// the camera-exit check reads it, because the loop that refreshes it runs after that check.
	/// </summary>
	private int[] oldViewMode = new int[2];
	private int[] oujiViewModePrev = new int[2];

	/// <summary>
	/// ポーズ入力を監視する
	/// </summary>
	void Update () {
		// In one-player mode, a true result clears the three prince guides. The normal pause path
		// ends by returning false, so an open pause menu does not reach this branch.
		if(PauseProc() && gWork.u8GameInfoMode == DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_1P) {
			if(_go_guidePrinceLookCamera.activeSelf)			_go_guidePrinceLookCamera.SetActive(false);
			if(_go_guidePrinceLook.activeSelf)					_go_guidePrinceLook.SetActive(false);
			if(_go_guidePrinceJump.activeSelf)					_go_guidePrinceJump.SetActive(false);
		}
	}

	/// <summary>
	/// True after SELECT opened the camera window from the look-up view. It lets PauseProc restore
	/// the look-up animation and guide once the window closes, or resume animation once the view
	/// mode returns to 0.
	/// </summary>
	private bool oujiCameraBefore;

	/// <summary>
	/// Returns true when it stopped at a blocking state. The order of the early exits matters: the
	/// dialog check comes before gWork.u8State, so an open return dialog keeps taking input during
	/// a screen transition.
	/// </summary>
	bool PauseProc() {
		float delta;

		// ミッションクリアダイアログを開いている
		if(isGoToOujiStar)		return true;

		//↓リアルタイムに経過した時間
		delta = Time.realtimeSinceStartup - lastRealTime;
		//↑リアルタイムに経過した時間

		lastRealTime = Time.realtimeSinceStartup;

		//マップ切り替えできるマップを切り替えるとき
		if(gWork.u8SwMapChange != 0)		return true;

		// An open return or map-change dialog takes over all input until UpdateDialog closes it.
		if(isActiveDialogReturn) {
			// 画面遷移や説明で強制的にオフにされた時のため
			if(!canvas.gameObject.activeSelf) {
				canvas.gameObject.SetActive(true);
			}

			UpdateDialog();

			return true;
		}

		// 画面遷移や説明、街での霊界ステージへの遷移があるならば...
		if(gWork.u8State != 0)		return true;

		// 1Pかつ遷移中
		if(gWork.u8GameInfoMode == DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_1P) {
			// In one-player mode, pause is blocked during the feedback fade and while
			// gYm_CameraCheckScaleUp reports true for playerNo; in two-player mode, blur or freeze
			// blocks it instead.
			if(gWork.feedBackEffect.enabled)						return true;		// フェードアウト中
			if(gMan.gYm_CameraCheckScaleUp(playerNo))				return true;		// 拡張中(ObjectMake.cs:1271）

		}
		else if(gWork.manGame.sScrBlurSw != 0 || gWork.u8SwFreeze != 0) {			// ブラー中
			return true;
		}

		// ポーズ使用不可なら
		if(gWork.u8SwPauseDisable != 0)		return true;

		bool returnVal = false;

		//ポーズON
		bool cameraOn = false;

		// 霊界ステージかつポーズ中ではない
		if(gWork.u8GameInfoMode == DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_1P &&
			gWork.u8Pause == Define.OFF) {

			// 上目遣いモードではなくなった！
			if(gWork.oujiViewMode [playerNo] == 0) {
				// Returning to view mode 0 after the camera window was used resumes player 0's
				// animation once and clears the showing flag.
				if(oujiCameraBefore) {
					oujiCameraBefore = false;
					gWork.isOujiCameraShowing = false;
					gWork.player [0].CharacterAnimController.ResumeAnimation ();
				}

			}


			else {
				// Any nonzero view mode sets returnVal, which keeps the canvas visible at the end
				// of this call even when not paused.
				returnVal = true;
				bool isViewModeChanged = false;
				if(oujiViewModePrev [playerNo] != gWork.oujiViewMode [playerNo]) {
					isViewModeChanged = true;
				}
				// The guides are rebuilt only when the canvas was hidden or the mode changed since
				// the last frame. The pause and mask panels are switched off so that only the
				// guides remain.
				if(!canvas.gameObject.activeSelf | isViewModeChanged) {
					canvas.gameObject.SetActive (true);
					objUIPause.SetActive(false);
					objUIMask.SetActive(false);
					if(gWork.u8GameMode != DefineEnum.GI_GMODE.GI_GMODE_TUTORIAL) {
						// Mode 2 shows the look-up guide, or the camera guide instead when
						// UIOujiWear.HaveACamera() is true. Any other nonzero mode shows the
						// look-down guide. Nothing is shown in the TUTORIAL mode.
						if(gWork.oujiViewMode [playerNo] == 2) {
							objGuideLookUp.SetActive (true);

							// カメラを持っていればカメラ用のガイドに切り替える
							if(UIOujiWear.HaveACamera()) {
								objGuideLookUp.SetActive(false);
								_go_guidePrinceLookCamera.SetActive(true);
							}
							objGuideLookDown.SetActive (false);
						}
						else {
							objGuideLookUp.SetActive (false);

							// カメラを持っていればカメラ用のガイドを非表示にする
							if(UIOujiWear.HaveACamera()) {
								_go_guidePrinceLookCamera.SetActive(false);
							}
							objGuideLookDown.SetActive (true);
						}
					}
				}
			}

			if (gWork.oujiViewMode [playerNo] == 2) {
				// ウインドウが表示されているかどうかを取得する
				gWork.isOujiCameraShowing = _oujiCameraController.Showing();
				// While the window is up, the camera guide is hidden.
				if(gWork.isOujiCameraShowing) {
					if(_go_guidePrinceLookCamera.activeSelf)
					{
						_go_guidePrinceLookCamera.SetActive(false);
					}
				}
				else {
					// On the first frame after the window closes, the look-up animation and the
					// camera guide come back, and the method exits with false.
					if(oujiCameraBefore && !_go_guidePrinceLookCamera.activeSelf) {
						oujiCameraBefore = false;

						gWork.player[0].CharacterAnimController.ResumeAnimation(false);
						gWork.player[0].CharacterAnimController.PlayAnimation(DefineEnum.OUJI_MOT.OUJI_MOT_LOOKUP, 1.0f );

						_go_guidePrinceLookCamera.SetActive(true);
						gWork.player[0].DoPS2ControllerSimulation();
						return false;		// gWork.pauseMenu は HUD やマップチェンジに影響するので false で抜ける
					}
					else {
						// SELECT on player 0 with the camera guide visible opens the window and
						// sets oujiCameraBefore, so the branch above can detect the close.
						if(UIOujiWear.HaveACamera() && _go_guidePrinceLookCamera.activeSelf && input.IsSelectDown(0, true)) {		// SELECT
							// 霊界直前でカメラの表示
							SimulationNativeMethods.SetShootingMode(0, true, false);		// 水平全方位はOFF、カメラ使用中はON

							_oujiCameraController.Show();
							oujiCameraBefore = true;

							return true;
						}

						// ポーズ中にカメラから霊界に戻る時
						if((gWork.player[0].triggerLeft1Down || gWork.player[0].triggerBDown) && oldViewMode[0] == 2) {
							SimulationNativeMethods.SetShootingMode(0, false, true);		// 水平全方位はOFF、霊体モードからカメラに移行したらONに戻す

							gWork.player[0].DoPS2ControllerSimulation();

							gWork.player[0].TriggerClear();
						}
					}
				}
			}
		}
		// Stored after all view-mode checks, so the next frame compares against this frame's
		// value.
		oujiViewModePrev [playerNo] = gWork.oujiViewMode [playerNo];

		for(int i = 0;i < 2;i++) {
			// The Define.PLAYER_1 slot is polled even when it is not entered; the other slot only
			// when u8Entry marks it on.
			if(gWork.u8Entry[i] == Define.OFF && i != Define.PLAYER_1)		continue;

			oldViewMode[i] = gWork.oujiViewMode[i];

			int pauseCheck = Define.OFF;

			//ポーズ
			if (input.Pad(gWork.player[i].controllerNo).IsDown(MyGame.InputStatus.KeyMap.Start) &&
				(_gameDebug == null || (_gameDebug != null && !_gameDebug.DisplaingDebugMenu())) &&
				(gWork.u8Pause != Define.ON || gWork.u8GameInfoMode != DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_VS || gWork.u8PauseEntryPlayer == i) &&
				this.sCheckPause() != Define.OFF)
			{
				SingletonMonoBehaviour<SoundController>.Instance.Stop(SoundController.eChannel.SE);
				pauseCheck = 1;
			}

			// The debug hooks pause or continue directly, outside the Start-button path, and do
			// not update u8PauseEntryPlayer.
			if(isEnableGameDebug) {
				// デバッグ用のデフォルトのポーズを Trigger(RightStickPush) のみ有効と置く
				if(_gameDebug != null && _gameDebug.EnableDebugModeOnce()) {
					this.Pause();

					gWork.u8Pause = Define.ON;
					this.sPauseSound();
					this.sInit(i);

					objGuidePause.SetActive(true);

				}
				if(_gameDebug != null && _gameDebug.DisableDebugModeOnce()) {
					this.Pause();

					this.sContinue();
					gWork.manGame.sVolumeDiff_End();		//ポーズの時にボリュームを下げてるので戻しておく

					objGuidePause.SetActive(false);
				}
			}
			if(pauseCheck == Define.OFF)	continue;		// ポーズ入力がなければ

		//フラグを反転させる
			this.Pause();

			// If already paused, this unpauses, restores the volume and hides the guide; otherwise
			// it pauses, plays the pause sound and builds the menu for player i.
			if(gWork.u8Pause == Define.ON) {
				this.sContinue();
				gWork.manGame.sVolumeDiff_End();		//ポーズの時にボリュームを下げてるので戻しておく

				objGuidePause.SetActive(false);
				if(gWork.isOujiCameraShowing && _go_guidePrinceLookCamera.activeSelf)		_go_guidePrinceLookCamera.SetActive(true);
			}
			else {
				gWork.u8Pause = Define.ON;
				this.sPauseSound();
				this.sInit(i);

				objGuidePause.SetActive(true);
			}
			// Records who toggled; the two-player Start gate and the VS dialog read this.
			gWork.u8PauseEntryPlayer = i;
		}
		//ポーズON
		cameraOn = false;
		// While paused, both pause cameras copy the stored game camera position, rotation and
		// scale every frame.
		if(gWork.u8Pause == Define.ON)
		{
			returnVal = true;

			cameraOn = true;

			UnityEngine.Transform tr = objGameCamera.transform;

			tr.position = gWork.gameCameraPosition;
			tr.rotation   = gWork.gameCameraRotate;
			tr.localScale = gWork.gameCameraScale;

			tr = objKatamariCamera.transform;

			tr.position = gWork.gameCameraPosition;
			tr.rotation   = gWork.gameCameraRotate;
			tr.localScale = gWork.gameCameraScale;

			if(_go_guidePrinceLookCamera && _go_guidePrinceLookCamera.activeSelf)	_go_guidePrinceLookCamera.SetActive(false);

			if(gWork.u8GameInfoMode == DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_VS)
			{
				gWork.manHUD.objVSMask.SetActive(true);
				gWork.manHUD.objVSMask.transform.localPosition = new Vector3(0f, 0f, 0f);

				// 2Player用の「ゲームをやめますか？」ダイアログ
				if(!gWork.manHUD.objVSContinue.activeSelf)
				{
					gWork.manHUD.objVSContinue.SetActive(true);
					this.isSelectVSMenu = 0;
				}

				bool isForceSelect = false;		// select と同等の動作を絶対に起こす

				VSButtonClick btnClick = gWork.manHUD.objVSContinue.GetComponent<VSButtonClick>();

				// A click is consumed by resetting ClickIndex to -1. Clicking the entry already
				// under the cursor acts as select, while clicking the other one only moves the
				// cursor with a sound. For example, cursor 0 with ClickIndex 0 gives isForceSelect
				// true.
				if(btnClick.ClickIndex >= 0) {
					isForceSelect = this.isSelectVSMenu == btnClick.ClickIndex;

					this.isSelectVSMenu = btnClick.ClickIndex;

					btnClick.ClickIndex = -1;

					if(!isForceSelect) {
						SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)SoundData.eClip.Cursor_Move, false, 1f, 0, 1f, 0);
					}
				}

				gWork.manHUD.objVSContinue.transform.Find("continue/window_on").gameObject.SetActive(this.isSelectVSMenu == 0 ? true : false);
				gWork.manHUD.objVSContinue.transform.Find("continue/window_no").gameObject.SetActive(this.isSelectVSMenu == 0 ? false : true);
				gWork.manHUD.objVSContinue.transform.Find("quit/window_on").gameObject.SetActive(this.isSelectVSMenu == 0 ? false : true);
				gWork.manHUD.objVSContinue.transform.Find("quit/window_no").gameObject.SetActive(this.isSelectVSMenu == 0 ? true : false);

				gWork.manHUD.objVSPausePrinceOn[gWork.u8PauseEntryPlayer].SetActive(this.isSelectVSMenu == 0);
				gWork.manHUD.objVSPausePrinceOff[gWork.u8PauseEntryPlayer].SetActive(this.isSelectVSMenu == 1);

				if(gWork.player[gWork.u8PauseEntryPlayer].input.Pad(gWork.player[gWork.u8PauseEntryPlayer].controllerNo).IsDown(MyGame.InputStatus.KeyMap.Left) ||
				   gWork.player[gWork.u8PauseEntryPlayer].input.Pad(gWork.player[gWork.u8PauseEntryPlayer].controllerNo).IsDown(MyGame.InputStatus.KeyMap.Right))
				{
					// Left or Right toggles between the two entries: 0 becomes 1, and 1 becomes 2,
					// which the mask turns into 0.
					this.isSelectVSMenu++;
					this.isSelectVSMenu &= 0x1;

					SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)SoundData.eClip.Cursor_Move, false, 1f, 0, 1f, 0);
				}

				// Select on the pausing player's pad, or a forced select, closes the dialog. Index
				// 0 continues; anything else quits by clearing u8Pause and starting GoToOujiStar.
				if(input.IsSelectDown(gWork.u8PauseEntryPlayer, false) ||
					isForceSelect)
				{
					gWork.manHUD.objVSContinue.SetActive(false);

					gWork.manHUD.objVSPausePrinceOn[gWork.u8PauseEntryPlayer].SetActive(false);
					gWork.manHUD.objVSPausePrinceOff[gWork.u8PauseEntryPlayer].SetActive(false);

					SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)SoundData.eClip.Common_Decide, false, 1f, 0, 1f, 0);

					// 続ける
					if(this.isSelectVSMenu == 0)
					{
						this.sContinue();
						//ポーズの時にボリュームを下げてるので戻しておく
						gWork.manGame.sVolumeDiff_End();

						objGuidePause.SetActive(false);
						return returnVal;
					}

					// やめる
					gWork.u8Pause = 0;
					isGoToOujiStar = true;		// popup表示前に操作できるのを停止する
					StartCoroutine(GoToOujiStar());
					return returnVal;
				}
			}
			else {
				// Single-player pause passes the real-time delta measured above, since scaled time
				// does not advance while the time scale is 0.
				gMan.gYm_KatamariCompareDisp(objAreaChange, propCamera, delta);

				// 2Player以外の時には Yで戻るダイアログ
				if(gWork.u8GameMode != DefineEnum.GI_GMODE.GI_GMODE_TUTORIAL_B && input.Pad(0).IsDown(MyGame.InputStatus.KeyMap.Y) && !isActiveDialogReturn) {
					ShowDialog();
				}
			}
		}
		// Whenever the game is unpaused, the return dialog is closed. An open dialog never reaches
		// here because of the early exit above.
		if(gWork.u8Pause == Define.OFF) {
			HideDialog();
		}

		// The canvas is hidden unless a view mode or the pause state set returnVal this frame.
		if(!returnVal && canvas.gameObject.activeSelf)
		{
			canvas.gameObject.SetActive(false);
		}

		//カメラの切り替え
		if(objGameCamera.activeSelf != cameraOn)
		{
			objGameCamera.SetActive(cameraOn);
			objKatamariCamera.SetActive(cameraOn);
		}

		return false;
	}

	/// <summary>
	/// Prepares a black fade image at alpha 0, forces the view mode back to 0 and hides the camera
	/// window, then fades out before unpausing and choosing the next scene.
	/// </summary>
	public IEnumerator GoToOujiStar() {
		MsgSys		msgSys;
		Image		image;
		float		a;

		msgSys = gWork.objMessage.GetComponent<MsgSys>();
		this.gMan.objFade.SetActive(true);
		image = this.gMan.objFade.GetComponent<Image>();
		image.color = Color.black;
		image.canvasRenderer.SetAlpha(0f);

		gWork.oujiViewMode [playerNo] = 0;		//おうじかめら処理

		if(_oujiCameraController)	_oujiCameraController.Hide();		// 霊界前にカメラウィンドウを消しておく

		//・ここでフェードアウトさせます。
		this.gMan.objFade.SetActive(true);
		a = image.canvasRenderer.GetAlpha();
		// Alpha rises by 0.02499 per frame from 0, so reaching 1 takes 41 frames. yield return
		// null resumes every frame even at a time scale of 0.
		while(a < 1)
		{
			a += 0.02499f;
			if(a < 0)
			{
				a = 0;
			}
			image.canvasRenderer.SetAlpha(a);
			yield return null;
		}
		// Pause() and then sContinue(): sContinue runs last, so the time scale ends at 1 and
		// u8Pause ends off.
		Pause();
		sContinue();
		gWork.manGame.sVolumeDiff_End();//ポーズの時にボリュームを下げてるので戻しておく

		objGuidePause.SetActive(false);

		SingletonMonoBehaviour<SoundController>.Instance.Stop(SoundController.eChannel.BGM, 0, false);

		//フェードを元に戻す
		msgSys.objFade.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
		msgSys.gYm_MessageForceEnd();

		if(gWork.u8GameInfoMode == DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_VS)
		{
			// A two-player quit sets the destination, requests the select module and exits the
			// coroutine.
			gWork.u8Destination = DefineEnum.GI_DEST.GI_DEST_KINOKO;
			gWork.manGame.gNp_DllRequest(DefineEnum.IDX_DLL.IDX_DLL_SELECT);
			gWork.manGame.gNp_DllExit();
			yield break;
		}
		else
		{
			switch(gWork.u8GameType)
			{
				case DefineEnum.GI_GAMETYPE.GI_GAMETYPE_X:	{
						// Game type X goes to the main menu when player 0 collected nothing;
						// otherwise it goes to the break scene without star dust.
						if(GetMakikomiCount(0) == 0) {
							SceneManager.LoadScene("UI_MainMenu");
						}
						else {
							gWork.manGame.sSetFlags();
							GameBreak.isStarDust = false;
							SceneManager.LoadScene("UI_GameBreak");
						}
						yield break;
					}

				case DefineEnum.GI_GAMETYPE.GI_GAMETYPE_N: {
						float length;
						float diameterRate;
						float baseDiameter;
						float limitDiameter;

						// length is the integer diameter divided by 10. The star-dust threshold is
						// the start diameter plus 70% of the gap to the clear diameter. With start
						// 10 and clear 50 the threshold is 38, so an integer diameter of 400
						// (length 40) reaches GameBreak, unless the float diameter already reached
						// 50, which starts NextResultScene.
						length = gWork.katamariDiameterInt[Define.PLAYER_1] / 10f;
						baseDiameter = gWork.f32StartDiameter;
						limitDiameter = gWork.f32ClearDiameter - baseDiameter;
						diameterRate = baseDiameter + limitDiameter * 0.7f;

						if(gWork.katamariDiameter[Define.PLAYER_1] >= gWork.f32ClearDiameter) {
							StartCoroutine(NextResultScene());
						}
						else if(length >= diameterRate) {
							GameBreak.isStarDust = true;
							SceneManager.LoadScene("UI_GameBreak");
						}
						else {
							// Nミッションでクリアではなければ、MainMenuに戻らせる
							SceneManager.LoadScene("UI_MainMenu");
							yield break;
						}
					}
					break;

				case DefineEnum.GI_GAMETYPE.GI_GAMETYPE_A:
					// 星砕き演出を見せるミッションじゃないので、強制的にスキップ
					SceneManager.LoadScene( "UI_MainMenu" );
					break;

				case DefineEnum.GI_GAMETYPE.GI_GAMETYPE_B: {
						// Type B passes when the catch count reaches GetConstellationClearReq for
						// the current mission.
						if(SimulationNativeMethods.GetKatamariCatchCountB() >= GetConstellationClearReq()) {
							StartCoroutine(NextResultScene());
						}
						else {
							// Bミッションでクリアではなければ、MainMenuに戻らせる
							SceneManager.LoadScene("UI_MainMenu");
							yield break;
						}
					}
					break;
			}

			// This is reached after an N or B clear, the N star-dust case, type A and any unlisted
			// type; mission 21 then loads the main menu.
			if(gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_21) {
				// Aミッションの場合はメインメニューに遷移させる
				SceneManager.LoadScene("UI_MainMenu");
			}
		}
	}

	/// <summary>
	/// FadeOuトしてからリザルトへ
	/// </summary>
	/// <returns>The next result scene.</returns>
	IEnumerator NextResultScene() {
		// Marks the game as cleared, updates the stored info and ends king and message processing.
		// It then sets su8StoreFlag and waits each frame until other code clears it, before
		// setting the state to exit.
		gWork.canShootingMode = true;

		gWork.u8GameInfoResult = DefineEnum.GAMEINFO_RESULT.GAMEINFO_RESULT_CLEAR;

		//メモリーデータに、セーブするたーい
		gMan.gYm_GameClearUpdateCurrentInfo ();

		GameManager gameMng = FindObjectOfType<GameManager>();
		gameMng.sSetFlags();

		King king = gWork.objMessage.GetComponent<King>();
		king.gYm_KingAllKill();

		MsgSys msgSys = gWork.objMessage.GetComponent<MsgSys>();
		msgSys.gYm_MessageForceEnd();	//メッセージシステムを強制終了
		msgSys.gYm_MessageDisableReq();	//メッセージ送ったらそいつはしまっちゃおきねぇ

		gWork.su8StoreFlag = Define.ON;

		//後処理の全員待ち
		while (gWork.su8StoreFlag != Define.OFF) {
			yield return null;
		}
		gWork.u8State = DefineEnum.GAMEINFO_STATE.GAMEINFO_STATE_EXIT;
		yield break;
	}

	/// <summary>
	/// 戻るかどうかを尋ねるダイアログを表示する
	/// </summary>
	/// <param name="isReturn">true : 戻る f : マップチェンジ</param>
	public void ShowDialog(bool isReturn = true) {
		// NOにフォーカスを合わせる
		_text_dialogYes.color = _color_disable;
		_text_dialogNo.color = _color_enable;

		// The return form shows the first question over its background. The map-change form
		// instead hides the pause panels and guides, shows the second question and stops time;
		// UpdateDialog sets the time scale back to 1 when that form closes.
		if(isReturn) {
			_text_question.gameObject.SetActive(true);
			_text_question2.gameObject.SetActive(false);

			if(_image_dialogBack != null)		_image_dialogBack.gameObject.SetActive(true);
		}
		else {
			objUIMask.SetActive(false);
			objUIPause.SetActive(false);
			objGuidePause.SetActive(false);
			objGuideLookDown.SetActive(false);
			objGuideLookUp.SetActive(false);

			_go_guidePrinceLookCamera.SetActive(false);

			_text_question.gameObject.SetActive(false);
			_text_question2.gameObject.SetActive(true);

			Time.timeScale = 0;
		}

		_go_dialogReturn.SetActive(true);
		// Setting the flag makes PauseProc hand every following frame to UpdateDialog.
		isActiveDialogReturn = true;
	}

	/// <summary>
	/// Closes the dialog without a sound or a time-scale change; PauseProc calls it on every frame
	/// in which pause is off.
	/// </summary>
	private void HideDialog() {

		if(_image_dialogBack != null)		_image_dialogBack.gameObject.SetActive(false);
		_go_dialogReturn.SetActive(false);

		isActiveDialogReturn = false;
	}

	/// <summary>
	/// ネームプレートフォーカスをYESかNOのどちらかに合わせる処理
	/// </summary>
	/// <param name="type">Type.</param>
	private	bool	isSelectButtonYes, isSelectButtonNo;

	/// <summary>
	/// Type 0 targets YES; any other value targets NO. Clicking the button that already has focus
	/// sets isSelectButtonYes or isSelectButtonNo, which UpdateDialog reads and clears on its next
	/// call. Clicking the other button only moves focus, with the cursor sound. Clicks are ignored
	/// once the exit sequence has started.
	/// </summary>
	public void OnClick(int type) {
		Color	colorTemp;

		if(this.isGoToOujiStar)		return;

		colorTemp = this._text_dialogYes.color;

		_text_dialogYes.color = type == 0 ? _color_enable : _color_disable;
		_text_dialogNo.color = type == 0 ? _color_disable : _color_enable;

		if(colorTemp == _text_dialogYes.color) {
			if(_text_dialogYes.color.Equals(_color_enable)) {
				this.isSelectButtonYes = true;
			}
			else {
				this.isSelectButtonNo = true;
			}
		}
		else {
			SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)SoundData.eClip.Cursor_Move, false, 2f, 0, 1f, 0);
		}
	}

	/// <summary>
	/// Reads pad 0 plus the click flags from OnClick, and runs only while isActiveDialogReturn is
	/// set.
	/// </summary>
	private void UpdateDialog() {
		bool isDecide, isCancel, isMapChange;

		// ダイアログ呼出状態？
		if(this.input.Pad(0).IsDown(MyGame.InputStatus.KeyMap.Left) ||
			this.input.Pad(0).IsDown(MyGame.InputStatus.KeyMap.Right)) {
			SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)SoundData.eClip.Cursor_Move, false, 2f, 0, 1f, 0);

			// Focus is toggled by swapping the two texts' colours.
			if(_text_dialogYes.color == _color_enable) {
				_text_dialogYes.color = _color_disable;
				_text_dialogNo.color = _color_enable;
			}
			else {
				_text_dialogYes.color = _color_enable;
				_text_dialogNo.color = _color_disable;
			}
		}

		isDecide = false;
		isCancel = false;
		// The dialog form is read back from which question text ShowDialog activated.
		if(_text_question.gameObject.activeSelf)	isMapChange = false;
		else										isMapChange = true;

		// Cancel is checked first, so a cancel and a select in the same frame count as cancel.
		// Select with NO focused also counts as cancel.
		if(input.IsChancelDown(0, true) || this.isSelectButtonNo) {
			isCancel = true;
		}
		else if(input.IsSelectDown(0, false) || this.isSelectButtonYes) {
			if(_text_dialogYes.color.Equals(_color_enable)) {
				isDecide = true;
			}
			else {
				isCancel = true;
			}
		}

		// Click flags last for one call only, whether or not they decided anything.
		this.isSelectButtonYes = false;
		this.isSelectButtonNo = false;
		if(!isDecide && !isCancel)							return;

		if(isDecide) {
			SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)SoundData.eClip.Common_Decide, false, 2f, 0, 1f, 0);
		}
		else{
			SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)SoundData.eClip.Common_Cancel, false, 1f, 0, 1f, 0);
		}

		isDialogSelectYes = isDecide;

		//戻る確認？
		if(!isMapChange && isDecide) {
			isGoToOujiStar = true;
			StartCoroutine(GoToOujiStar());
		}
		else {
			if(_image_dialogBack != null)		_image_dialogBack.gameObject.SetActive(false);
			_go_dialogReturn.SetActive(false);;
			isActiveDialogReturn = false;

			if(isMapChange) {
				Time.timeScale = 1;
			}
		}
	}

	int sContinueIndex;

	/// <summary>
	/// Builds the pause contents for the player who paused. Two-player mode arranges the VS pause
	/// HUD; one-player mode fills the mission windows and collection statistics. Both modes end by
	/// pausing the animation of both player models.
	/// </summary>
	void sInit(int player) {
		su8PauseStep = 0;

		if(gWork.u8GameInfoMode == DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_VS)
		{
			su8Continue = Define.ON;

			gWork.manGame.gYm_VsDispRequestVolumeDiff(Define.ON, Define.OFF, Define.ON);
			gWork.manHUD.objVSPause.SetActive(true);

			Transform tr = gWork.manHUD.objVSContinue.transform.Find("continue/Text");

			if(tr)
			{
				tr.gameObject.SetActive(false);
			}

			tr = gWork.manHUD.objVSContinue.transform.Find("continue/Text2");

			if(tr)
			{
				tr.gameObject.SetActive(true);
			}

			PlayerOnOff p = gWork.manHUD.objVSPause.GetComponent<PlayerOnOff>();

			if(p != null)
			{
				p.Setup(player);
			}
		}
		else {
			// The katamari camera copies the near and far clip planes of gWork.camGame[0], so it
			// draws the same depth range.
			if(objKatamariCamera)
			{
				Camera cam = objKatamariCamera.GetComponent<Camera>();

				if(cam != null)
				{
					cam.nearClipPlane = gWork.camGame[0].nearClipPlane;
					cam.farClipPlane = gWork.camGame[0].farClipPlane;
				}
			}

			objUIMask.SetActive(true);

			objGuideLookUp.SetActive (false);
			objGuideLookDown.SetActive (false);
			_go_guidePrinceLookCamera.SetActive(false);

			_go_windowNormal.SetActive(true);

			/*** ミッション・黒丸表示 UI を切り替える ***/
			int   i;
			int[] rate = new int[3];
			List<DefineEnum.GAMEINFO_MIS> constellationList;
			// Both lists hold the same six missions, which get the constellation window with the
			// collected count and the catch count. Missions 12 and 18 use their own unit word only
			// in Japanese and no unit otherwise; the rest use GetPropUnit.
			constellationList = new List<DefineEnum.GAMEINFO_MIS>() {	DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_11,
				DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_12,
				DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_14,
				DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_15,
				DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_16,
				DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_18,
			};
			List<DefineEnum.GAMEINFO_MIS> countUpList;
			countUpList = new List<DefineEnum.GAMEINFO_MIS>() {	DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_11,
				DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_12,
				DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_14,
				DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_15,
				DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_16,
				DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_18,
			};
			if(constellationList.IndexOf(gWork.playMission) != -1) {
				_go_windowNormal.SetActive(false);
				_go_windowConstellation.SetActive(true);
				_text_constellationMakikomi.text = GetMakikomiCount(player) + gWork.localKingText.GetLocaliseText("UI_SYS_056", (int)gWork.language);		// 「コ」(10周年)
			}
			if(countUpList.IndexOf(gWork.playMission) != -1) {
				string unitName;
				unitName = gMan.GetPropUnit();
				if(gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_12) {
					unitName = gWork.localKingText.GetLocaliseText("UI_SYS_248", (int)gWork.language);		// "本"(10周年)
					if(gWork.language != DefineEnum.LANGUAGE.LANGUAGE_JAPANESE) {
						unitName = string.Empty;
					}
				}
				else if(gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_18) {
					unitName = gWork.localKingText.GetLocaliseText("UI_SYS_249", (int)gWork.language);		// "玉"(10周年)
					if(gWork.language != DefineEnum.LANGUAGE.LANGUAGE_JAPANESE) {
						unitName = string.Empty;
					}
				}
				_text_constellationTargetCount.text = SimulationNativeMethods.GetKatamariCatchCountB() + unitName;
			}
			// Missions 17 and 19 use _go_windowKumaUsi with exactly one of the two frames shown;
			// mission 21 hides the normal window without showing another.
			if(gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_17 || gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_19) {
				_go_windowNormal.SetActive(false);
				_go_windowKumaUsi.SetActive(true);
				_text_kumaUsiMakikomi.text = GetMakikomiCount(player) + gWork.localKingText.GetLocaliseText("UI_SYS_056", (int)gWork.language);		// 「コ」(10周年)

				_image_kumaFrame.gameObject.SetActive(false);
				_image_usiFrame.gameObject.SetActive(false);
				if(gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_17) {
					_image_kumaFrame.gameObject.SetActive(true);
				}
				if(gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_19) {
					_image_usiFrame.gameObject.SetActive(true);
				}
			}
			if(gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_21) {
				_go_windowNormal.SetActive(false);
			}
			/***/

			//座標を拾っとく
			gMan.gYm_KatamariCompareGetSize( player );

			int allCount;

			allCount = GetMakikomiCount(player);

			//まきこみ％を求める
			List<KeyValuePair<int, int>> dicCateRank = new List<KeyValuePair<int, int>>(gWork.dicCollectedCategory);

			//↓最も多い順に並べる
			dicCateRank.Sort((a, b) => b.Value - a.Value);

			int allRate = 0;
			for (i=0; i<3; i++) {
				rate [i] = 0;
			}

			for (i=0; i<3; i++) {
				int cateID = 0;
				if(i < dicCateRank.Count)		cateID = dicCateRank[i].Key;

				if(cateID != 0) {
					rate [i] = dicCateRank[i].Value;
					allRate += rate[i];
				}
			}

			// Shares use integer division by the collected total: with 50 items and top counts of
			// 20, 15 and 5, the rows read 40, 30 and 10 percent.
			for (i=0; i<3; i++) {
				if(rate[i] != 0) {
					rate[i] = rate[i] * 100 / allCount;
				}
			}

			objTextMonoNum.GetComponent<Text>().text = allCount + gMan.GetPropUnit();

			//%表示
			//foreachでなく、indexで回らないと大きさが3以下の時まずい
			for (i=0; i<3; i++) {
				int cateID = 0;
				if(i < dicCateRank.Count)		cateID = dicCateRank[i].Key;

				// Rows with no category, or with a 0% share, show strNameCategory[0].
				objMonoName [i].GetComponent<Text>().text
					= (cateID != 0 && rate[i] != 0)
						? string.Format("{0}{1}{2}％", gWork.strNameCategory[cateID], " ", rate[i])
						: gWork.strNameCategory[0];
			}

			// Zero counts are dropped before ranking, so GetRanking only sees categories with at
			// least one item.
			dicCateRank.RemoveAll(pair => pair.Value == 0);

			List<GlobalManager.RankingData> ranking = new List<GlobalManager.RankingData>();

			foreach(KeyValuePair<int, int> pair in dicCateRank)
			{
				GlobalManager.RankingData t = new GlobalManager.RankingData();

				t.name = pair.Key;
				t.score = pair.Value;

				ranking.Add(t);
			}

			List<GlobalManager.RankingData> ret = GlobalManager.GetRanking(ranking);

			//始めに(5,5,5)
			string[] cateNum = {"UI_SYS_077", "UI_SYS_078", "UI_SYS_079"};

			// All three rank labels start as the first key. If rankings exist, each row takes the
			// key at rank-1, and rows beyond the ranking take the key at index ret.Count, so ranks
			// must lie in 1 to 3. With two entries ranked 1 and 2, the rows read keys 0, 1 and 2.
			for (i=0; i<3; i++) {
				_text_monoRankNumber [i].text = gWork.localKingText.GetLocaliseText(cateNum[0], (int)gWork.language);
			}

			//順位が存在するならば
			if(ret.Count >= 1)
			{
				for(i = 0; i < 3; i++)
				{
					if(i >= ret.Count)
					{
						_text_monoRankNumber [i].text = gWork.localKingText.GetLocaliseText(cateNum[ret.Count], (int)gWork.language);
						continue;
					}
					int n = ret[i].rank - 1;
					_text_monoRankNumber [i].text = gWork.localKingText.GetLocaliseText(cateNum[n], (int)gWork.language);
				}
			}
		}

		//キャラのモデルのアニメーションを一時停止
		for(int i = 0;i < 2;i++)
		{
			if(gWork.player[i] != null)
			{
				gWork.player[i].CharacterAnimController.PauseAnimation();
			}
		}
	}

	/// <summary>
	/// Sums the counts in dicCollectedProps for the given player, skipping keys of 0 or less; an
	/// empty dictionary gives 0.
	/// </summary>
	private	int		GetMakikomiCount( int player )
	{
		int	allCount = 0;

		foreach(KeyValuePair<int, int> pair in gWork.dicCollectedProps[player])
		{
			if(pair.Key <= 0)		continue;

			allCount += pair.Value;
		}

		return	allCount;
	}

	/// <summary>
	/// Pauses the BGM through gMan and plays the pause SE from the game bank.
	/// </summary>
	void sPauseSound() {
		gMan.gYm_SoundBgmPause();

		// ポーズ開始SEを鳴らす
		SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.GameBank, (int)SoundData.eClip.Common_Pause, false, 1.0f, 0, 1.0f, 0);
	}

	/// <summary>
	/// Undoes a pause: time scale 1, u8Pause off, BGM unpaused and both models' animation resumed.
	/// Two-player mode also hides the VS mask, dialog and pause HUD, and re-enables the animVsScale
	/// images that Pause disabled.
	/// </summary>
	void sContinue() {
		//コンテニュー
		//MainをOFF
		//サブをON
		Time.timeScale = 1;
		gWork.u8Pause = Define.OFF;

		//BGMを再開
		SingletonMonoBehaviour<SoundController>.Instance.UnPause(SoundController.eChannel.BGM);

		//キャラのモデルのアニメーションを元に戻す
		for(int i = 0;i < 2; i++) {
			if(gWork.player[i] != null)	gWork.player[i].CharacterAnimController.ResumeAnimation();
		}

		if(gWork.u8GameInfoMode == DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_VS)
		{
			gWork.manHUD.objVSMask.SetActive(false);

			if(gWork.manHUD.objVSContinue != null)
			{
				gWork.manHUD.objVSContinue.SetActive(false);
			}

			if(gWork.manHUD.objVSPause != null)
			{
				gWork.manHUD.objVSPause.SetActive(false);
			}

			for(int i = 0;i < 2;i++)
			{
				gWork.manHUD.objVSPausePrinceOn[i].SetActive(false);
				gWork.manHUD.objVSPausePrinceOff[i].SetActive(false);

				gWork.animVsScale[i].gameObject.GetComponent<Image>().enabled = true;
			}
		}

	}

	//ポーズメニューの処理はここで止める
	int sCheckPause() {
		//ポーズ時間くん
		if(gWork.u8GameMode == DefineEnum.GI_GMODE.GI_GMODE_TUTORIAL)	return Define.FALSE;
		// Tutorial, ending and load modes return Define.FALSE, so the Start button never toggles
		// pause in those modes.
		if(gWork.u8GameMode == DefineEnum.GI_GMODE.GI_GMODE_ENDING)		return Define.FALSE;
		if(gWork.u8GameMode == DefineEnum.GI_GMODE.GI_GMODE_LOAD)		return Define.FALSE;

		return Define.TRUE;
	}

	//外部から呼ばれるオンオフ関数
	public void Pause(){
		//ポーズ時間くん
		if(gWork.u8Pause == Define.OFF)		Time.timeScale = 0;
		else								Time.timeScale = 1;

		// The state is read from u8Pause but never written here; the caller sets or clears it
		// afterwards. When u8Pause is off, the pause UI, canvas and prop camera appear and the BGM
		// pauses; otherwise they are hidden. Two-player mode instead hides the prince markers and
		// animVsScale images, and pauses the BGM only when starting a pause.
		if(gWork.u8GameInfoMode == DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_1P) {
			if(gWork.u8Pause == Define.OFF) {
				objUIPause.SetActive(true);

				canvas.gameObject.SetActive(true);

				gWork.isOujiCameraShowing = false;

				SingletonMonoBehaviour<SoundController>.Instance.Pause(SoundController.eChannel.BGM);

				propCamera.gameObject.SetActive(true);
			}
			else {
				objUIPause.SetActive(false);

				canvas.gameObject.SetActive(false);

				propCamera.gameObject.SetActive(false);
			}
		}
		else {
			for(int i = 0;i < 2;i++)
			{
				gWork.manHUD.objVSPausePrinceOn[i].SetActive(false);
				gWork.manHUD.objVSPausePrinceOff[i].SetActive(false);

				gWork.animVsScale[i].gameObject.GetComponent<Image>().enabled = false;
			}

			//ポーズがOFFにならないときには、底で止まる
			if(gWork.u8Pause == Define.OFF)
			{
				SingletonMonoBehaviour<SoundController>.Instance.Pause(SoundController.eChannel.BGM);
			}
		}

		// The mask camera is switched on in both directions of the toggle.
		objMaskCamera.SetActive (true);
	}

	// 星座ミッションのクリア条件
	private int GetConstellationClearReq() {

		// Catch counts needed for each constellation mission; any other mission returns 0.
		switch(gWork.playMission) {
			case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_11:	return 10;
			case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_12:	return 30;
			case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_14:	return 20;
			case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_15:	return 60;
			case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_16:	return 80;
			case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_18:	return 22;
		}

		return 0;
	}

	//消してもいいチュートリアルでは使用しないUI
	[SerializeField] GameObject[] tutorialDisable;
}
