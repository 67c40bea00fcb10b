using System.Collections;
using MyGame;
using UnityEngine;

/// <summary>
/// The prince on his star and the star's main menu. While the menu is on, Up/Down choose Presents,
/// Save or Sound and decide opens the chosen panel; the panels hand back with EnableMainMenu.
/// The main menu enables this only while the star is the place shown.
/// </summary>
public class OujiStarCharacter : MonoBehaviour
{
    [SerializeField] private UIOujiStarPresent _uiOujiStarPresent;
    [SerializeField] private UIOujiStarSave _uiOujiStarSave;
    [SerializeField] private UIOujiStarSound _uiOujiStarSound;

    /// <summary>One per entry (Presents, Save, Sound); only the chosen one is on.</summary>
    [SerializeField] private GameObject[] _go_menuCursor;

    /// <summary>Shown while a gift is new.</summary>
    [SerializeField] private GameObject _go_newPresent;

    /// <summary>Films the prince into the panels' render texture.</summary>
    [SerializeField] private Camera _camera_ouji;

    private const int MENU_COUNT = 3;

    private RenderTexture _renderTexture;
    private bool _mainMenu;
    private int _menuIndex;
    private Vector3 _homePosition;
    private Quaternion _homeRotation;

    private void Awake()
    {
        _homePosition = transform.localPosition;
        _homeRotation = transform.localRotation;
    }

    private void Start()
    {
        UpdateCursor();
        UpdatePresentAnimator();
    }

    private void Update()
    {
        // The sound panel turns the menu back on when it opens, so open panels also block it.
        InputController input = SingletonMonoBehaviour<InputController>.Instance;
        if (!_mainMenu || input == null || _uiOujiStarSave.Showing() || _uiOujiStarSound.Showing())
        {
            return;
        }
        int menuIndex = UguiUtility.UpDown(input, _menuIndex, MENU_COUNT);
        if (menuIndex != _menuIndex)
        {
            _menuIndex = menuIndex;
            OujiStarManager.PlaySe(OujiStarManager.UiSoundEnum.CURSOR);
            UpdateCursor();
        }
        else if (input.IsSelectDown(0))
        {
            OujiStarManager.PlaySe(OujiStarManager.UiSoundEnum.OK);
            _mainMenu = false;
            StartCoroutine(OpenPanel(_menuIndex));
        }
    }

    private IEnumerator OpenPanel(int index)
    {
        // A frame later, so the panel does not read the press that opened it.
        yield return null;
        if (index == 0)
        {
            _uiOujiStarPresent.Show(this);
        }
        else if (index == 1)
        {
            _uiOujiStarSave.Show(this);
        }
        else
        {
            _uiOujiStarSound.Show(this);
        }
    }

    private void UpdateCursor()
    {
        for (int i = 0; i < _go_menuCursor.Length; i++)
        {
            _go_menuCursor[i].SetActive(i == _menuIndex);
        }
    }

    public RenderTexture GetRenderTexture()
    {
        if (_renderTexture == null)
        {
            _renderTexture = new RenderTexture(256, 256, 24);
            if (_camera_ouji != null)
            {
                _camera_ouji.targetTexture = _renderTexture;
            }
        }
        return _renderTexture;
    }

    private void OnDestroy()
    {
        if (_renderTexture != null)
        {
            Destroy(_renderTexture);
        }
    }

    public void EnableMainMenu()
    {
        _mainMenu = true;
    }

    public void UpdatePresentAnimator()
    {
        GlobalWork gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
        bool isNew = false;
        foreach (int item in gWork.siGame.u8ItemList)
        {
            isNew |= item == 1;
        }
        _go_newPresent.SetActive(isNew);
    }

    /// <summary>
    /// After a load the prince stands at home again, with the menu on its first entry.
    /// </summary>
    public void SetTouchedHome()
    {
        transform.localPosition = _homePosition;
        transform.localRotation = _homeRotation;
        _mainMenu = true;
        _menuIndex = 0;
        UpdateCursor();
    }
}
