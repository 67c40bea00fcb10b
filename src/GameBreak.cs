/*
 * Runs the result sequence shown after a play ends. Start fades the screen in from black, then
 * builds a list of IUpdater steps chosen by the static isStarDust flag and the mission's clear
 * count. Update then drives those steps one at a time until each reports it is done. The steps
 * reach the owning GameBreak's serialized images, texts and animators through their gameBreak
 * field, and run their fades and waits as coroutines on it. When the last step ends, or Start is
 * pressed, StartNextScene fades to black and loads the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class GameBreak :MonoBehaviour
{
	[SerializeField] Animator _animator_kingCrash;                    //王様キャラstart！animator
	[SerializeField] Animator _animator_flashStar;                    //flashstar　animator格納用
	[SerializeField] Animator _animator_starDust;                     //starDust　animator格納用
	[SerializeField] Animator _animator_bg;                           //星くずになった時の背景animator
	[SerializeField] RectTransform _rect_kingCrachParticle;           //王様キャラstart！アニメ
	[SerializeField] GameObject objDataWindow3;                       //かたまりのデータ画面

	[SerializeField] Text _text_starName;                             //星くずのテキスト
	[SerializeField] Text _text_starSize;                             //星くずのサイズ

	[SerializeField] Fade2D _fade2D;                                  //Fadeのスクリプト
	[SerializeField] Image _image_star;                               //星の画像
	[SerializeField] Image _image_back;                               //星の後ろの画像
	[SerializeField] Image _image_defaultStar;                        //白１色で塗られた星の画像
	[SerializeField] Image _image_skip;                               //スキップの画像

	[SerializeField] Sprite _sprite_bigStar;                          //大きい星(星座クリア時)
	[SerializeField] Sprite _sprite_bigMoon;                          //大きい月(月クリア時)
	[SerializeField] Sprite _sprite_bigMoon800;                       //大きい月(月の800クリア時)
	[SerializeField] Sprite _sprite_eternal;                          //永遠の星(7惑星達成時)

	[SerializeField] Image[] _image_starDustArray;                    //startダストの画像格納用

	private GlobalWork _gWork;                                        //GlobalWork取得用
	private MyGame.InputController _input;                            //inputの情報を取得

	//Updaterをリストで格納して時間差で流せるようにしている
	List<IUpdater> _list = new List<IUpdater>();
	/// <summary>
	/// While true, Update does nothing, so the steps wait for the message started in Start to
	/// finish; MessageProcess clears it.
	/// </summary>
	bool _canProcessMessage;
	/// <summary>
	/// Stays false until Start has finished the fade-in and set _iUpdater. StartNextScene sets it
	/// back to false, which stops Update from stepping further or starting a second scene change.
	/// </summary>
	bool _canUpdate;
	/// <summary>
	/// Static, so its value is shared by all instances and survives scene loads. It chooses between
	/// the star-dust sequence and the star sequence in Start, and controls whether the back image,
	/// the message and the fountain trigger are used.
	/// </summary>
	public static bool isStarDust = true;
	MsgSys _sMsgSys;
	/// <summary>
	/// Set in Start to "OT_CTG_" plus the three-digit key of the most collected category. It stays
	/// null when nothing was collected, and is passed as-is to GetFallingStarName.
	/// </summary>
	string rankingTopCategoryId;

	/// <summary>
	/// Runs as a coroutine so the fade-in completes before the steps are built. _canUpdate is set
	/// only at the very end, so Update never reads _iUpdater before it is assigned.
	/// </summary>
	IEnumerator Start()
	{
		// get component
		_gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
		_input = SingletonMonoBehaviour<MyGame.InputController>.Instance;
		_sMsgSys = _gWork.objMessage.GetComponent<MsgSys>();
		_animator_bg.Play("result_bg_gameBreak");

		_canUpdate = false;
		_image_skip.gameObject.SetActive(false);
		objDataWindow3.SetActive(false);

		//フェードイン
		Image img_fade = SingletonMonoBehaviour<GlobalManager>.Instance.objFade.GetComponent<Image>();
		// Starts fully opaque black so the scene appears out of black.
		img_fade.color = Color.black;
		img_fade.canvasRenderer.SetAlpha(1);
		SingletonMonoBehaviour<GlobalManager>.Instance.objFade.SetActive(true);

		// Copies the dictionary into a list so the pairs can be sorted by collected count.
		List<KeyValuePair<int, int>> keyValuePairs = new List<KeyValuePair<int, int>>(_gWork.dicCollectedCategory);
		keyValuePairs.Sort((KeyValuePair<int, int> a, KeyValuePair<int, int> b) =>
		{
			// Sorts by value in descending order. For example, with {3: 5, 7: 9} the pair for key
			// 7 comes first and the id becomes "OT_CTG_007". List.Sort is unstable, so tied counts
			// have no fixed order.
			return b.Value - a.Value;
		});
		if (0 < keyValuePairs.Count)
		{
			rankingTopCategoryId = "OT_CTG_" + keyValuePairs[0].Key.ToString("000");
		}

		//星くず星座演出のみ
		if (isStarDust)
		{
			// The back image stays hidden during the message; MessageProcess shows it again
			// afterwards.
			_image_back.gameObject.SetActive(false);
		}

		float alpha = img_fade.canvasRenderer.GetAlpha();
		while (alpha > 0)
		{
			// Lowers alpha by 1.5 per second, so a full fade from 1 takes about 0.67 seconds. The
			// clamp makes the last frame exactly 0, which ends the loop.
			alpha -= 1.5f * Time.deltaTime;
			if (alpha < 0)
			{
				alpha = 0;
			}
			img_fade.canvasRenderer.SetAlpha(alpha);

			yield return null;
		}

		_canProcessMessage = false;
		if (isStarDust)		//星くず星座演出のみ
		{
			// Set before the coroutine starts, so Update stays idle from its first active frame
			// until the message ends.
			_canProcessMessage = true;
			StartCoroutine(MessageProcess());

			// Star-dust order is the king animation, which keeps the data window visible, followed
			// by the dust effect.
			KingCrashUpdater kingCrashUpdater = new KingCrashUpdater();
			kingCrashUpdater.SetupNotAlphaChange();
			kingCrashUpdater.gameBreak = this;
			_list.Add(kingCrashUpdater);
			SingletonMonoBehaviour<GlobalManager>.Instance.UpdateStarDustCount();

			StarDustUpdater starDustUpdater = new StarDustUpdater();
			starDustUpdater.gameBreak = this;
			_list.Add(starDustUpdater);
		}
		else
		{
			// With a clear count above 1, the stored record's star is shown first, then the king
			// animation, then the new star. With a count of 1 or less, only the new star is shown.
			if (_gWork.siMission[(int)_gWork.playMission].u16ClearCount > 1)
			{
				DiaplayBeforeStar diaplayBeforeStar = new DiaplayBeforeStar();
				diaplayBeforeStar.gameBreak = this;
				diaplayBeforeStar.SetupBefore();
				_list.Add(diaplayBeforeStar);

				KingCrashUpdater kingCrashUpdater = new KingCrashUpdater();
				kingCrashUpdater.gameBreak = this;
				_list.Add(kingCrashUpdater);
				SingletonMonoBehaviour<GlobalManager>.Instance.UpdateStarDustCount();

				StarDetailUpdater starDetailUpdater = new StarDetailUpdater();
				starDetailUpdater.gameBreak = this;
				// Called here in Start, so gWork.otStrID is written before any step runs.
				starDetailUpdater.SetStarName();
				_list.Add(starDetailUpdater);
			}
			else
			{
				StarDetailUpdater starDetailUpdater = new StarDetailUpdater();
				starDetailUpdater.gameBreak = this;
				starDetailUpdater.SetStarName();
				_list.Add(starDetailUpdater);
			}
		}

		// Every branch above adds at least one step, so index 0 always exists.
		_iUpdater = _list[0];

		// Without a message the skip image appears at once; otherwise MessageProcess shows it
		// after the message.
		if (!_canProcessMessage)
		{
			_image_skip.gameObject.SetActive(true);
		}
		if (!isStarDust)
		{
			// 魔力の泉へを発火できるよう設定
			SingletonMonoBehaviour<GlobalManager>.Instance.gYm_GameClearUpdate(true);
		}
		// Turns on the new-constellation switch only on the first clear of mission 22, 23 or 24.
		if ((_gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_22 || _gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_23 || _gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_24) && _gWork.siMission[(int)_gWork.playMission].u16ClearCount == 1)
		{
			_gWork.siGame.u8SwAppearNewConstellation = Define.ON;
		}
		_canUpdate = true;
	}

	/// <summary>
	/// Holds the current step taken from _list. index is its position, and both advance only in
	/// Update.
	/// </summary>
	IUpdater _iUpdater;
	int index;

	/// <summary>
	/// Runs the current step once per frame. When that step reports done, Update moves to the next
	/// one; after the last step, it starts the scene change.
	/// </summary>
	private void Update()
	{
		if (!_canUpdate || _canProcessMessage)
		{
			return;
		}

		_iUpdater.UpdateInner();

		if (!_iUpdater.CanUpdating())
		{
			// The next step gets its first UpdateInner on the following frame, because this frame
			// already ran the finished one.
			index++;

			if (index >= _list.Count)
			{
				// StartNextScene clears _canUpdate before its first yield, so later frames return
				// at the top and the scene change starts only once.
				StartCoroutine(StartNextScene());
				return;
			}

			_iUpdater = _list[index];
		}

		// This is checked even on a frame where a step advanced, so pressing Start skips whatever
		// remains of the sequence.
		if (_input.Pad(0).IsDown(MyGame.InputStatus.KeyMap.Start))
		{
			StartCoroutine(StartNextScene());
			return;
		}
	}

	/// <summary>
	/// Fades a black overlay from 0 to 1 at 1 alpha per second, which takes about one second, then
	/// loads "UI_MainMenu".
	/// </summary>
	IEnumerator StartNextScene()
	{
		_canUpdate = false;

		// Fade out beforehand
		Image img_fade = SingletonMonoBehaviour<GlobalManager>.Instance.objFade.GetComponent<Image>();
		img_fade.color = Color.black;
		img_fade.canvasRenderer.SetAlpha(0);
		SingletonMonoBehaviour<GlobalManager>.Instance.objFade.SetActive(true);
		float alpha = img_fade.canvasRenderer.GetAlpha();
		while (alpha < 1)
		{
			alpha += 1 * Time.deltaTime;
			if (alpha > 1)
			{
				alpha = 1;
			}
			img_fade.canvasRenderer.SetAlpha(alpha);

			yield return null;
		}

		// Go to the next scene
		SceneManager.LoadScene("UI_MainMenu");
		yield break;
	}

	IEnumerator MessageProcess()
	{
		_sMsgSys.objFade.GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
		_sMsgSys.gYm_MessageRequest("@COM_HOSHIKUZU");

		while (_sMsgSys.gYm_MessageCheckJob() == Define.TRUE)
		{
			yield return null;
		}

		_sMsgSys.objFade.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
		_sMsgSys.gYm_MessageForceEnd();
		_image_back.gameObject.SetActive(true);
		_image_skip.gameObject.SetActive(true);
		_canProcessMessage = false;

		yield break;
	}

	/// <summary>
	/// Changes the data window's CanvasGroup alpha by speed per second. The sign of speed picks the
	/// stop test: a positive speed runs until alpha reaches 1, a negative one until it reaches 0.
	/// For example, 0.6 at 60 frames per second adds 0.01 per frame, so a fade from 0 takes about
	/// 100 frames.
	/// </summary>
	IEnumerator DrawStarDetail(float speed)
	{
		CanvasGroup cGroup = objDataWindow3.GetComponent<CanvasGroup>();

		System.Func<bool> canUpdate = () =>
		{
			return cGroup.alpha < 1;
		};
		if (speed < 0)
		{
			canUpdate = () =>
			{
				return cGroup.alpha > 0;
			};
		}

		while (canUpdate())
		{
			cGroup.alpha += speed * Time.deltaTime;

			yield return null;
		}

		yield break;
	}

	/// <summary>
	/// Waits three seconds of scaled time, then calls func. The steps pass a callback that clears
	/// their own _canUpdating, which holds the finished picture on screen before Update moves on.
	/// </summary>
	IEnumerator StartWait(System.Action func)
	{
		yield return new WaitForSeconds(3);

		func();

		yield break;
	}


	/// <summary>
	/// Update calls UpdateInner once per frame while a step is current. It moves on the first time
	/// CanUpdating returns false after that call.
	/// </summary>
	interface IUpdater
	{
		void UpdateInner();
		bool CanUpdating();
	}

	/// <summary>
	/// Shows the star from the mission record as read at Start, fading the data window in.
	/// SetupBefore must be called before the first UpdateInner; Setup then runs inside that first
	/// call.
	/// </summary>
	class DiaplayBeforeStar : IUpdater
	{
		public GameBreak gameBreak;

		bool _canSetup = true;
		bool _canUpdating = true;

		CanvasGroup _cGroup;

		int _beforeStarID;
		int _beforeClearSize;
		DefineEnum.GI_CLEVEL _beforeLevel;

		public void SetupBefore()
		{
			// Copies the ranking's first entry, the clear size and the rating into fields now,
			// during Start. The step therefore shows these values as they were at that point.
			SI_MISSION siMission = gameBreak._gWork.siMission[(int)gameBreak._gWork.playMission];
			_beforeStarID = siMission.u32CatchRanking[0];
			_beforeClearSize = siMission.u32ClearSize;
			_beforeLevel = (DefineEnum.GI_CLEVEL)siMission.u8Rating;
		}

		private void Setup()
		{
			gameBreak.objDataWindow3.SetActive(true);
			_cGroup = gameBreak.objDataWindow3.GetComponent<CanvasGroup>();
			_cGroup.alpha = 0;

			// The sprite and size follow the mission and the stored rating. Mission 10 uses the
			// moon at 600, or the 800 moon at 725 for rating D. Mission 21 uses the big star at
			// 340 for D, and GetHokkyokuStarSize otherwise. Missions 22 to 24 use the eternal
			// sprite at scale 2, and all others use GetNormalStarSize.
			if (gameBreak._gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_10)                    //'月'10ミッション挑戦
			{
				gameBreak._image_defaultStar.sprite = gameBreak._sprite_bigMoon;
				gameBreak._image_star.sprite = gameBreak._sprite_bigMoon;
				gameBreak._image_defaultStar.rectTransform.sizeDelta = new Vector3(600, 600);
				gameBreak._image_star.rectTransform.sizeDelta = new Vector3(600, 600);
				if (_beforeLevel == DefineEnum.GI_CLEVEL.GI_CLEVEL_D)
				{
					gameBreak._image_defaultStar.sprite = gameBreak._sprite_bigMoon800;
					gameBreak._image_star.sprite = gameBreak._sprite_bigMoon800;
					gameBreak._image_defaultStar.rectTransform.sizeDelta = new Vector3(725, 725);
					gameBreak._image_star.rectTransform.sizeDelta = new Vector3(725, 725);
				}
			}
			else if (gameBreak._gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_21)                       //'ほっきょく'21ミッション挑戦
			{
				if (_beforeLevel == DefineEnum.GI_CLEVEL.GI_CLEVEL_D)
				{
					//Dの時は特大の星にする
					gameBreak._image_defaultStar.sprite = gameBreak._sprite_bigStar;
					gameBreak._image_star.sprite = gameBreak._sprite_bigStar;
					gameBreak._image_defaultStar.rectTransform.sizeDelta = new Vector2(340, 340);             //Dの時は特別で340px
					gameBreak._image_star.rectTransform.sizeDelta = new Vector2(340, 340);                    //Dの時は特別で340px
				}
				else
				{
					Vector2 siza = ResultController.GetHokkyokuStarSize(_beforeLevel);
					gameBreak._image_defaultStar.rectTransform.sizeDelta = siza;
					gameBreak._image_star.rectTransform.sizeDelta = siza;
				}
			}
			else if (gameBreak._gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_22 || gameBreak._gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_23 || gameBreak._gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_24)
			{
				//7惑星ミッション
				gameBreak._image_star.sprite = gameBreak._sprite_eternal;
				gameBreak._image_star.rectTransform.localScale = new Vector3(2, 2, 2);
			}
			else
			{
				Vector2 pos = ResultController.GetNormalStarSize(_beforeLevel, gameBreak._gWork);
				gameBreak._image_defaultStar.rectTransform.sizeDelta = pos;
				gameBreak._image_star.rectTransform.sizeDelta = pos;
			}

			// Fades the data window in from 0 at 0.6 per second, which takes about 1.7 seconds.
			// UpdateInner ends the step when this fade reaches 1.
			gameBreak.StartCoroutine(gameBreak.DrawStarDetail(0.6f));

			SI_MISSION siMission = gameBreak._gWork.siMission[(int)gameBreak._gWork.playMission];
			gameBreak.objDataWindow3.SetActive(true);
			// The name key is "OT_STR_" plus the stored ID padded to three digits; for example, ID
			// 5 gives "OT_STR_005".
			gameBreak._text_starName.text = gameBreak._gWork.localKingText.GetLocaliseText("OT_STR_" + _beforeStarID.ToString("000"), (int)gameBreak._gWork.language);
			if (gameBreak._gWork.language == DefineEnum.LANGUAGE.LANGUAGE_JAPANESE)                                              //日本語時表示を追加
			{
				gameBreak._text_starName.text += "星";
			}
			// For mission 10 the whole text is replaced, so the appended 星 does not remain.
			if (gameBreak._gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_10)        //月クリアの時は名前がいらないのでかた、一文字目に置き換える
			{
				gameBreak._text_starName.text = gameBreak._gWork.localKingText.GetLocaliseText("UI_SYS_124", (int)gameBreak._gWork.language);
			}
			// Passes the stored clear size unchanged, whereas StarDetailUpdater derives its size
			// from the current radius.
			Dictionary<string, int> diplay_size = StringHelper.GetDiplayKatariSizeUnit((int)(_beforeClearSize));        // ゲーム内表示
			string dispSize = StringHelper.ConvertSizeToString(diplay_size, null);
			gameBreak._text_starSize.text = dispSize;

			_canSetup = false;
		}

		public void UpdateInner()
		{
			if (_canSetup)
			{
				Setup();
			}

			// Runs after Setup on every call, so _cGroup is always assigned by the time it is read
			// here.
			if (!(_cGroup.alpha < 1))
			{
				_canUpdating = false;
			}
		}
		public bool CanUpdating()
		{
			return _canUpdating;
		}
	}

	/// <summary>
	/// Shows the king animation and ends the step once the animation's normalized time reaches 1.
	/// </summary>
	class KingCrashUpdater : IUpdater
	{
		public GameBreak gameBreak;

		bool _canSetup = true;
		bool _canUpdating = true;

		bool playedSE;
		bool canStopAlpha;

		/// <summary>
		/// Called only for the star-dust order, where the data window must stay as it is at the
		/// animation's cue.
		/// </summary>
		public void SetupNotAlphaChange()
		{
			canStopAlpha = true;
		}

		void Setup()
		{
			gameBreak._animator_kingCrash.gameObject.SetActive(true);       //"kingCrash"を表示

			_canSetup = false;
		}

		public void UpdateInner()
		{
			if (_canSetup)
			{
				Setup();
			}
			AnimatorStateInfo animtionState = gameBreak._animator_kingCrash.GetCurrentAnimatorStateInfo(0);
			// Once the animation passes 35%, this block runs a single time. It plays the sound
			// effect and switches the BGM to the result track. It hides the data window unless
			// SetupNotAlphaChange was called, and shows the particle.
			if (animtionState.normalizedTime > 0.35f && !playedSE)
			{
				playedSE = true;

				SingletonMonoBehaviour<SoundController>.Instance.Play(
					SoundController.eChannel.SE, SoundData.eClipGroup.SELECT, 22, false, 1f, 0f);

				SingletonMonoBehaviour<GlobalManager>.Instance.gYm_SoundBgmReq(DefineEnum.BGM_M.BGM_M_RESULT);      // BGM 変更

				if (!canStopAlpha)
				{
					gameBreak.objDataWindow3.GetComponent<CanvasGroup>().alpha = 0;
				}

				gameBreak._rect_kingCrachParticle.gameObject.SetActive(true);   // 王様スターターパーティクルを出現
			}

			// A normalized time of 1 or more means one full play of the state has finished.
			if (!(animtionState.normalizedTime < 1))                        //アニメの再生が終わったらアニメを終わらせて次のUpdaterにとぶ
			{
				_canUpdating = false;
			}
		}
		public bool CanUpdating()
		{
			return _canUpdating;
		}
	}

	/// <summary>
	/// Fades a white overlay in and swaps the star for the dust animation. It then fades the white
	/// back out while showing the "UI_SYS_122" text, and ends three seconds after the second fade
	/// is reported ended.
	/// </summary>
	class StarDustUpdater : IUpdater
	{
		public GameBreak gameBreak;

		bool _canSetup = true;
		bool _canUpdating = true;
		bool _secondFaded;
		Coroutine _coroutine;

		private void Setup()
		{
			//白からクリアになる処理の設定
			Color cStart = Color.white;
			cStart.a = 0;
			Color cEnd = Color.white;
			gameBreak._fade2D.startColor = cStart;
			gameBreak._fade2D.endColor = cEnd;
			gameBreak._fade2D.speed = 2.2f;                             //Fadeの秒数を指定、それによってスピードを変える
			gameBreak._fade2D.Reset();                                  //初期入力

			gameBreak._fade2D.gameObject.SetActive(true);               //Fade をアクティブにする

			//星くずの散らばる数
			int dustCount = 6;
			switch (gameBreak._gWork.playMission)
			{
				case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_01:
				case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_02:
					dustCount = 4;
					break;
				case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_03:
				case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_04:
				case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_05:
					dustCount = 6;
					break;
				case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_06:
				case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_07:
				case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_08:
				case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_09:
					dustCount = 8;
					break;
				case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_10:
					dustCount = 10;
					break;
				case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_21:
				case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_22:
				case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_23:
				case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_24:
				default:
					//設定しない
					break;
			}
			// Hides every dust image first, so the activeSelf test below can tell which images are
			// already placed.
			foreach (Image i in gameBreak._image_starDustArray)
			{
				i.gameObject.SetActive(false);
			}
			for (int i = 0; i < dustCount; i++)
			{
				// Tries random slots up to 100 times to find a hidden image. If dustCount exceeds
				// the array length, each extra round ends after 100 misses without showing
				// anything.
				for (int safety = 0; safety < 100; safety++)
				{
					// The int overload's upper bound is exclusive, so index always falls within
					// the array.
					int index = UnityEngine.Random.Range(0, gameBreak._image_starDustArray.Length);
					Image img = gameBreak._image_starDustArray[index];
					if (!img.gameObject.activeSelf)
					{
						img.gameObject.SetActive(true);
						Vector3 pos = img.rectTransform.localPosition;
						// Offsets the image by up to 100 units in x and y from its current local
						// position.
						pos.x += UnityEngine.Random.Range(-100f, 100f);
						pos.y += UnityEngine.Random.Range(-100f, 100f);
						img.rectTransform.localPosition = pos;
						break;
					}
				}
			}

			// 星くず背景にする処理
			gameBreak._animator_starDust.gameObject.SetActive(true);//アニメーターをアクティブにする
			gameBreak._image_star.gameObject.SetActive(false);      //星のイメージを非表示にする

			_canSetup = false;
		}

		public void UpdateInner()
		{
			if (_canSetup)
			{
				Setup();
			}

			//屑になるタイミングの情報が入る
			if (gameBreak._fade2D.IsEnd())
			{
				// On the first ended fade, this reverses the fade to transparent white and fills
				// in the data window. On any later frame where the fade reports ended,
				// _secondFaded sends control to the else branch.
				if (gameBreak._fade2D.IsEnd() && !_secondFaded)
				{
					//白からクリアになる処理の設定
					gameBreak._fade2D.startColor = Color.white;
					Color cEnd = Color.white;
					cEnd.a = 0;
					gameBreak._fade2D.endColor = cEnd;
					gameBreak._fade2D.Reset();                                  //初期入力
					_secondFaded = true;

					gameBreak.objDataWindow3.SetActive(true);
					gameBreak.objDataWindow3.GetComponent<CanvasGroup>().alpha = 1;
					gameBreak._text_starName.text = gameBreak._gWork.localKingText.GetLocaliseText("UI_SYS_122", (int)gameBreak._gWork.language);
					gameBreak._text_starSize.text = string.Empty;
				}
				else
				{
					// The _coroutine check ensures only one wait is started, even though this
					// branch runs on every later frame.
					if (_coroutine == null)
					{
						_coroutine = gameBreak.StartCoroutine(gameBreak.StartWait(() =>
							{
								_canUpdating = false;
							}));
					}
				}
			}
		}
		public bool CanUpdating()
		{
			return _canUpdating;
		}
	}

	/// <summary>
	/// Plays the flash animation at half speed and shows the new star's name and size once the
	/// animation is halfway through. The step ends three seconds after the animation completes.
	/// </summary>
	class StarDetailUpdater : IUpdater
	{
		public GameBreak gameBreak;

		bool _canSetup = true;
		bool _canUpdating = true;
		bool _canSetupText = true;

		Animator _animator;
		Coroutine _coroutine;
		IUpdater _nextUpdater;

		string _starName;

		/// <summary>
		/// Uses the same per-mission sprite and size rules as DiaplayBeforeStar's Setup, but keyed
		/// on gWork.u8CurrentClearLevel instead of the stored rating.
		/// </summary>
		private void Setup()
		{
			_animator = gameBreak._animator_flashStar;
			_animator.speed = 0.5f;                                 //アニメーションのスピードを0.5へ
			_animator.gameObject.SetActive(true);                   //アニメーターを有効化

			if (gameBreak._gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_10)                    //'月'10ミッション挑戦
			{
				gameBreak._image_defaultStar.sprite = gameBreak._sprite_bigMoon;
				gameBreak._image_star.sprite = gameBreak._sprite_bigMoon;
				gameBreak._image_defaultStar.rectTransform.sizeDelta = new Vector3(600, 600);
				gameBreak._image_star.rectTransform.sizeDelta = new Vector3(600, 600);
				if (gameBreak._gWork.u8CurrentClearLevel == DefineEnum.GI_CLEVEL.GI_CLEVEL_D)
				{
					gameBreak._image_defaultStar.sprite = gameBreak._sprite_bigMoon800;
					gameBreak._image_star.sprite = gameBreak._sprite_bigMoon800;
					gameBreak._image_defaultStar.rectTransform.sizeDelta = new Vector3(725, 725);
					gameBreak._image_star.rectTransform.sizeDelta = new Vector3(725, 725);
				}
			}
			else if (gameBreak._gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_21)                       //'ほっきょく'21ミッション挑戦
			{
				if (gameBreak._gWork.u8CurrentClearLevel == DefineEnum.GI_CLEVEL.GI_CLEVEL_D)
				{
					//Dの時は特大の星にする
					gameBreak._image_defaultStar.sprite = gameBreak._sprite_bigStar;
					gameBreak._image_star.sprite = gameBreak._sprite_bigStar;
					gameBreak._image_defaultStar.rectTransform.sizeDelta = new Vector2(340, 340);             //Dの時は特別で340px
					gameBreak._image_star.rectTransform.sizeDelta = new Vector2(340, 340);                    //Dの時は特別で340px
				}
				else
				{
					Vector2 size = ResultController.GetHokkyokuStarSize(gameBreak._gWork.u8CurrentClearLevel);
					gameBreak._image_defaultStar.rectTransform.sizeDelta = size;
					gameBreak._image_star.rectTransform.sizeDelta = size;
				}
			}
			else if (gameBreak._gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_22 || gameBreak._gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_23 || gameBreak._gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_24)
			{
				//7惑星ミッション
				gameBreak._image_defaultStar.sprite = gameBreak._sprite_eternal;
				gameBreak._image_defaultStar.rectTransform.localScale = new Vector3(2, 2, 2);
			}
			else
			{
				//ランクで星の大きさを変える
				Vector2 size = ResultController.GetNormalStarSize(gameBreak._gWork.u8CurrentClearLevel, gameBreak._gWork);
				gameBreak._image_defaultStar.rectTransform.sizeDelta = size;
				gameBreak._image_star.rectTransform.sizeDelta = size;
			}

			SingletonMonoBehaviour<SoundController>.Instance.Play(
				SoundController.eChannel.SE, SoundData.eClipGroup.SELECT, 20, false, 1f, 0f);
			_canSetup = false;
		}

		public void SetStarName()
		{
			// otStrID starts at 2 and is passed by ref, so GetFallingStarName can change it;
			// whatever value it ends with is stored in gWork.otStrID.
			int otStrID = 2;
			_starName = ResultController.GetFallingStarName(ref otStrID, gameBreak._gWork, gameBreak.rankingTopCategoryId);
			gameBreak._gWork.otStrID = otStrID;
		}

		private void SetupText()
		{
			gameBreak.objDataWindow3.SetActive(true);
			gameBreak.objDataWindow3.GetComponent<CanvasGroup>().alpha = 1;

			gameBreak._text_starName.text = _starName;
			if (gameBreak._gWork.language == DefineEnum.LANGUAGE.LANGUAGE_JAPANESE)                                              //日本語時表示を追加
			{
				gameBreak._text_starName.text += "星";
			}
			if (gameBreak._gWork.playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_10)        //月クリアの時は名前がいらないのでかた、一文字目に置き換える
			{
				gameBreak._text_starName.text = gameBreak._gWork.localKingText.GetLocaliseText("UI_SYS_124", (int)gameBreak._gWork.language);
			}

			// The radius is multiplied by 10 and truncated; for example, a radius of 12.34 gives
			// 123.
			Dictionary<string, int> diplay_size = StringHelper.GetDiplayKatariSizeUnit((int)(gameBreak._gWork.katamariRadius[0] * 10));        // ゲーム内表示
			string dispSize = StringHelper.ConvertSizeToString(diplay_size, null);
			gameBreak._text_starSize.text = dispSize;
			// Hides the star image at the moment the text appears.
			gameBreak._image_star.gameObject.SetActive(false);

			_canSetupText = false;
		}

		public void UpdateInner()
		{
			if (_canSetup)
			{
				Setup();
			}
			AnimatorStateInfo animtionState = _animator.GetCurrentAnimatorStateInfo(0);
			// _canSetupText makes the text setup run only once, on the first frame past the
			// halfway point.
			if (animtionState.normalizedTime > 0.5f && _canSetupText)
			{
				SetupText();
			}
			if (!(animtionState.normalizedTime < 1))                        //アニメの再生が終わったらアニメを終わらせて次のUpdaterにとぶ
			{
				// The check ensures only one wait is started, even though this condition holds on
				// every frame after the animation ends.
				if (_coroutine == null)
				{
					_coroutine = gameBreak.StartCoroutine(gameBreak.StartWait(() =>
					{
						_canUpdating = false;
					}));
				}
			}
		}
		public bool CanUpdating()
		{
			return _canUpdating;
		}
	}
}
