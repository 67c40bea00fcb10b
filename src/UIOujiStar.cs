using UnityEngine;

/// <summary>
/// The Prince's star guide bar: the main menu's guide, the L/R hint, and the yes/no/cancel guides
/// of the sound (0) and save (1) panels.
/// </summary>
public class UIOujiStar : MonoBehaviour
{
    [SerializeField] private GameObject _go_guide;
    [SerializeField] private GameObject _go_guideLRButton;
    [SerializeField] private GameObject _go_guideMenu;
    [SerializeField] private GameObject[] _go_guideYesNoCancel;

    public void SetActiveGuide(bool active)
    {
        _go_guide.SetActive(active);
    }

    public void SetActiveGuideLRButton(bool active)
    {
        _go_guideLRButton.SetActive(active);
    }

    public void ShowGuidYesNoCancel(int type)
    {
        _go_guide.SetActive(true);
        _go_guideMenu.SetActive(false);
        for (int i = 0; i < _go_guideYesNoCancel.Length; i++)
        {
            _go_guideYesNoCancel[i].SetActive(i == type);
        }
    }

    public void ShowGuideMenu()
    {
        _go_guide.SetActive(true);
        _go_guideMenu.SetActive(true);
        foreach (GameObject go in _go_guideYesNoCancel)
        {
            go.SetActive(false);
        }
    }
}
