/*
 * On start, sets this RawImage's texture to the input controller's default keyboard icon for the
 * key chosen in the inspector; the icon is not refreshed afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class UIRimgKeyboard : MonoBehaviour
{
	[SerializeField]
	[Tooltip("InputController.cs参照")]
	private MyGame.InputStatus.KeyMap keyMap;

    private void Start()
    {
        MyGame.InputController input = SingletonMonoBehaviour<MyGame.InputController>.Instance;
        GetComponent<RawImage>().texture = input.GetIconTextureKeyboard(keyMap, MyGame.InputController.eKeyboradInputType.Default);
    }
}
