/*
 * Runs the ending sequence as one Start coroutine: it prepares jungle meshes and billboards, hides
 * prince-star children whose oujiArray entry is not 1, points the ending cameras at the game
 * camera's render texture, and may play a full-screen movie. It then fades in and drives two
 * Animator timelines that fade result texts in and out. Static skipMovieMode decides whether the
 * movie plays and is cleared afterwards; static _endingType, read through GetEndingType, is set
 * before the movie. After the kinoko timeline, ending2 restarts the game, and delayed Invoke calls
 * show the distant objects, after which Update pulls _cameraKinoko backwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DefineType;
using UnityEngine.Rendering;

public class EndingController : MonoBehaviour
{
    [Header("エンディングゲームシーンが開始するまでのウェイト")]
    [SerializeField] private float _endingGameStartTime = 5f;

    [Header("「全巻き込みモノ」が表示されるタイミング　王子星アニメーションに影響します")]
    [SerializeField] private float _monoCountAppearTime;

    [Header("「全巻き込みモノ」が消えるタイミング　王子星アニメーションに影響します")]
    [SerializeField] private float _monoCountDisappearTime = 0.8f;       // 「全巻き込みモノ」が消えるタイミング　王子星アニメーションに影響を与えます

    [Header("「最大塊」が表示されるタイミング　王子星アニメーションに影響します")]
    [SerializeField] private float _katamariAppearTime;

    [Header("「最大塊」が消えるタイミング　キノコアニメーションに影響します")]
    [SerializeField] private float _katamariDisappearTime = 0.5f;        // 「最大塊」が消えるタイミング　キノコアニメーションに影響を与えます

    [Header("「塊魂」の文字が現れるタイミング")]
    [SerializeField] private float _mojiAppearTime = 0.6f;

    [Header("「塊魂」の文字が消えるタイミング")]
    [SerializeField] private float _mojiDisapperTime = 0.5f;

    /// <summary>
    /// Initialised and played only when skipMovieMode is false.
    /// </summary>
    [SerializeField] private UIMoviePlayer _uiMoviePlayer = default;

    [SerializeField] private Image _image_katamari = default;

    [SerializeField] private Text _text_content = default;

    [SerializeField] private Animator _animator_oujiStar = default;

    [SerializeField] private Animator _animator_kinoko = default;

    /// <summary>
    /// _camera, _cameraBack and _cameraKinoko are pointed at the game camera's targetTexture in
    /// Start when that camera renders to a texture.
    /// </summary>
    [SerializeField] private Camera _camera = default;

    [SerializeField] private Camera _cameraBack = default;

    [SerializeField] private Camera _cameraKinoko = default;

    [Header("遠景の王子星が出る前のウェイト秒数")]
    [SerializeField] private float _farOujiStarWait = 1f;

    [Header("遠景のキノコが出る前のウェイト秒数")]
    [SerializeField] private float _farKinokoWait = 1f;

    [Header("遠景のキノコが遠ざかる速度")]
    [SerializeField] private float speedKinokoCamera = 0.1f;

    [Header("遠景のキノコが遠ざかりだすウェイト秒数")]
    [SerializeField] private float waitSymcGameCamera;

    /// <summary>
    /// Each entry gets a billboard instance stored at the same index of objBillboard.
    /// </summary>
    [SerializeField] private GameObject[] objJungle;

    [SerializeField] private GameObject[] objBillboard;

    [SerializeField] private Camera cameraEnding;

    [SerializeField] private GameObject jungleBoard;

    /// <summary>
    /// Template copied into a new Material for each matching head, body or hand renderer, so those
    /// meshes each get their own instance.
    /// </summary>
    [SerializeField] public Material matJungle;

    [SerializeField] private GameObject[] objEnding;

    /// <summary>
    /// Searched, like _tran_itokoParent2, for direct children named OUJI02, OUJI03 and so on.
    /// </summary>
    [SerializeField] private Transform _tran_itokoParent;

    [SerializeField] private Transform _tran_itokoParent2;

    public GameObject go_oujiStar;

    public GameObject go_kinoko;

    public StarBillBoard starBillBoard;

    public Ending2 ending2;

    private GlobalWork _gWork = default;
    /// <summary>
    /// Static, so it outlives this instance; when true the movie is skipped and the ending type
    /// stays FOR_EARCH, and Start clears it after the movie section.
    /// </summary>
    public static bool skipMovieMode = false;
    /// <summary>
    /// Set true by Start once the movie has finished or been skipped; read through IsEndMovie.
    /// </summary>
    private bool _isEndMovie = default;

    /// <summary>
    /// Turned on by ActiveOujiStar and never cleared here; gates the camera pull-back in Update.
    /// </summary>
    private bool isSyncGameCamera = false;

    public enum ENDING_TYPE
    {
        UNFINISHED_CONSTELLATION = 0,   // 全巻き込みモノをしていないとき
        FINISHED_CONSTELLATION   = 1,   // 全巻き込みモノがあるとき
        FOR_EARCH                = 2,   // キノコが王子星に近づくまでのムービー(はるか彼方へ...)
    };

    /// <summary>
    /// Static and kept across instances; Start overwrites it before any movie plays.
    /// </summary>
    static ENDING_TYPE _endingType = ENDING_TYPE.FOR_EARCH;


    public static ENDING_TYPE GetEndingType() {
        return _endingType;
    }

    private System.Collections.IEnumerator Start()
    {
        // GlobalWork is fetched first because every later step reads its game and save state.
        _gWork = SingletonMonoBehaviour<GlobalWork>.Instance;

        _isEndMovie = false;
        isSyncGameCamera = false;

        // The null check covers objJungle only; objBillboard must have at least as many slots as
        // objJungle has entries.
        if (this.objJungle != null)
        {
            for (int i = 0; i < objJungle.Length; i++)
            {
                this.objBillboard[i] = Instantiate(this.jungleBoard);
                // Only the billboard's first child is moved to the Default layer.
                this.objBillboard[i].transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("Default");

                // The true argument includes renderers on inactive children.
                var renderers = objJungle[i].GetComponentsInChildren<MeshRenderer>(true);
                foreach (MeshRenderer mr in renderers)
                {
                    // 特定のMeshに対して、設定を変更する
                    if (mr != null)
                    {
                        // 頭と体と手のみ、マテリアルを変更する
                        if (mr.gameObject.name.IndexOf("head_tawara_m") != -1 || mr.gameObject.name.IndexOf("body01_m") != -1 || mr.gameObject.name.IndexOf("hand_m") != -1)
                        {
                            // マテリアル変更
                            mr.material = new Material(this.matJungle);
                        }

                        // 王子星だけビルボードの子オブジェクトにする
                        if (mr.gameObject.name.Equals("OUJI23_m"))
                        {
                            // With worldPositionStays false the billboard keeps its local
                            // position, rotation and scale, now measured from the OUJI23_m object.
                            this.objBillboard[i].transform.SetParent(mr.gameObject.transform, false);
                        }
                    }
                }
            }
        }

        // エンディング
        this.go_oujiStar.SetActive(false);
        this.go_kinoko.SetActive(false);

        // テキスト不透明度を0にしておく
        _image_katamari.canvasRenderer.SetAlpha(0);
        // Both texts start invisible; PlusAlpha later raises them.
        _text_content.canvasRenderer.SetAlpha(0);

        // シームレスエンディングのインスタンスを非アクティブ
        _animator_oujiStar.gameObject.SetActive(false);
        _animator_kinoko.gameObject.SetActive(false);

        // エンディングカメラの設定
        if (this._cameraBack != null)
        {
            // カメラがコンフリクトしない様にするための処置
            this._cameraBack.enabled = false;
        }
        // manGame may not exist yet when Start runs, so the coroutine polls once per frame until
        // it does.
        while (this._gWork.manGame == null)
        {
            yield return null;
        }

        // The game camera must sit on the same object as manGame; if that object has no Camera,
        // the texture routing and disabling are skipped.
        var cam = this._gWork.manGame.gameObject.GetComponent<Camera>();
        if (cam != null)
        {
            // Routing happens only when the game camera draws into a texture; otherwise the ending
            // cameras keep their own targets.
            if (cam.targetTexture != null)
            {
                if (this._cameraBack != null)
                    this._cameraBack.targetTexture = cam.targetTexture;
                this._cameraKinoko.targetTexture = cam.targetTexture;
                this._camera.targetTexture = cam.targetTexture;
            }
            // The game camera stays off through both animations and is re-enabled only after the
            // kinoko timeline, and only when ending2 is set.
            cam.enabled = false;
        }

        // 王子星の表示
        for (int i = 1; i < _gWork.siGame.oujiArray.Length; i++)
        {
            // Index i maps to the name OUJI(i+1) padded to two digits: i = 1 gives OUJI02 and i =
            // 9 gives OUJI10; index 0 is never checked.
            Transform ouji = _tran_itokoParent.Find("OUJI" + (i + 1).ToString("00"));

            if (ouji != null && _gWork.siGame.oujiArray[i] != 1)
            {
                ouji.gameObject.SetActive(false);
            }
        }

        for (int i = 1; i < _gWork.siGame.oujiArray.Length; i++)
        {
            Transform ouji = _tran_itokoParent2.Find("OUJI" + (i + 1).ToString("00"));

            if (ouji != null && _gWork.siGame.oujiArray[i] != 1)
            {
                ouji.gameObject.SetActive(false);
            }
        }

        // FOR_EARCH is the skip-mode result; when the movie plays the type becomes one of the two
        // constellation values, FINISHED when GlobalManager.IsAllClear reports all clear.
        EndingController._endingType = ENDING_TYPE.FOR_EARCH;
        if (EndingController.skipMovieMode == false)
        {
            EndingController._endingType = ENDING_TYPE.UNFINISHED_CONSTELLATION;
            if (GlobalManager.IsAllClear(this._gWork))
            {
                EndingController._endingType = ENDING_TYPE.FINISHED_CONSTELLATION;
            }
        }

        if (EndingController.skipMovieMode == false)
        {
            // The player's Init coroutine is awaited before any movie is requested.
            yield return _uiMoviePlayer.Init();

            string movieName = "20";

            if (GlobalManager.IsAllClear(this._gWork))
            {
                movieName = "21";
            }

            GlobalManager man = GlobalManager.Instance;

            yield return null;

            Image image = man.sMsgSys.objFade.GetComponent<Image>();

            yield return null;

            _uiMoviePlayer.PlayMove(movieName, GlobalWork.Instance.bgmVolume);

            yield return null;

            // The fade image is made fully transparent only after PlayMove has been called and a
            // frame has passed.
            image.color = new Color(0, 0, 0, 0);

            // The do-while waits at least one frame and continues while the player reports playing
            // or not yet ended.
            do { yield return null; } while (_uiMoviePlayer.PlayingMovie() || !_uiMoviePlayer.IsEnd());

            movieName = null;

            man = null;

            image = null;
        }

        // エンディングカメラの設定
        if (this._cameraBack != null)
        {
            // カメラがコンフリクトしない様にするための処置
            this._cameraBack.enabled = true;
        }

        // Cleared here so the next Start plays the movie unless skipMovieMode is set again.
        EndingController.skipMovieMode = false;

        _isEndMovie = true;

        // ムービー再生終了

        Image fade = SingletonMonoBehaviour<GlobalManager>.Instance.objFade.GetComponent<Image>();
        // The overlay is made opaque black and shown before the ending objects are activated, so
        // they switch on behind it.
        fade.color = Color.black;

        // 不透明にする
        fade.canvasRenderer.SetAlpha(1f);

        SingletonMonoBehaviour<GlobalManager>.Instance.objFade.SetActive(true);

        for (int i = 0; i < objEnding.Length; i++)
            objEnding[i].SetActive(true);

        // After a half-second hold, alpha drops by 1 per second, so from 1 it reaches 0 in about
        // one second.
        yield return new WaitForSeconds(0.5f);

        var currentAlpha = fade.canvasRenderer.GetAlpha();

        while (currentAlpha > 0)
        {
            currentAlpha -= 1f * Time.deltaTime;
            if (currentAlpha > 1f)
                currentAlpha = 1f;
            fade.canvasRenderer.SetAlpha(currentAlpha);
            yield return null;
        }

        // BGM再生 エンディング曲
        SoundController.Instance.Play(SoundController.eChannel.BGM, SoundData.eClipGroup.BGM, 7);

        // The count line is built as localized prefix, a space, the count, a space, then the
        // localized suffix.
        _text_content.text =
            (string)_gWork.localKingText.GetLocaliseText("UI_END_005", (int)(_gWork.language));

        // あつめたものの数を数える
        int orgobjCount = 0;



        for (int no = 0; no < _gWork.monoName.list.Count; no++)
        {
            // Rows with an empty CATEGORY_ID are skipped; u8SwMonoCatch is read with the same
            // index as monoName.list, so it needs at least as many entries.
            if (_gWork.monoName.list[no].CATEGORY_ID.Equals(string.Empty) == true)
            {
                continue;
            }

            if (_gWork.siGame.u8SwMonoCatch[no] == 1)
            {
                orgobjCount++;
            }
        }

        _text_content.text = _text_content.text + " " + orgobjCount + " ";

        // おおきさを２倍にする
        Vector2 sizeDelta = _text_content.rectTransform.sizeDelta;
        // Widening applies to the current sizeDelta, so each run of Start doubles the width again.
        sizeDelta.x *= 2;
        _text_content.rectTransform.sizeDelta = sizeDelta;

        _text_content.text += (string)_gWork.localKingText.GetLocaliseText("UI_END_006", (int)(_gWork.language));
        Coroutine corMonoCount = default;

        Coroutine corTextKatari = default;
        Coroutine corTextDis = default;

        // The ending's game runs in the ending mode from its first tick.
        _gWork.u8GameMode = DefineEnum.GI_GMODE.GI_GMODE_ENDING;
        // Game mode is switched to ending and manGame enabled before the prince-star animator is
        // activated.
        _gWork.manGame.enabled = true;

        _animator_oujiStar.gameObject.SetActive(true);

        AnimatorStateInfo animInfo = _animator_oujiStar.GetCurrentAnimatorStateInfo(0);
        // Polled once per frame; each check below tests its own Coroutine handle, so its effect
        // starts only once during this timeline.
        while (animInfo.normalizedTime < 1f)
        {
            // 全巻き込みモノが出るタイミング
            if (animInfo.normalizedTime >= _monoCountAppearTime && corMonoCount == null)
            {
                corMonoCount = StartCoroutine(PlusAlpha(_text_content.canvasRenderer));
                _gWork.manGame.isEndingKinoko = true;
            }

            // ゲームが始まました。
            if (animInfo.normalizedTime >= _endingGameStartTime && _gWork.manGame.isEndingKinoko == false)
            {
                _gWork.manGame.isEndingKinoko = true;
            }

            // 全巻き込みモノが消えるタイミング
            if (animInfo.normalizedTime >= _monoCountDisappearTime && corTextDis == null)
            {
                corTextDis = StartCoroutine(MinusAlpha(_text_content.canvasRenderer));
            }

            // 最大塊が出るタイミング
            if (animInfo.normalizedTime >= _katamariAppearTime && corTextKatari == null)
            {
                // The same Text and CanvasRenderer are reused, so the count line is overwritten by
                // the size line.
                _text_content.text = (string)_gWork.localKingText.GetLocaliseText("UI_END_007", (int)(_gWork.language));

                int targetKatariSize = 0;

                // 塊の量を取得する　各値で一番大きいものを対象とする
                targetKatariSize = _gWork.siMission[0].u32ClearSize;
                // The largest u32ClearSize across all missions is taken, seeded with mission 0,
                // which must exist: sizes 1200, 5300 and 800 give 5300.
                SI_MISSION[] missions = _gWork.siMission;
                foreach (SI_MISSION mission in missions)
                {
                    if (targetKatariSize < mission.u32ClearSize)
                    {
                        targetKatariSize = mission.u32ClearSize;
                    }
                }

                // 塊に単位をつける m cm mmごと
                // 650000mmの場合
                //m  65
                //cm 00
                //mm 0

                Dictionary<string, int> kuragariUnitList = StringHelper.GetDiplayKatariSizeUnit(targetKatariSize);
                // StringHelper splits the size into m, cm and mm parts, read here by those keys
                // and printed in that order.
                _text_content.text = _text_content.text + " " + kuragariUnitList["m"] + "m" + kuragariUnitList["cm"] + "cm" + kuragariUnitList["mm"] + "mm";

                corTextKatari = StartCoroutine(PlusAlpha(_text_content.canvasRenderer));
            }


            // State is re-read before the yield, so the loop ends one frame after a normalizedTime
            // of 1 or more is read.
            animInfo = _animator_oujiStar.GetCurrentAnimatorStateInfo(0);
            yield return null;
        }

        _animator_oujiStar.gameObject.SetActive(false);

        // Unity's bool conversion treats a destroyed ending2 as absent; StartGame(true) runs
        // between the two timelines and StartGame(false) after the second.
        if (this.ending2)
        {
            this.ending2.StartGame(true);
        }

        // Both handles are cleared so they can serve again as run-once guards on the kinoko
        // timeline.
        corMonoCount = null;
        corTextDis = null;

        _animator_kinoko.gameObject.SetActive(true);

        AnimatorStateInfo animInfoKinoko = _animator_kinoko.GetCurrentAnimatorStateInfo(0);
        while (animInfoKinoko.normalizedTime < 1f)
        {
            // 最大塊が消えるタイミングになっているとき
            if (animInfoKinoko.normalizedTime >= _katamariDisappearTime && corMonoCount == null)
            {
                // Fades out the text the first timeline left showing, the largest-size line.
                corMonoCount = StartCoroutine(MinusAlpha(_text_content.canvasRenderer));
            }

            if (animInfoKinoko.normalizedTime >= _mojiAppearTime && corTextDis == null)
            {
                corTextDis = StartCoroutine(PlusAlpha(_image_katamari.canvasRenderer));
            }

            animInfoKinoko = _animator_kinoko.GetCurrentAnimatorStateInfo(0);
            yield return null;
        }

        _animator_kinoko.gameObject.SetActive(false);

        // 消す
        StartCoroutine(MinusAlpha(_image_katamari.canvasRenderer));

        if (this.ending2)
        {
            // The game camera comes back on before ending2.StartGame(false) is called.
            if (cam != null)
            {
                cam.enabled = true;
            }

            this.ending2.StartGame(false);

            // Invoke finds the methods by name, so renaming ActiveOujiStar or ActiveKinoko breaks
            // these delayed calls.
            this.Invoke("ActiveOujiStar", this._farOujiStarWait);
            this.Invoke("ActiveKinoko", this._farKinokoWait);
        }


        // Reset only once the whole sequence has run; the flag stays true through both timelines.
        _gWork.manGame.isEndingKinoko = false;
    }

    /// <summary>
    /// Besides showing the distant prince star, starts the Update pull-back and records the kinoko
    /// camera's position at that moment.
    /// </summary>
    private void ActiveOujiStar()
    {
        this.go_oujiStar.SetActive(true);
        this.isSyncGameCamera = true;
        this.posCameraBase = _cameraKinoko.transform.position;
    }

    private void ActiveKinoko()
    {
        this.go_kinoko.SetActive(true);
    }

    Vector3 posGameCamera;
    Vector3 posCameraBase;
    float distBase = 0;

    /// <summary>
    /// Does nothing until ActiveOujiStar runs; after that it waits waitSymcGameCamera seconds, then
    /// moves the camera every frame without stopping.
    /// </summary>
    private void Update()
    {
        if (this.isSyncGameCamera)
        {
            if (this.waitSymcGameCamera > 0f)
            {
                this.waitSymcGameCamera -= Time.deltaTime;
            }
            else
            {
                // Moving along the negative forward axis backs the camera away from what it faces,
                // scaled by frame time.
                this._cameraKinoko.transform.position +=
                -this._cameraKinoko.transform.forward * Time.deltaTime * this.speedKinokoCamera;
            }
        }
    }

    /**
     * プラスアルファを行うコルーチン
     */
    private System.Collections.IEnumerator PlusAlpha(CanvasRenderer cr)
    {
        // Alpha is forced to 0 first, so a fade-in always starts from invisible even if the
        // renderer was partly visible.
        cr.SetAlpha(0);

        float currentAlpha = cr.GetAlpha();

        // Rises by 1 per second, so going from 0 to 1 takes about one second at any frame rate.
        while (currentAlpha < 1f)
        {
            // 1秒かけてアルファを上昇させる
            currentAlpha += 1f * Time.deltaTime;
            cr.SetAlpha(currentAlpha);
            yield return null;
        }
    }

    /**
     * マイナスアルファを行うコルーチン
     */
    private System.Collections.IEnumerator MinusAlpha(CanvasRenderer cr)
    {
        // Starts from the renderer's current alpha, so a partly faded renderer reaches 0 sooner.
        float currentAlpha = cr.GetAlpha();

        while (currentAlpha > 0)
        {
            // 1秒かけてアルファを減少させる
            currentAlpha -= 1f * Time.deltaTime;
            cr.SetAlpha(currentAlpha);
            yield return null;
        }
    }

    /**
     * @brief  エンディング終了したかを返す　
     */
    public bool IsEndMovie()
    {
        // Lets other code wait until the movie section of Start is over.
        return _isEndMovie;
    }
}
