/*
 * Runs a present-selection panel. A nine-slot ring of item sprites is browsed with left/right
 * input, the name of the focused item is shown, and confirming equips or unequips that item in the
 * shared siGame data. Show must run first, because it fetches the singletons and creates the
 * UIInputController whose null check gates Update. Each frame, Update reads input, and a direction
 * starts a coroutine that shifts the ring data and then animates the swap while _canAnimation
 * blocks further turns. Cancelling hides the panel, zeroes u8ItemList and hands control back to
 * the character's main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MyGame;

public class UIOujiStarPresent : MonoBehaviour
{
	[SerializeField]
	private GameObject _go_present;

	[SerializeField]
	private GameObject _go_oujiPresentParent;

	[SerializeField]
	private Image _image_back;

	[SerializeField]
	private Text _text_presentName;

	[SerializeField]
	private RawImage _rImage_ouji;

	[SerializeField]
	private Animator _animator_ouji;

	[SerializeField]
	private Animator _animator_ringMenu;

	[SerializeField]
	private Sprite[] _sprite_present;

	[SerializeField]
	private Sprite _sprite_hatena;

	/// <summary>
	/// Nine ring slots. Slot 4 is the centre, slots 5 to 8 hold the following items and slots 3
	/// down to 0 hold the preceding ones.
	/// </summary>
	[SerializeField]
	private Image[] _image_ringMenu;

	[SerializeField]
	private Color _color_hatena;

	[SerializeField]
	private UIOujiWear _uiOujiWear;

	[SerializeField]
	private UIOujiStar _uiOujiStar;

	private OujiStarCharacter _oujiStarCharacter;

	private GlobalWork _gWork;

	private InputController _input;

	private UIInputController _uiInput;

	/// <summary>
	/// Item index shown in slot 4. It wraps within _sprite_present.
	/// </summary>
	private int _spriteIndex;

	/// <summary>
	/// Item index that WearItem acts on. SetPresentName sets it.
	/// </summary>
	private int _3dModelIndex;

	private InputStatus.KeyMap _keyMap;

	/// <summary>
	/// Last direction that turned the ring, or A if there has been none since Show. WearItem uses
	/// it to choose which slot to recolour.
	/// </summary>
	private InputStatus.KeyMap _keyMapLR;

	/// <summary>
	/// Cleared by WaitTime to rate-limit presses. UpdateInput sets it again as soon as the pad is
	/// fully released.
	/// </summary>
	private bool _canInput;

	private Coroutine _coroutineInput;

	/// <summary>
	/// Slot that SetSprite last found holding the equipped item, so WearItem can turn it back to
	/// white.
	/// </summary>
	private Image _image_selectedItem;

	/// <summary>
	/// Localisation IDs, indexed by item index. A locked item shows OT_PRE_001 instead.
	/// </summary>
	private string[] _textIDs = new string[]
	{
		"OT_PRE_002",
		"OT_PRE_003",
		"OT_PRE_004",
		"OT_PRE_005",
		"OT_PRE_006",
		"OT_PRE_007",
		"OT_PRE_008",
		"OT_PRE_009",
		"OT_PRE_010",
		"OT_PRE_011",
		"OT_PRE_012",
		"OT_PRE_013",
		"OT_PRE_014",
		"OT_PRE_015",
		"OT_PRE_016"
	};

	/// <summary>
	/// False while a ring animation coroutine runs, so a second turn cannot start mid-animation.
	/// </summary>
	private bool _canAnimation = true;

	/// <summary>
	/// Zero right after Show, so the frame that opened the panel is skipped and its input is not
	/// read again.
	/// </summary>
	private int wait;

	/// <summary>
	/// Direction of the previous turn, or null if there has been none since Show. SpriteRotation
	/// uses it to adjust _spriteIndex.
	/// </summary>
	private bool? _beforeRight;

	private void Start()
	{
	}

	private void Update()
	{
		if (!_go_present.activeSelf || _uiInput == null)
		{
			return;
		}
		if (wait == 0)
		{
			wait++;
			return;
		}
		_uiInput.Update();
		// Confirm is read straight from the InputController singleton. The wrapper is cleared
		// first so the same press is not also handled as a cancel.
		if (SingletonMonoBehaviour<InputController>.Instance.IsSelectDown(0, true))
		{
			_uiInput.Clear(this);
			WearItem();
		}
		if (_uiInput.IsCancel())
		{
			SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, 0);
			Hide();
		}
		UpdateInput();
		if (_keyMap == InputStatus.KeyMap.Left)
		{
			_keyMapLR = _keyMap;
			StartCoroutine(StartRingMenu(false));
		}
		if (_keyMap == InputStatus.KeyMap.Right)
		{
			_keyMapLR = _keyMap;
			StartCoroutine(StartRingMenu(true));
		}
	}

	public void Show(OujiStarCharacter oujiStar)
	{
		if (_oujiStarCharacter == null)
		{
			_oujiStarCharacter = oujiStar;
			_rImage_ouji.texture = _oujiStarCharacter.GetRenderTexture();
		}
		_gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
		_input = SingletonMonoBehaviour<InputController>.Instance;
		_uiInput = new UIInputController(_input);
		_input.Pad(0).RequestClear();
		StartCoroutine(StartOujiAnimation());
		_animator_ringMenu.speed = 0f;
		_go_present.SetActive(true);
		_spriteIndex = 14;
		if (_gWork.siGame.u8EquipItem != -1)
		{
			_spriteIndex = _gWork.siGame.u8EquipItem;
		}
		// An item whose u8ItemList flag is 1 takes priority over the equipped item. Index 14, the
		// last of the 15 text IDs, is used only when neither applies.
		for (int i = 0; i < _gWork.siGame.u8ItemList.Length; i++)
		{
			if (_gWork.siGame.u8ItemList[i] == 1)
			{
				_spriteIndex = i;
				break;
			}
		}
		SetSpriteAll(_spriteIndex);
		SetPresentName(_spriteIndex);
		_canInput = true;
		_canAnimation = true;
		_beforeRight = null;
		_keyMapLR = InputStatus.KeyMap.A;
		// The centre slot starts enlarged to 170, matching the size that ring animations shrink it
		// from.
		_image_ringMenu[4].rectTransform.sizeDelta = new Vector2(170f, 170f);
		_uiOujiStar.SetActiveGuideLRButton(false);
		_uiOujiStar.SetActiveGuide(false);
		wait = 0;
	}

	private IEnumerator StartOujiAnimation()
	{
		yield return null;
		_animator_ouji.Play("swing");
	}

	/// <summary>
	/// Fills all nine slots around indexSprite and wraps in both directions. For example, with 15
	/// sprites and index 0, slots 5 to 8 get 1 to 4 and slots 3 to 0 get 14, 13, 12 and 11. Colours
	/// are reset to white first, so only the equipped item ends up black.
	/// </summary>
	private void SetSpriteAll(int indexSprite)
	{
		Image[] image_ringMenu = _image_ringMenu;
		foreach (Image obj in image_ringMenu)
		{
			obj.color = Color.white;
		}
		SetSprite(4, indexSprite);
		int indexSprite2 = indexSprite;
		int[] array = new int[4] { 5, 6, 7, 8 };
		int[] array2 = array;
		foreach (int num in array2)
		{
			indexSprite2++;
			if (indexSprite2 >= _sprite_present.Length)
			{
				indexSprite2 = 0;
			}
			SetSprite(num, indexSprite2);
		}
		indexSprite2 = indexSprite;
		array = new int[4] { 3, 2, 1, 0 };
		array2 = array;
		foreach (int num2 in array2)
		{
			indexSprite2--;
			if (indexSprite2 < 0)
			{
				indexSprite2 = _sprite_present.Length - 1;
			}
			SetSprite(num2, indexSprite2);
		}
	}

	private void SetSprite(int indexImage, int indexSprite)
	{
		// A slot whose u8SwItem flag is not 1 shows the question-mark sprite instead of the item
		// sprite.
		if (_gWork.siGame.u8SwItem[indexSprite] != 1)
		{
			_image_ringMenu[indexImage].sprite = _sprite_hatena;
			_image_ringMenu[indexImage].rectTransform.sizeDelta = new Vector2(120f, 120f);
			return;
		}
		_image_ringMenu[indexImage].sprite = _sprite_present[indexSprite];
		_image_ringMenu[indexImage].color = Color.white;
		_image_ringMenu[indexImage].rectTransform.sizeDelta = new Vector2(120f, 120f);
		if (_gWork.siGame.u8EquipItem == indexSprite)
		{
			_image_ringMenu[indexImage].color = Color.black;
			_image_selectedItem = _image_ringMenu[indexImage];
		}
	}

	private void Hide()
	{
		_go_present.SetActive(false);
		_oujiStarCharacter.EnableMainMenu();
		// The u8ItemList flags are zeroed on close, so the next Show no longer jumps to those
		// items.
		for (int i = 0; i < _gWork.siGame.u8ItemList.Length; i++)
		{
			_gWork.siGame.u8ItemList[i] = 0;
		}
		_oujiStarCharacter.UpdatePresentAnimator();
		_uiOujiStar.SetActiveGuideLRButton(true);
	}

	private void UpdateInput()
	{
		_keyMap = InputStatus.KeyMap.END;
		if (!_canInput)
		{
			return;
		}
		// Left is tested after Right, so Left wins if both are pushed. With no input, _keyMap
		// stays END.
		if (_input.Pad(0).IsPush(InputStatus.KeyMap.StickLeftRight) || _input.Pad(0).IsPush(InputStatus.KeyMap.Right))
		{
			_keyMap = InputStatus.KeyMap.Right;
		}
		if (_input.Pad(0).IsPush(InputStatus.KeyMap.StickLeftLeft) || _input.Pad(0).IsPush(InputStatus.KeyMap.Left))
		{
			_keyMap = InputStatus.KeyMap.Left;
		}
		// Once the pad is idle, input unlocks immediately and any pending WaitTime is stopped, so
		// rapid separate taps are not throttled.
		if (!_input.Pad(0).IsAnyDown() && !_input.Pad(0).IsAnyPush())
		{
			_canInput = true;
			if (_coroutineInput != null)
			{
				StopCoroutine(_coroutineInput);
			}
			return;
		}
		// Held input locks for 0.2 s, or for 0.1 s when the held key is a direction, which sets
		// the auto-repeat rate.
		float time = 0.2f;
		if (_keyMap == InputStatus.KeyMap.Left || _keyMap == InputStatus.KeyMap.Right)
		{
			time = 0.1f;
		}
		_coroutineInput = StartCoroutine(WaitTime(time));
	}

	/// <summary>
	/// Only the call that finds _canInput true starts a lockout. The flag flips before the first
	/// yield, so it changes during the StartCoroutine call itself.
	/// </summary>
	private IEnumerator WaitTime(float time = 0.2f)
	{
		if (_canInput)
		{
			_canInput = false;
			yield return new WaitForSeconds(time);
			_canInput = true;
		}
	}

	private IEnumerator StartRingMenu(bool isRight)
	{
		if (_canAnimation)
		{
			_canAnimation = false;
			SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, 2, false, 2f);
			SpriteRotation(isRight);
			Image imageFront = _image_ringMenu[5];
			if (isRight)
			{
				imageFront = _image_ringMenu[3];
			}
			Image imageBack = null;
			Sprite sprite = null;
			// The item for the outgoing end slot is five steps from the new centre: backwards for
			// right, forwards for left. A value of 0 in u8SwItem gives the question mark.
			int spriteIndex = _spriteIndex;
			if (isRight)
			{
				imageBack = _image_ringMenu[8];
				for (int j = 0; j < 5; j++)
				{
					spriteIndex--;
					if (spriteIndex < 0)
					{
						spriteIndex = _sprite_present.Length - 1;
					}
				}
				sprite = _sprite_present[spriteIndex];
				if (_gWork.siGame.u8SwItem[spriteIndex] == 0)
				{
					sprite = _sprite_hatena;
				}
			}
			else
			{
				imageBack = _image_ringMenu[0];
				for (int k = 0; k < 5; k++)
				{
					spriteIndex++;
					if (spriteIndex >= _sprite_present.Length)
					{
						spriteIndex = 0;
					}
				}
				sprite = _sprite_present[spriteIndex];
				if (_gWork.siGame.u8SwItem[spriteIndex] == 0)
				{
					sprite = _sprite_hatena;
				}
			}
			Vector2 v_nomal = new Vector2(120f, 120f);
			Vector2 v_big = new Vector2(170f, 170f);
			_image_ringMenu[4].rectTransform.sizeDelta = v_big;
			string text = "present_rotation_R";
			if (!isRight)
			{
				text = "present_rotation_L";
			}
			_animator_ringMenu.Play(text, 0, 0f);
			_animator_ringMenu.speed = 1f;
			// Waits one frame so GetCurrentAnimatorStateInfo reports the state just played rather
			// than the frozen one.
			yield return null;
			CanvasRenderer renderer = imageBack.canvasRenderer;
			float alpha = 1f;
			AnimatorStateInfo stateInfo = _animator_ringMenu.GetCurrentAnimatorStateInfo(0);
			while (stateInfo.normalizedTime < 1f)
			{
				// The back slot fades out over the first half. For example, normalizedTime 0.25
				// gives alpha 0.5. On the first frame past 0.5, its sprite and equipped colour are
				// swapped once, and then it fades back in: 0.75 gives t = 0.5 and alpha 0.5.
				if (stateInfo.normalizedTime <= 0.5f)
				{
					alpha = Mathf.Lerp(1f, 0f, stateInfo.normalizedTime * 2f);
					renderer.SetAlpha(alpha);
				}
				else if (sprite != null)
				{
					imageBack.sprite = sprite;
					sprite = null;
					if (_gWork.siGame.u8EquipItem != spriteIndex)
					{
						imageBack.color = Color.white;
					}
					else
					{
						imageBack.color = Color.black;
					}
				}
				else
				{
					float t = (stateInfo.normalizedTime - 0.5f) * 2f;
					alpha = Mathf.Lerp(0f, 1f, t);
					renderer.SetAlpha(alpha);
				}
				// The incoming neighbour grows from 120 to 170 while the centre shrinks from 170
				// to 120 over the same time.
				imageFront.rectTransform.sizeDelta = Vector2.Lerp(v_nomal, v_big, stateInfo.normalizedTime);
				_image_ringMenu[4].rectTransform.sizeDelta = Vector2.Lerp(v_big, v_nomal, stateInfo.normalizedTime);
				stateInfo = _animator_ringMenu.GetCurrentAnimatorStateInfo(0);
				yield return null;
			}
			_canAnimation = true;
		}
	}

	/// <summary>
	/// Adjusts _spriteIndex by the current and previous direction. The first turn leaves it
	/// unchanged, a repeated direction moves it one step (left +1, right -1), and a reversal moves
	/// it one step against the new direction. Starting at 3: left gives 3 with name 4, left again
	/// gives 4 with name 5, then right gives 5 with name 4. So the shown name always moves one step
	/// per press.
	/// </summary>
	private void SpriteRotation(bool isRight)
	{
		if (!isRight && (!_beforeRight.HasValue || _beforeRight.GetValueOrDefault() == false))
		{
			_spriteIndex++;
			if (_spriteIndex >= _sprite_present.Length)
			{
				_spriteIndex = 0;
			}
			SetSpriteAll(_spriteIndex);
		}
		if (isRight && (!_beforeRight.HasValue || _beforeRight.GetValueOrDefault() == true))
		{
			_spriteIndex--;
			if (_spriteIndex < 0)
			{
				_spriteIndex = _sprite_present.Length - 1;
			}
			SetSpriteAll(_spriteIndex);
		}
		if (!_beforeRight.HasValue || _beforeRight.GetValueOrDefault() != isRight)
		{
			if (isRight)
			{
				_spriteIndex++;
				if (_spriteIndex >= _sprite_present.Length)
				{
					_spriteIndex = 0;
				}
				SetSpriteAll(_spriteIndex);
			}
			if (!isRight)
			{
				_spriteIndex--;
				if (_spriteIndex < 0)
				{
					_spriteIndex = _sprite_present.Length - 1;
				}
				SetSpriteAll(_spriteIndex);
			}
		}
		_beforeRight = isRight;
		int index = _spriteIndex;
		index = (isRight ? (index - 1) : (index + 1));
		SetPresentName(index);
	}

	private void SetPresentName(int index)
	{
		// Wraps only a single step past either end. This is enough for the ±1 offset that
		// SpriteRotation passes.
		if (index >= _textIDs.Length)
		{
			index = 0;
		}
		if (index < 0)
		{
			index = _textIDs.Length - 1;
		}
		string textID = _textIDs[index];
		if (_gWork.siGame.u8SwItem[index] != 1)
		{
			_3dModelIndex = -1;
			textID = "OT_PRE_001";
		}
		_3dModelIndex = index;
		_text_presentName.text = _gWork.localKingText.GetLocaliseText(textID, (int)_gWork.language);
	}

	private void WearItem()
	{
		// Acts only on an unlocked item within range. Confirming the item that is already equipped
		// unequips it, storing -1.
		if (-1 < _3dModelIndex && _3dModelIndex < _gWork.siGame.u8SwItem.Length && _gWork.siGame.u8SwItem[_3dModelIndex] == 1)
		{
			SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, 1, false, 2f);
			int num = _3dModelIndex;
			if (_gWork.siGame.u8EquipItem == _3dModelIndex)
			{
				num = -1;
			}
			_gWork.siGame.u8EquipItem = num;
			_uiOujiWear.WearItem();
			Image image = null;
			// The recoloured slot follows the last turn: slot 5 after left, slot 3 after right,
			// and slot 4 when there has been no turn since Show.
			if (_keyMapLR == InputStatus.KeyMap.Left)
			{
				image = _image_ringMenu[5];
			}
			if (_keyMapLR == InputStatus.KeyMap.Right)
			{
				image = _image_ringMenu[3];
			}
			if (_keyMapLR == InputStatus.KeyMap.A)
			{
				image = _image_ringMenu[4];
			}
			image.color = Color.black;
			if (num == -1)
			{
				image.color = Color.white;
			}
			if (_image_selectedItem != null && _image_selectedItem != image)
			{
				_image_selectedItem.color = Color.white;
			}
		}
	}
}
