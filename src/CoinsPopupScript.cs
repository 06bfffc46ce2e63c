using UnityEngine;

/// <summary>
/// The coin-pack popup: shows the three packs' coin counts; a pack's button asks billing for it and
/// the close button hides the popup. Hidden means the popup's tree is inactive.
/// </summary>
public class CoinsPopupScript : MonoBehaviour
{
	public enum PopupState
	{
		Hide,
		Show
	}

	public PopupState State { get; private set; }

	private SpriteText _pack01Label;
	private SpriteText _pack02Label;
	private SpriteText _pack03Label;
	private bool _firstUpdate = true;

	void Start()
	{
		_pack01Label = transform.parent.FindChild("Pack01Label").GetComponent<SpriteText>();
		_pack02Label = transform.parent.FindChild("Pack02Label").GetComponent<SpriteText>();
		_pack03Label = transform.parent.FindChild("Pack03Label").GetComponent<SpriteText>();
	}

	void Update()
	{
		// The tree stays active through the first frame's Start pass, where GameManager finds it,
		// and is hidden here unless something showed it first.
		if (_firstUpdate)
		{
			_firstUpdate = false;
			if (State == PopupState.Hide)
			{
				Hide();
			}
		}
	}

	public void Show()
	{
		transform.parent.gameObject.SetActiveRecursively(true);
		State = PopupState.Show;

		_pack01Label.Text = Constants.CoinsPackageQuantity01.ToString();
		_pack02Label.Text = Constants.CoinsPackageQuantity02.ToString();
		_pack03Label.Text = Constants.CoinsPackageQuantity03.ToString();
	}

	public void BuyPack01()
	{
		IABAndroid.purchaseProduct(Constants.CoinsPackageId01);
		Hide();
	}

	public void BuyPack02()
	{
		IABAndroid.purchaseProduct(Constants.CoinsPackageId02);
		Hide();
	}

	public void BuyPack03()
	{
		IABAndroid.purchaseProduct(Constants.CoinsPackageId03);
		Hide();
	}

	public void Close()
	{
		Hide();
	}

	private void Hide()
	{
		transform.parent.gameObject.SetActiveRecursively(false);
		State = PopupState.Hide;
	}
}
