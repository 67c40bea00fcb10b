using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Remembers which of its buttons was clicked last: ClickIndex is that button's index, -1 when none.
/// The reader sets it back to -1 once it has handled the click.
/// </summary>
public class VSButtonClick : MonoBehaviour
{
    public Button[] Buttons;

    public int ClickIndex { get; set; } = -1;

    void Start()
    {
        for (int i = 0; Buttons != null && i < Buttons.Length; i++)
        {
            int index = i;
            Buttons[i].onClick.AddListener(() => ClickIndex = index);
        }
    }
}
