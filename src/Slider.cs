/*
 * Each frame, finds every PackedSprite and UIButton under the Mover child that is not yet managed
 * and registers it with the store's SpriteManager. New buttons also get StoreScript as their click
 * target and the forward click sound.
 */
using UnityEngine;

public class Slider : MonoBehaviour
{
	private SpriteManager _spriteManager;
	private StoreScript _storeScript;
	private AudioSource _fX_ButtonForward;
	
	void Start()
	{
		_spriteManager = transform.parent.FindChild("SpriteManager").GetComponent<SpriteManager>();
		_storeScript = transform.parent.FindChild("Script").GetComponent<StoreScript>();
		_fX_ButtonForward = GameObject.Find("FX_ButtonForward").GetComponent<AudioSource>();
	}
	
	void Update()
	{
		Transform moverT = transform.FindChild("Mover");

		// Sprites
		PackedSprite[] pSprites = moverT.GetComponentsInChildren<PackedSprite>();
		foreach (PackedSprite pSprite in pSprites)
		{
			// The Managed flag stops a sprite from being added twice across frames, and children
			// added to Mover later are picked up on the next Update.
			if (!pSprite.Managed)
			{
				pSprite.Managed = true;
				pSprite.manager = _spriteManager;
				_spriteManager.AddSprite(pSprite);
			}
		}

		// Buttons
		UIButton[] uiButtons = moverT.GetComponentsInChildren<UIButton>();
		foreach (UIButton uiButton in uiButtons)
		{
			if (!uiButton.Managed)
			{
				uiButton.Managed = true;
				uiButton.manager = _spriteManager;
				_spriteManager.AddSprite(uiButton);
				uiButton.scriptWithMethodToInvoke = _storeScript;
				uiButton.soundOnClick = _fX_ButtonForward;
			}
		}
	}
}
