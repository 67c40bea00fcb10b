/*
 * Turns a sphere from pad input and lets the player pick mission markers on it, which leads into
 * the mission's scene. Awake builds an ordered unlock table, and Start uses it with save clear
 * counts to show markers and enable their colliders. Update turns stick and D-pad input into
 * `_leftRight`/`_upDown`, FixedUpdate applies them to `_tranSphere`, and `NoInputRotation` replays
 * the last direction after 15 idle seconds. TriggerEnter/TriggerExit highlight one `EarchObject`
 * at a time, and the select button starts `StartSelectScene`. The flags `_noInput`, `_autoMove`,
 * `_canSelectMission` and `_go_moon` are shared by Update, FixedUpdate and both coroutines and
 * decide which of them acts.
 */
using System.Collections;
using System.Collections.Generic;
using MyGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using DefineEnum;
using UnityEngine.UI;

/// <summary>
/// 星を回します.
/// </summary>
public class EarchRotator : MonoBehaviour
{
    /// <summary>
    /// One unlock step: if at least one mission in list_terms has a clear count above zero, every
    /// mission in list_opening is shown as well.
    /// </summary>
    class MissionDetail
    {
        public List<GAMEINFO_MIS> list_opening;
        public List<GAMEINFO_MIS> list_terms;
    }

    #region Field Inspector 
    [SerializeField] private Transform _tranSphere;
    [SerializeField] private Transform _tran_character;
    [SerializeField] private UICommon _uiCommon;
    /// <summary>
    /// Indexed by the int value of a mission; Start turns these renderers on for missions that are
    /// unlocked but not cleared.
    /// </summary>
    [SerializeField] private GameObject[] _go_mission;
    /// <summary>
    /// Same indexing as `_go_mission`; the collider here is enabled for every unlocked mission, and
    /// the renderer only once that mission is cleared.
    /// </summary>
    [SerializeField] private GameObject[] _go_missionClear;
    [SerializeField] private GameObject _go_endingModel;
    [SerializeField] private GameObject _go_endingCollision;
    [SerializeField] private GameObject _go_spriteMoon;
    [SerializeField] private Animator _animator_ouji;
    [SerializeField] private Fade2D _fade2D;
    [SerializeField] private SpriteRenderer _spriteRenderer_eternal4;
    [SerializeField] private SpriteRenderer _spriteRenderer_eternal8;
    [SerializeField] private SpriteRenderer _spriteRenderer_eternalMoon;
    [SerializeField] private GoToMoonAnimator _goToMoonAnimator;
    [SerializeField] private ParticleSystem _particleSystem;
    #endregion

    #region Field
    private GlobalWork _gWork;

    /// <summary>回転速度</summary>
    private float _speed = 70f;

    /// <summary>回転左右</summary>
    private float _leftRight = 0f;
    /// <summary>回転上下</summary>
    private float _upDown = 0f;

    /// <summary>
    /// True only during the replay phase of NoInputRotation; TriggerEnter then just records the
    /// object instead of highlighting it.
    /// </summary>
    private bool _autoMove = false;

    /// <summary>地球を選択できるか</summary>
    private bool _canSelectMission = true;

    /// <summary>月へ移動した</summary>
    private bool _go_moon = false;

    /// <summary>お嬢回転</summary>
    private bool _setedOujiRotaion = false;

    /// <summary>
    /// True while no direction is held; FixedUpdate runs at 20% speed and NoInputRotation keeps
    /// counting while it stays true.
    /// </summary>
    private bool _noInput = true;

    /// <summary>The idle wait that runs; a new one stops it.</summary>
    private Coroutine _corNoInputRotation;

    /// <summary>
    /// Set while the first-time eternal message plays in StartSelectScene, so the replay phase of
    /// NoInputRotation stops.
    /// </summary>
    private bool _processMessage = false;

    private InputController _input;

    /// <summary>
    /// Last non-zero input direction, replayed by auto-move; OnEnable resets it to (0, 1) unless
    /// SetRotaion set it just before.
    /// </summary>
    private Vector2 _beforeInput;

    /// <summary>選択しているオブジェクト</summary>
    private EarchObject _selectEarchObject;
    /// <summary>初期のスケール</summary>
    private Vector3 _origineScale;
    
    /// <summary>
    /// The object whose scale or animator shows the highlight: the marker itself, its first child
    /// for mission 10, or go_notClear when that renderer is on.
    /// </summary>
    private GameObject _go_missionIcon;

    /// <summary>
    /// Object entered during auto-move; it is passed back to TriggerEnter when auto-move ends so it
    /// becomes a normal selection.
    /// </summary>
    private EarchObject _autoMoveSelectEarchObject = null;

    /// <summary>
    /// Order matters: Start walks these steps in turn and stops at the first one whose terms are
    /// all uncleared.
    /// </summary>
    private List<MissionDetail> _list = new List<MissionDetail>();
    #endregion

    #region Property
    public bool GoMoon { get { return _go_moon; } }
    #endregion

    void Awake()
    {
        _gWork = GlobalWork.Instance;
        // Hidden here and turned on only by RotarionOuji once a mission is chosen.
        _particleSystem.gameObject.SetActive(false);

        {
            MissionDetail md = new MissionDetail();
            md.list_terms = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_01};

            md.list_opening = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_02}; 
            // Worked case: with MIS_01 cleared and MIS_02 not, step 1 shows 01 as cleared and
            // opens 02; step 2 finds 02 uncleared and Start breaks, so 04 and 11 stay hidden.
            _list.Add(md);
        }

        {
            MissionDetail md = new MissionDetail();
            md.list_terms = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_02};

            md.list_opening = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_04, GAMEINFO_MIS.GAMEINFO_MIS_11};
            _list.Add(md);
        }

        {

            MissionDetail md = new MissionDetail();

            md.list_terms = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_04};

            md.list_opening = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_03}; 
            _list.Add(md);
        }

        {

            MissionDetail md = new MissionDetail();

            md.list_terms = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_03};

            md.list_opening = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_05, GAMEINFO_MIS.GAMEINFO_MIS_12}; 
            _list.Add(md);
        }

        {

            MissionDetail md = new MissionDetail();
            md.list_terms = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_05};

            md.list_opening = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_06, GAMEINFO_MIS.GAMEINFO_MIS_14}; 
            _list.Add(md);
        }

        {

            MissionDetail md = new MissionDetail();

            md.list_terms = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_06};

            md.list_opening = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_15, GAMEINFO_MIS.GAMEINFO_MIS_17, GAMEINFO_MIS.GAMEINFO_MIS_18}; 
            _list.Add(md);
        }

        {

            MissionDetail md = new MissionDetail();

            md.list_terms = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_15, GAMEINFO_MIS.GAMEINFO_MIS_17, GAMEINFO_MIS.GAMEINFO_MIS_18};

            md.list_opening = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_07}; 
            _list.Add(md);
        }

        {

            MissionDetail md = new MissionDetail();

            md.list_terms = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_07};

            md.list_opening = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_08, GAMEINFO_MIS.GAMEINFO_MIS_19}; 
            _list.Add(md);
        }

        {

            MissionDetail md = new MissionDetail();

            md.list_terms = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_08};

            md.list_opening = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_09, GAMEINFO_MIS.GAMEINFO_MIS_16}; 
            _list.Add(md);
        }

        {

            MissionDetail md = new MissionDetail();
            md.list_terms = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_09};

            md.list_opening = new List<GAMEINFO_MIS>()
                {GAMEINFO_MIS.GAMEINFO_MIS_10, GAMEINFO_MIS.GAMEINFO_MIS_21}; 
            _list.Add(md);
        }
    }

    /// <summary>
    /// 最初の実行.
    /// </summary>
    public void Start()
    {
        _gWork = GlobalWork.Instance;
        _input = InputController.Instance;
        _goToMoonAnimator.gameObject.SetActive(false);

        // The animator plays at 0.1 here; Update later switches between 0.1, 0.35 and 0.7
        // depending on input.
        if (_animator_ouji.gameObject.activeSelf)
        {
            _animator_ouji.Play("peter_pan");
            _animator_ouji.speed = 0.1f;
        }


        //非表示にするのみ
        foreach (GameObject go in _go_mission)
        {
            // Null slots are skipped here, but the unlock loop below indexes both arrays directly,
            // so each mission named in `_list` needs entries in both.
            if (!(go == null))
            {
                go.GetComponent<MeshRenderer>().enabled = false;
            }
        }

        //非表示にするのみ
        foreach (GameObject go in _go_missionClear)
        {
            if (!(go == null))
            {
                go.GetComponent<MeshRenderer>().enabled = false;
                go.GetComponent<Collider>().enabled = false;
            }
        }

        // 解放されているかチェックする
        foreach (MissionDetail md in _list)
        {
            // isClear becomes true if any one term mission has a clear count above zero, not only
            // when all of them do.
            bool isClear = false;
            foreach (GAMEINFO_MIS item in md.list_terms)
            {
                // Each term marker is shown either way: the uncleared model by default, swapped
                // for the cleared model when its count is above zero.
                int n = (int)item;

                //検証：解放条件に含まれるミッションをクリアしていなければ抜ける
                _go_missionClear[n].GetComponent<Collider>().enabled = true;
                _go_mission[n].GetComponent<MeshRenderer>().enabled = true;
                _go_missionClear[n].GetComponent<MeshRenderer>().enabled = false;

                if (_gWork.siMission[n].u16ClearCount > 0)
                {
                    _go_mission[n].GetComponent<MeshRenderer>().enabled = false;
                    _go_missionClear[n].GetComponent<MeshRenderer>().enabled = true;
                    isClear = true;
                }

            }

            // Later steps are never reached, so their opening missions keep the hidden state set
            // by the loops above.
            if (!isClear)
                break;


            //検証：解放条件に含まれるミッションをクリアしているのならミッション（ミッションクリア）を生成
            foreach (GAMEINFO_MIS item in md.list_opening)
            {
                int n = (int)item;


                _go_missionClear[n].GetComponent<Collider>().enabled = true;
                _go_mission[n].GetComponent<MeshRenderer>().enabled = true;
                _go_missionClear[n].GetComponent<MeshRenderer>().enabled = false;

                if (_gWork.siMission[n].u16ClearCount > 0)
                {
                    _go_mission[n].GetComponent<MeshRenderer>().enabled = false;
                    _go_missionClear[n].GetComponent<MeshRenderer>().enabled = true;
                }
            }
        }



        {
            //10話のクリア状態を見てムーンクリスタルのアニメーションを開始
            GameObject moon = _go_missionClear[10].transform.GetChild(0).gameObject;
            // The child of the index-10 clear marker and `_go_spriteMoon` appear only once
            // `siMission[10]` has been cleared at least once.
            moon.SetActive(false);
            if (_gWork.siMission[10].u16ClearCount > 0)
            {
                moon.SetActive(true);
                _go_spriteMoon.SetActive(true);
            }


            // The ending marker and its collision are shown only when GlobalManager.IsAllClear
            // returns true.
            _go_endingCollision.SetActive(false);
            _go_endingModel.SetActive(false);

            if (GlobalManager.IsAllClear(_gWork))
            {
                _go_endingCollision.SetActive(true);
                _go_endingModel.SetActive(true);
            }

            // Each eternal sprite follows IsEternal for missions 03, 08 and 10;
            // TriggerEnter/TriggerExit call EternalBillboarder on these same sprites.
            _spriteRenderer_eternal4.gameObject.SetActive(false);
            if (GlobalManager.IsEternal(_gWork,GAMEINFO_MIS.GAMEINFO_MIS_03))
            {
                _spriteRenderer_eternal4.gameObject.SetActive(true);
            }

            _spriteRenderer_eternal8.gameObject.SetActive(false);
            if (GlobalManager.IsEternal(_gWork, GAMEINFO_MIS.GAMEINFO_MIS_08))
            {
                _spriteRenderer_eternal8.gameObject.SetActive(true);
            }

            _spriteRenderer_eternalMoon.gameObject.SetActive(false);
            if (GlobalManager.IsEternal(_gWork, GAMEINFO_MIS.GAMEINFO_MIS_10))
            {
                _spriteRenderer_eternalMoon.gameObject.SetActive(true);
            }
        }

      
    }


    private void OnEnable()
    {
        // Runs on every enable, so the UI mode, animation and moon sprite are set again each time.
        _uiCommon.EarchMode();
        _animator_ouji.Play("peter_pan");

        _go_spriteMoon.SetActive(false);
        if (_gWork.siMission[10].u16ClearCount > 0)
        {
            _go_spriteMoon.SetActive(true);
        }

        _noInput = true;
        // _noInput is set true first, so this fresh coroutine starts its 15-second idle count from
        // zero.
        _corNoInputRotation = StartCoroutine(NoInputRotation());
        _goToMoonAnimator.gameObject.SetActive(false);

        // The flag from SetRotaion is one-shot: it keeps the direction SetRotaion set for this
        // enable and is cleared so later enables fall back to (0, 1).
        if (_setedOujiRotaion)
        {
            _setedOujiRotaion = false;
        }
        else
        {
            _beforeInput.x = 0;
            _beforeInput.y = 1;
        }
    }

    private void OnDisable()
    {
        // TriggerExit ignores its argument and clears whatever is highlighted, so passing null is
        // enough.
        TriggerExit(null);

        if (_go_spriteMoon != null)
        {
            _go_spriteMoon.SetActive(false);
            if (_gWork.siMission[10].u16ClearCount > 0)
            {
                _go_spriteMoon.SetActive(true);
            }
        }
    }


    private void Update()
    {
        // The X shortcut needs mission 10 cleared, the moon animator not already active, and no
        // selection in progress.
        if (_input.Pad(0).IsDown(InputStatus.KeyMap.X)
                && _gWork.siMission[(int)GAMEINFO_MIS.GAMEINFO_MIS_10].u16ClearCount >= 1
                && !_goToMoonAnimator.gameObject.activeSelf &&  _canSelectMission )
        {
            // The highlight is dropped before handing the character's yaw to GoToMoonAnimator;
            // `_go_moon` then freezes input, sphere rotation and the idle coroutine.
            TriggerExit(null);
            _uiCommon.Clear();
            _goToMoonAnimator.SetRot(_tran_character.rotation.eulerAngles.y);
            _goToMoonAnimator.gameObject.SetActive(true);
            _animator_ouji.gameObject.SetActive(false);
            _go_moon = true;
        }


        // While the eternal dialog is up, after the moon move, or while time scale is 0, input is
        // not read at all.
        if (_uiCommon.DisplaingEternalDialog()
            || _go_moon
            || Time.timeScale == 0
            )
        {
            return;
        }


        // Axes reset every frame so rotation lasts only while held; the replay coroutine writes
        // them again after Update, because Unity resumes `yield return null` coroutines after
        // Update.
        _leftRight = _upDown = 0f;


        if (_canSelectMission && !_go_moon)
        {
            Vector2 sticLeft = _input.Pad(0).GetAxis(InputStatus.StickMap.StickLeft);

            //左右
            if (_input.Pad(0).IsPush(InputStatus.KeyMap.StickLeftRight) ||
                _input.Pad(0).IsPush(InputStatus.KeyMap.Right))
            {
                // A digital press gives full 1; the analog value wins when the stick leans the
                // same way, e.g. stick x 0.4 to the right gives 0.4. Checks made later override
                // earlier ones: left after right, up after down.
                _leftRight = 1f;
                if (sticLeft.x > 0)
                {
                    _leftRight = sticLeft.x;
                }
            }
            if (_input.Pad(0).IsPush(InputStatus.KeyMap.StickLeftLeft) ||
                _input.Pad(0).IsPush(InputStatus.KeyMap.Left))
            {
                _leftRight = -1f;
                if (sticLeft.x < 0)
                {
                    _leftRight = sticLeft.x;
                }
            }

            //上下
            if (_input.Pad(0).IsPush(InputStatus.KeyMap.StickLeftDown) ||
                _input.Pad(0).IsPush(InputStatus.KeyMap.Down))
            {
                _upDown = -1f;
                if (sticLeft.y < 0)
                {
                    _upDown = sticLeft.y;
                }
            }

            if (_input.Pad(0).IsPush(InputStatus.KeyMap.StickLeftUp) ||
                _input.Pad(0).IsPush(InputStatus.KeyMap.Up))
            {
                _upDown = 1f;
                if (sticLeft.y > 0)
                {
                    _upDown = sticLeft.y;
                }
            }

            if (_leftRight != 0 || _upDown != 0)
            {
                // The character faces the input in local space; e.g. up plus right (1, 1) yields a
                // 45-degree yaw between forward and right.
                _tran_character.localRotation = Quaternion.LookRotation(Vector3.forward * _upDown + Vector3.right * _leftRight);
                _beforeInput.x = _leftRight;
                _beforeInput.y = _upDown;
                _noInput = false;
                _animator_ouji.speed = 0.7f;
            }
            else
            {
                // 0.1 lasts only for the single frame input stops; from the next idle frame on the
                // speed is 0.35.
                _animator_ouji.speed = 0.1f;
                if (_noInput)
                {
                    _animator_ouji.speed = 0.35f;
                }
                // A new idle coroutine is started only on the frame input goes from active to
                // idle, and it replaces the one before, so one runs per idle stretch.
                if (!_noInput)
                {
                    if (_corNoInputRotation != null) StopCoroutine(_corNoInputRotation);
                    _corNoInputRotation = StartCoroutine(NoInputRotation());
                }
                _noInput = true;
            }



            //選択されていれば遷移.
            if (_input.IsSelectDown(0) && _selectEarchObject != null && _canSelectMission)
            {
                // Clearing this blocks further input, the X shortcut and TriggerEnter/TriggerExit;
                // StartSelectScene sets it back only when the eternal dialog is cancelled.
                _canSelectMission = false;

                StartCoroutine(StartSelectScene());
            }
        }
    }



    /// <summary>
    /// なにもしなければ自動でお嬢が移動
    /// </summary>
    /// <returns></returns>
    IEnumerator NoInputRotation()
    {
        // Phase one checks once a second for up to 15 seconds; any input in that time ends the
        // coroutine with no replay.
        for (int i = 0; i < 15; i++)
        {
            yield return new WaitForSeconds(1);//1秒ごとに判定
            if (!_noInput)
            {
                _autoMove = false;
                // On each exit the object recorded during auto-move is entered again; TriggerEnter
                // returns at once when nothing was recorded.
                TriggerEnter(_autoMoveSelectEarchObject);
                yield break;
            }
        }

        // Phase two: from here on, every frame copies `_beforeInput` into the axes until input, a
        // dialog, the message or the moon move ends it.
        _autoMove = true;

        while (_noInput)
        {
            yield return null;

            if (_go_moon)
            {
                _autoMove = false;
                TriggerEnter(_autoMoveSelectEarchObject);
                yield break;
            }

            if (_uiCommon.DisplaingEternalDialog() || _processMessage)
            {
                _autoMove = false;
                TriggerEnter(_autoMoveSelectEarchObject);
                yield break;
            }

            if (!_noInput)
            {
                _autoMove = false;
                TriggerEnter(_autoMoveSelectEarchObject);
                yield break;
            }

            _leftRight = _beforeInput.x;
            _upDown = _beforeInput.y;
        }

        _autoMove = false;
        TriggerEnter(_autoMoveSelectEarchObject);
    }


    /// <summary>選択 move</summary>
    IEnumerator StartSelectScene()
    {
        // The mission is read before any yield, because TriggerExit may clear `_selectEarchObject`
        // later.
        GAMEINFO_MIS num = _selectEarchObject.missionNo;

        _leftRight = 0;
        _upDown = 0;

        // Eternal missions go through a dialog first; the explanatory message plays only while
        // `explainedEternal` is 0, then it is set to 1.
        if (GlobalManager.IsEternal(_gWork, num))
        {
            if (_gWork.siGame.explainedEternal == 0)
            {
                _processMessage = true;

                GlobalManager gm = GlobalManager.Instance;
                _gWork.InitObjMessage();
                MsgSys ms = _gWork.objMessage.GetComponent<MsgSys>();
                King king = _gWork.objMessage.GetComponent<King>();
                gm.gYm_FadeSetColor(0, 0, 0);
                king.gYm_KingBackSetScale(1.0f);
                king.gYm_KingBackSetIntensity(1.0f);
                ms.objFade.GetComponent<Image>().color = new Color(0, 0, 0, 0f);
                ms.gYm_MessageForceEnd();
                ms.gYm_MessageRequest("@SEL_MUSEIGEN");
                ms.u8DelMsg = Define.ON;
                king.gYm_KingSetPosiMouth(1);
                king.gYm_KingBackSetPosiMouth(1);
                ms.sSetWndPosi(ms._BASE_X, ms._BASE_Y);
                // Waits frame by frame until `gYm_MessageCheckJob` no longer returns Define.ON.
                while (true)
                {
                    if (ms.gYm_MessageCheckJob() != Define.ON)
                    {
                        break;
                    }
                    yield return null;
                }
                _gWork.siGame.explainedEternal = 1;

                gm = null;
                ms = null;
                king = null;
            }
            _processMessage = false;

            _uiCommon.DisplayEternalDialog();

            // The dialog is polled each frame while it returns WAIT; the last result decides the
            // branch below.
            UICommon.Type update;
            do
            {
                yield return null;

                update = _uiCommon.UpdateEternalDialog();

            } while (update == UICommon.Type.WAIT);

            _uiCommon.HideEternalDialog(); 

            // ETERNAL swaps in a separate mission number: 03 becomes 22, 08 becomes 23, 10 becomes
            // 24; any other number stays as it is.
            if (update == UICommon.Type.ETERNAL)
            {
                switch (num)
                {
                    case GAMEINFO_MIS.GAMEINFO_MIS_03:
                        num = GAMEINFO_MIS.GAMEINFO_MIS_22;
                        break;
                    case GAMEINFO_MIS.GAMEINFO_MIS_08:
                        num = GAMEINFO_MIS.GAMEINFO_MIS_23;
                        break;
                    case GAMEINFO_MIS.GAMEINFO_MIS_10:
                        num = GAMEINFO_MIS.GAMEINFO_MIS_24;
                        break;
                }
            }

            // NON cancels: the idle coroutine restarts and selection is allowed again, with no
            // scene change.
            if (update == UICommon.Type.NON)
            {
                _noInput = true;
                if (_corNoInputRotation != null) StopCoroutine(_corNoInputRotation);
                _corNoInputRotation = StartCoroutine(NoInputRotation());
                _canSelectMission = true;

                yield break;
            }
        }

        SoundController.Instance.Play(
            SoundController.eChannel.SE,
            SoundData.eClipGroup.SELECT,
            10,
            false
        );

        // The fade runs from transparent to opaque black at speed 1.5 while RotarionOuji spins the
        // character; the 1.2-second wait covers both.
        _fade2D.startColor = new Color(Color.black.r, Color.black.g, Color.black.b, 0);
        _fade2D.endColor = new Color(Color.black.r, Color.black.g, Color.black.b, 1);
        _fade2D.speed = 1.5f;
        _fade2D.Reset();
        _fade2D.gameObject.SetActive(true);

        StartCoroutine(RotarionOuji());
        yield return new WaitForSeconds(1.2f);

        // The ending mission skips the additive load and replaces the scene with "Ending" in
        // skip-movie mode.
        if (num == GAMEINFO_MIS.GAMEINFO_MIS_ENDING)
        {
            EndingController.skipMovieMode = true;
            SceneManager.LoadScene("Ending");

            yield break;
        }

        //ロード
        AsyncOperation async = SceneManager.LoadSceneAsync("Select",LoadSceneMode.Additive);
        // "Select" is loaded on top of the current scene; one more frame passes before its objects
        // are looked up by name.
        yield return async;

        Scene scene = SceneManager.GetSceneByName("Select");
        yield return null;

        // playMission is assigned before LoadMissionData and before SelectManager's lecture setup
        // run.
        _gWork.playMission = num;
        _gWork.LoadMissionData();

        SelectManager sm = GameObject.Find("Select").GetComponent<SelectManager>();
        sm.gTj_InitLecture();

        SceneManager.SetActiveScene(scene);

        //デバックカメラを解除
        GameObject camera = GameObject.Find("DebugMenuCamera");
        if (camera != null)
        {
            camera.SetActive(false);
        }

        // Unloading "UI_MainMenu" is the last step, after "Select" has been made the active scene.
        SceneManager.UnloadSceneAsync("UI_MainMenu");

    }

    /// <summary>お嬢回転</summary>
    IEnumerator RotarionOuji()
    {
        _particleSystem.gameObject.SetActive(true);
        // Runs a fixed 100 frames at 200 degrees per second around the sphere centre; at 60 fps
        // that is about 1.67 s and about 333 degrees, so it can outlast the 1.2 s wait.
        for (int i = 0; i < 100; i++)
        {
            Vector3 v = _tran_character.transform.TransformDirection(Vector3.left);

            //自立回転
            _tran_character.transform.RotateAround(_tranSphere.position, v, 200f * Time.deltaTime);

            yield return null;
        }

    }


    /// <summary>
    /// メインループ.
    /// </summary>
    private void FixedUpdate()
    {
        //回転させる.
        float speed = _speed;
        if (_noInput)
        {
            // Example: 70 * 0.2 = 14 degrees per second while idle or auto-moving, against 70
            // while input is held.
            speed = speed * 0.2f;
        }
        if (! _go_moon)
        {
            if (_upDown != 0)
            {
                // Left-multiplying applies the turn about world X (and world Y below), not the
                // sphere's own axes; at a 0.02 s step with _upDown 1 that is 1.4 degrees per step.
                Quaternion q = Quaternion.AngleAxis(_upDown * speed * Time.deltaTime, new Vector3(1, 0, 0));
                var qua = q * _tranSphere.rotation;
                _tranSphere.rotation = qua;
            }
            if (_leftRight != 0)
            {
                Quaternion q = Quaternion.AngleAxis(_leftRight * speed * Time.deltaTime, new Vector3(0, 1, 0));
                var qua = q * _tranSphere.rotation;
                _tranSphere.rotation = qua;
            }
        }
    }

    /// <summary>
    /// お嬢 from  EarchObject 
    /// </summary>
    /// <param name="eObject"></param>
    public void TriggerEnter(EarchObject eObject)
    {
        // Null is ignored, so NoInputRotation can pass an empty recorded object safely.
        if (eObject == null)
        {
            return;
        }

        // Base scale by mission number: 1 to 9, 10, and 11 to 21 each get their own value; any
        // other number gives Vector3.zero.
        System.Func<Vector3> funcGet = () =>
        {
            Vector3 v = Vector3.zero;
            if (1 <= (int)eObject.missionNo && (int)eObject.missionNo <= 9)
            {
                v = new Vector3(0.333141f, 0.333141f, 0.333141f);
            }
            if (eObject.missionNo == GAMEINFO_MIS.GAMEINFO_MIS_10)
            {
                v = Vector3.one;
            }
            if (11 <= (int)eObject.missionNo && (int)eObject.missionNo <= 21)
            {
                v = new Vector3(0.2844343f, 0.2844343f, 0.2844343f);
            }

            return v;
        };
        Vector3 addScale = new Vector3(0.2f, 0.2f, 0.2f);

        // Picks the icon object and its base scale; mission 10 uses its first child and a larger
        // 0.4 step, and a visible go_notClear takes priority over both.
        System.Action funcAction = () => 
        {
            _go_missionIcon = eObject.gameObject;
            if (eObject.missionNo == GAMEINFO_MIS.GAMEINFO_MIS_10)
            {
                _go_missionIcon = _go_missionIcon.transform.GetChild(0).gameObject;
                addScale = new Vector3(0.4f, 0.4f, 0.4f);
            }
            if (eObject.go_notClear != null && eObject.go_notClear.GetComponent<MeshRenderer>().enabled)
            {
                _go_missionIcon = eObject.go_notClear;
            }
            _origineScale = funcGet();

        };

        // During auto-move only the object and its icon are recorded: no sound, UI or scaling
        // until TriggerEnter is called again.
        if (_autoMove)
        {
            _autoMoveSelectEarchObject = eObject;

            funcAction();
            return;
        }

        //名前を画面に表示させるとか
        if (!_canSelectMission)
        {
            return;
        }


        SoundController.Instance.Play(
            SoundController.eChannel.SE,
            SoundData.eClipGroup.SELECT,
            11,
            false
        );

        // The old icon is restored with `_origineScale` before funcAction overwrites it, so this
        // order must not change.
        if (_selectEarchObject != null
            && !_selectEarchObject.Equals(eObject)
            && _go_missionIcon != null
            )
        {
            _go_missionIcon.transform.localScale = _origineScale;
        }
        _selectEarchObject = eObject;



        funcAction();


        _uiCommon.EnableContent(eObject);

        // Eternal missions show the selection on the matching eternal sprite's billboarder instead
        // of scaling the icon.
        if (GlobalManager.IsEternal(_gWork, eObject.missionNo))
        {
            EternalBillboarder eb = null;
            if (eObject.missionNo == GAMEINFO_MIS.GAMEINFO_MIS_03)
            {
                eb = _spriteRenderer_eternal4.GetComponent<EternalBillboarder>();
            }
            if (eObject.missionNo == GAMEINFO_MIS.GAMEINFO_MIS_08)
            {
                eb = _spriteRenderer_eternal8.GetComponent<EternalBillboarder>(); 
            }
            if (eObject.missionNo == GAMEINFO_MIS.GAMEINFO_MIS_10)
            {
                eb = _spriteRenderer_eternalMoon.GetComponent<EternalBillboarder>();

            }
            eb.Selecting();
        }
        else
        {
            Vector3 v = _origineScale;
            if (eObject.missionNo == GAMEINFO_MIS.GAMEINFO_MIS_ENDING)
            {
                Animator ani = _selectEarchObject.go_notClear.GetComponent<Animator>();
                // The ending icon animator is frozen at normalized time 0.5; TriggerExit sets
                // speed back to 1.
                ani.Play("earth_icon_ed", 0, 0.5f);
                ani.speed = 0;
            }
            else
            {
                Animator ani = _go_missionIcon.GetComponent<Animator>();
                if (ani != null)
                {
                    ani.Play("clip_earth_icon",0,0);
                    ani.speed = 0;
                }
                else
                {
                    // Icons without an animator grow by addScale, e.g. a mission between 1 and 9
                    // gets 0.333141 + 0.2 = 0.533141 on each axis.
                    _go_missionIcon.transform.localScale = v + addScale;
                }
            }
        }



    }

    /// <summary>
    /// お嬢 from  EarchObject 
    /// </summary>
    /// <param name="eObject"></param>
    public void TriggerExit(EarchObject eObject)
    {
        // Ignored once a selection has begun, so the chosen highlight stays during the scene
        // change.
        if (!_canSelectMission)
        {
            return;
        }

        // If only an auto-move object was recorded, it is treated as the current selection so its
        // icon gets reset too.
        if (_selectEarchObject == null && _autoMoveSelectEarchObject != null)
        {
            _selectEarchObject = _autoMoveSelectEarchObject;
        }
        _autoMoveSelectEarchObject = null;



        if (_selectEarchObject == null)
        {
            return;
        }

        _uiCommon.DisableContent();

        if (GlobalManager.IsEternal(_gWork, _selectEarchObject.missionNo))
        {
            EternalBillboarder eb = null;
            if (_selectEarchObject.missionNo == GAMEINFO_MIS.GAMEINFO_MIS_03)
            {
                eb = _spriteRenderer_eternal4.GetComponent<EternalBillboarder>();
            }
            if (_selectEarchObject.missionNo == GAMEINFO_MIS.GAMEINFO_MIS_08)
            {
                eb = _spriteRenderer_eternal8.GetComponent<EternalBillboarder>();
            }
            if (_selectEarchObject.missionNo == GAMEINFO_MIS.GAMEINFO_MIS_10)
            {
                eb = _spriteRenderer_eternalMoon.GetComponent<EternalBillboarder>();
            }
            eb.Unselected();
            _selectEarchObject = null;
        }
        else
        {
            if (_selectEarchObject.missionNo == GAMEINFO_MIS.GAMEINFO_MIS_ENDING)
            {
                Animator ani = _selectEarchObject.go_notClear.GetComponent<Animator>();
                ani.speed = 1;
                _selectEarchObject = null;
            }
            else
            {

                //星を戻す.
                var go_ex = _selectEarchObject.gameObject;
                // The same icon is chosen here as in TriggerEnter's funcAction, so the scale saved
                // there goes back to the right object.
                if (_selectEarchObject.missionNo == GAMEINFO_MIS.GAMEINFO_MIS_10)
                {
                    go_ex = go_ex.transform.GetChild(0).gameObject;
                }
                if (_selectEarchObject.go_notClear != null && _selectEarchObject.go_notClear.GetComponent<MeshRenderer>().enabled)
                {
                    go_ex = _selectEarchObject.go_notClear;
                    Animator ani = go_ex.GetComponent<Animator>();
                    if (ani != null)
                    {
                        ani.speed = 1;
                    }

                }

                go_ex.transform.localScale = _origineScale;

                _selectEarchObject = null;

            }

        }

    }

    /// <summary>
    /// Returns true once a selection has begun, i.e. while `_canSelectMission` is false.
    /// </summary>
    public bool SelectedMission()
    {
        return _canSelectMission ? false : true;
    }
    /// <summary>
    /// right = true gives n = 1: the character faces Vector3.left and `_beforeInput` becomes (-1,
    /// 0); the flag makes the next OnEnable keep this direction.
    /// </summary>
    public void SetRotaion(bool right)
    {
        _setedOujiRotaion = true;

        float n = -1;
        if (right)
        {
            n = 1;
        }

        _beforeInput.x = -1 * n;
        _beforeInput.y = 0;
        _tran_character.localRotation = Quaternion.LookRotation(Vector3.left * n);
    }
}
