using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MyGame;
#if UNITY_IOS
using UnityEngine.iOS;
#endif

public class UICommon : MonoBehaviour {

    /// <summary>
    /// 画面表示の種類
    /// </summary>
    public enum Type
    {
        NON,       //表示していない
        NORMAL,    //通常の表示
        ETERNAL,   //EターナルDialogの表示
        WAIT,      //次の表示をまっている
    }

    [SerializeField]
    Text _text_content;
    [SerializeField]
    Text _text_title;
    [SerializeField]
    Text _text_contentDetail;
    [SerializeField]
    Text _text_contentKumaOusi;

    [SerializeField]
    GameObject _go_dialog;

    [SerializeField]
    UIMonoCamera _uiMonoCamera;

    [SerializeField]
    private RenderTexture _renderTexture;

    [SerializeField]
    private Camera _cameraMenu;

    [SerializeField]
    GameObject _earchUI;

    [SerializeField]
    private Image _image_hokkyokusei;

    [SerializeField]
    private Image _image_eternalDialog;

    [SerializeField]
    private RawImage _rImage_mono;

    [SerializeField]
    private Text _text_normal;

    [SerializeField]
    private Text _text_eternal;

    [SerializeField]
    private GameObject _go_moonMode;

    [SerializeField]
    private GameObject _go_dialogMode;

    [SerializeField]
    private GameObject _go_noMoonMode;

    [SerializeField]
    private GameObject _go_LButtonGuide;

    [SerializeField]
    private GameObject _go_RButtonGuide;

    [SerializeField]
    private LREffector _lrEffector;
    //上下ボタンエフェクター

    //----------------------->>
    // ここからキャンプサンプルもの
    //----------------------->>
    [SerializeField]
    private Texture2D _tex_kani;

    [SerializeField]
    private Texture2D _tex_hakutyou;

    [SerializeField]
    private Texture2D _tex_kanmuri;

    [SerializeField]
    private Texture2D _tex_uo;

    [SerializeField]
    private Texture2D _tex_otome;

    [SerializeField]
    private Texture2D _tex_futago;

    [SerializeField]
    private Texture2D _tex_hokkyoku;

    [SerializeField]
    private Texture2D[] _tex_ooguma;

    [SerializeField]
    private Texture2D[] _tex_ousi;
    //<<-----------------------
    // ここまでキャンプサンプルもの
    //<<-----------------------

    private Color _color_enable;
    private Color _color_disable;

    private GlobalWork _gWork;

    //-----------------------
    // キャンプ用表示のゲームオブジェクト
    //-----------------------
    private GameObject _go_displayedMono;

    private VSButtonClick btnClick;

    InputController _input;

    private RenderTexture _texture;

    void Awake()
    {
        _gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
        _input = SingletonMonoBehaviour<InputController>.Instance;

        _text_content.text = string.Empty;
        _text_contentDetail.text = string.Empty;
        _text_contentKumaOusi.text = string.Empty;
        _go_dialog.SetActive(false);
        _earchUI.SetActive(false);
        _image_eternalDialog.gameObject.SetActive(false);
        _go_dialogMode.SetActive(false);

        _color_enable = _text_normal.color;
        _color_disable = _text_eternal.color;

        _cameraMenu.cullingMask &= ~(1 << LayerMask.NameToLayer("HUDProp"));

        btnClick = GetComponent<VSButtonClick>();
    }

    // Use this for initialization
    IEnumerator Start () {

        UpdateGuide();

        yield return null;

        //------------------->>
        //更新:毎フレームのメモリ確保をしないため、前もって作っておく
        //<<-------------------
        _texture = new RenderTexture(256, 256, 24);
        _uiMonoCamera.SetTargetTextureDonotAddCamera(_texture);
        _rImage_mono.texture = _texture;

        yield break;
    }

    void OnDestroy()
    {
        // The render texture that Start made goes with this screen.
        if (_texture != null)
        {
            Destroy(_texture);
        }
    }

    //-------------------------->>
    //ガイドの更新
    //<<--------------------------
    void UpdateGuide()
    {
        _go_moonMode.SetActive(false);
        _go_noMoonMode.SetActive(true);

        if (_gWork.siMission[10].u16ClearCount > 0)
        {
            _go_moonMode.SetActive(true);
            _go_noMoonMode.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// アーチのモードに変更
    /// </summary>
    public void EarchMode()
    {
        DisableContent();
        _text_title.text = _gWork.localKingText.GetLocaliseText("UI_ERT_001", (int)_gWork.language);
        _earchUI.SetActive(true);

        UpdateGuide();
    }

    /// <summary>
    /// オーじのスターのモードに変更
    /// </summary>
    public void OujiStarMode()
    {
        DisableContent();
        _text_title.text = _gWork.localKingText.GetLocaliseText("UI_PRN_001", (int)_gWork.language);
    }

    /// <summary>
    /// きのこのモードに変更
    /// </summary>
    public void KinokoMode()
    {
        DisableContent();
        _text_title.text = _gWork.localKingText.GetLocaliseText("UI_MSH_001", (int)_gWork.language);
    }

    /// <summary>
    /// 書き文字を全て表示しなくする
    /// </summary>
    public void Clear()
    {
        _text_title.text = string.Empty;
        _earchUI.SetActive(false);
    }

    /// <summary>
    /// 書き文字を全て表示しなくする
    /// </summary>
    public void Clear(InputStatus.KeyMap keyMap)
    {
        StartCoroutine(ClearCoroutine(keyMap));
    }

    private IEnumerator ClearCoroutine(InputStatus.KeyMap keyMap)
    {
        yield return StartCoroutine(_lrEffector.StartEffector(keyMap));
        Clear();
    }

    /// <summary>
    /// 書き文字の表示を一旦OFFにする
    /// </summary>
    public void DisableContent()
    {
        _text_content.enabled = false;
        _text_contentDetail.enabled = false;
        _text_contentKumaOusi.enabled = false;
        _go_dialog.SetActive(false);

        //--------------->>
        // キャンプ用の表示物
        //--------------->>
        if(_go_displayedMono != null)
        {
            Destroy(_go_displayedMono);
        }
    }

    /// <summary>
    /// 書き文字の表示をONにする
    /// </summary>
    public void EnableContent(EarchObject eObject)
    {
        _text_content.enabled = true;
        _text_content.text = _gWork.localKingText.GetLocaliseText( eObject.textID , (int)_gWork.language );

        _text_contentDetail.enabled = false;
        _text_contentKumaOusi.enabled = false;

        if(_gWork.siMission[(int)eObject.missionNo].u16ClearCount < 1 || eObject.missionNo == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_ENDING)
        {
            //--->>
            //初めてのクリアはない
            //エンディングは個別の星座かないため、表示しない
            //    "????"のままにする
            //--->>
        }
        else if(eObject.missionNo == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_17)
        {
            //----------------------------------
            //特殊条件の表示
            //----------------------------------

            //-------->>
            //テキストの表示
            //-------->>
            _text_contentKumaOusi.enabled = true;

            var data = SelectManager.GetBearData(_gWork.siMission[(int)eObject.missionNo].u8Name_A);
            _text_contentKumaOusi.text = _gWork.localKingText.GetLocaliseText(data.resultName, (int)_gWork.language);
            _text_contentKumaOusi.text += "　";
            _text_contentKumaOusi.text += _gWork.localKingText.GetLocaliseText(data.resultSize, (int)_gWork.language);

            DisplayDialog(eObject);
        }
        else if (eObject.missionNo == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_19)
        {
            //----------------------------------
            //特殊条件の表示
            //----------------------------------

            //-------->>
            //テキストの表示
            //-------->>
            _text_contentKumaOusi.enabled = true;

            var data = SelectManager.GetCowData(_gWork.siMission[(int)eObject.missionNo].u8Name_A);
            _text_contentKumaOusi.text = _gWork.localKingText.GetLocaliseText(data.resultName, (int)_gWork.language);
            _text_contentKumaOusi.text += "　";
            _text_contentKumaOusi.text += _gWork.localKingText.GetLocaliseText(data.resultSize, (int)_gWork.language);

            DisplayDialog(eObject);
        }
        else if (
            eObject.missionNo == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_11 || eObject.missionNo == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_12 ||
            eObject.missionNo == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_14 || eObject.missionNo == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_15 ||
            eObject.missionNo == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_16 || eObject.missionNo == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_18
)
        {
            _text_contentDetail.enabled = true;
            _text_contentDetail.text = _gWork.siMission[(int)eObject.missionNo].u16CatchCount_B.ToString() + SelectManager.GetConstellationUnit(_gWork, eObject.missionNo);

            DisplayDialog(eObject);
        }
        else
        {
            if(eObject.missionNo == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_21)
            {
                DisplayDialog(eObject);
            }

            _text_contentDetail.enabled = true;

            //--->>
            //文字の表示
            //--->>
            var size = StringHelper.GetDiplayKatariSizeUnit(_gWork.siMission[(int)eObject.missionNo].u32ClearSize);

            _text_contentDetail.text = StringHelper.ConvertSizeToStringNoSize(size);

            //補正
            if (eObject.missionNo == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_21)
            {
                if(size["m"] == 10 && size["cm"] == 0)
                {
                    _text_contentDetail.text = string.Format("{0}m",size["m"]);
                }
                else
                {
                    _text_contentDetail.text = string.Format("{0}m{1}cm", size["m"],size["cm"]);
                }
            }
        }
    }

    /// <summary>
    /// ダイアログの表示を行う
    /// </summary>
    private void DisplayDialog(EarchObject eObject)
    {
        _go_dialog.SetActive(true);
        //--->>
        //キャンプしか起きない
        //--->>
        _rImage_mono.gameObject.SetActive(true);
        _image_hokkyokusei.gameObject.SetActive(false);

        if(eObject.missionNo == DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_21)
        {
            _rImage_mono.gameObject.SetActive(false);
            _image_hokkyokusei.gameObject.SetActive(true);
        }
        else
        {
            //----------------------->>
            //テクスチャの指定
            //----------------------->>
            switch(eObject.missionNo)
            {
                case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_11:
                    _rImage_mono.texture = _tex_kani;
                    break;
                case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_12:
                    _rImage_mono.texture = _tex_hakutyou;
                    break;
                case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_14:
                    _rImage_mono.texture = _tex_kanmuri;
                    break;
                case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_15:
                    _rImage_mono.texture = _tex_uo;
                    break;
                case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_16:
                    _rImage_mono.texture = _tex_otome;
                    break;
                case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_18:
                    _rImage_mono.texture = _tex_futago;
                    break;
                case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_17:

                    var data = SelectManager.GetBearData(_gWork.siMission[(int)eObject.missionNo].u8Name_A);
                    if (data.monoID.Equals("TEDDYBEAR01_C"))
                    {
                        _rImage_mono.texture = _tex_ooguma[0];
                    }
                    if (data.monoID.Equals("BEAR01_B"))
                    {
                        _rImage_mono.texture = _tex_ooguma[1];
                    }
                    if (data.monoID.Equals("WOODYBEAR_C"))
                    {
                        _rImage_mono.texture = _tex_ooguma[2];
                    }
                    if (data.monoID.Equals("BEAR02_C"))
                    {
                        _rImage_mono.texture = _tex_ooguma[3];
                    }
                    if (data.monoID.Equals("MOUNTSIGN02_D"))
                    {
                        _rImage_mono.texture = _tex_ooguma[4];
                    }
                    if (data.monoID.Equals("STATUE09_E"))
                    {
                        _rImage_mono.texture = _tex_ooguma[5];
                    }
                    if (data.monoID.Equals("MANANIMAL02_D"))
                    {
                        _rImage_mono.texture = _tex_ooguma[6];
                    }
                    if (data.monoID.Equals("BEAR03_D"))
                    {
                        _rImage_mono.texture = _tex_ooguma[7];
                    }
                    if (data.monoID.Equals("BEAR04_E"))
                    {
                        _rImage_mono.texture = _tex_ooguma[8];
                    }
                    if (data.monoID.Equals("BEAR05_F"))
                    {
                        _rImage_mono.texture = _tex_ooguma[9];
                    }

                    break;
                case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_19:

                    var dataw = SelectManager.GetCowData(_gWork.siMission[(int)eObject.missionNo].u8Name_A);
                    if (dataw.monoID.Equals("MILKPACK01_C"))
                    {
                        _rImage_mono.texture = _tex_ousi[0];
                    }
                    if (dataw.monoID.Equals("COW01_D"))
                    {
                        _rImage_mono.texture = _tex_ousi[1];
                    }
                    if (dataw.monoID.Equals("COWKANBAN_D"))
                    {
                        _rImage_mono.texture = _tex_ousi[2];
                    }
                    if (dataw.monoID.Equals("PILON10_D"))
                    {
                        _rImage_mono.texture = _tex_ousi[3];
                    }
                    if (dataw.monoID.Equals("ZIHANKI03_E"))
                    {
                        _rImage_mono.texture = _tex_ousi[4];
                    }
                    if (dataw.monoID.Equals("COW02_E"))
                    {
                        _rImage_mono.texture = _tex_ousi[5];
                    }
                    if (dataw.monoID.Equals("COW03_E"))
                    {
                        _rImage_mono.texture = _tex_ousi[6];
                    }
                    if (dataw.monoID.Equals("MANANIMAL03_D"))
                    {
                        _rImage_mono.texture = _tex_ousi[7];
                    }
                    if (dataw.monoID.Equals("PARASOL03_E"))
                    {
                        _rImage_mono.texture = _tex_ousi[8];
                    }
                    if (dataw.monoID.Equals("COW04_E"))
                    {
                        _rImage_mono.texture = _tex_ousi[9];
                    }
                    if (dataw.monoID.Equals("COW05_F"))
                    {
                        _rImage_mono.texture = _tex_ousi[10];
                    }
                    break;

                case DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_21:
                    _rImage_mono.texture = _tex_hokkyoku;
                    break;
            }
        }
    }

    /// <summary>
    /// Dialogが表示されてるかどうか
    /// </summary>
    /// <returns></returns>
    public bool DisplaingEternalDialog()
    {
        return _image_eternalDialog.gameObject.activeSelf;
    }

    /// <summary>
    /// Eternalのダイアログを表示する
    /// </summary>
    public void DisplayEternalDialog()
    {
        _image_eternalDialog.gameObject.SetActive(true);
        _text_normal.color = _color_enable;
        _text_eternal.color = _color_disable;
        _text_content.enabled = false;
        _text_contentDetail.enabled = false;
        _go_moonMode.SetActive(false);
        _go_noMoonMode.SetActive(false);
        _go_dialogMode.SetActive(true);

        _go_LButtonGuide.SetActive(false);
        _go_RButtonGuide.SetActive(false);
    }

    /// <summary>
    /// Eternalのダイアログを非表示にする
    /// </summary>
    public void HideEternalDialog()
    {
        _image_eternalDialog.gameObject.SetActive(false);
        _text_content.enabled = true;
        _text_contentDetail.enabled = true;

        UpdateGuide();

        _go_dialogMode.SetActive(false);

        _go_LButtonGuide.SetActive(true);
        _go_RButtonGuide.SetActive(true);
    }

    /// <summary>
    /// EternalのDialogを有効にする
    /// </summary>
    public Type UpdateEternalDialog()
    {
        var rVal = false;

        //---------->>
        //ボタンを押したらの処理
        //---------->>
        if (_image_eternalDialog.gameObject.activeSelf && btnClick.ClickIndex >= 0)
        {
            SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, 2);

            var c = _text_normal.color;
            _text_normal.color = btnClick.ClickIndex == 0 ? _color_enable : _color_disable;
            _text_eternal.color = btnClick.ClickIndex == 0 ? _color_disable : _color_enable;
            rVal = _text_normal.color == c;
            btnClick.ClickIndex = -1;
        }

        //---------->>
        //キー操作の処理
        //---------->>
        if (_input.Pad(0).IsDown(InputStatus.KeyMap.Left) || 
            _input.Pad(0).IsDown(InputStatus.KeyMap.Right))
        {
            SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, 2);

            if (_text_normal.color.Equals(_color_enable))
            {
                _text_normal.color = _color_disable;
                _text_eternal.color = _color_enable;
            }
            else
            {
                _text_normal.color = _color_enable;
                _text_eternal.color = _color_disable;
            }
        }

        //---------->>
        //返り値の処理
        //---------->>
        //キャンセルの処理
        if(_input.IsChancel(0, true))
        {
            SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, 0);

            return Type.NON;
        }
        //決定orボタン操作の処理
        else if (_input.IsSelectDown(0, false)|| rVal)
        {
            SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, 1);

            if (_text_normal.color.Equals(_color_enable))
            {
                return Type.NORMAL;
            } else {

                return Type.ETERNAL;
            }
        }
        //その他
        else {
            return Type.WAIT;
        }
    }
}
