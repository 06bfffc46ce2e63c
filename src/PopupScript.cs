/*
 * Shows a modal dialog by sliding a popup camera between hidden and shown positions, stepped each
 * frame by a four-state machine. Show stores every UI camera past the first and removes it from
 * the UI manager, and Hide puts them back in the same order. Clicks act only in Show state: they
 * start closing, then run the stored action. Direct Show calls are dropped unless the popup is
 * hidden, while EnqueueShow queues the item and it is shown after the current popup finishes
 * closing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupScript : MonoBehaviour
{
	public enum PopupState
	{
		Hide,
		Opening,
		Show,
		Closing
	}

	public PopupState State {get; private set;}
	
	private SpriteText _titleLabel;
	private SpriteText _contentLabel;
	private UIButton _yesButton;
	private UIButton _noButton;
	private UIButton _okButton;
	/// <summary>
	/// Opening raises the camera's local y from -310 to -108, and closing lowers it back.
	/// </summary>
	private readonly Vector3 _showPosition = new Vector3(0, -108, -10);
	private readonly Vector3 _hidePosition = new Vector3(0, -310, -10);
	private System.Action _yesAction;
	private System.Action _noAction;
	private System.Action _okAction;
	private System.Action _closedAction;
	private Transform _camera;
	private float _ySpeed;
	/// <summary>
	/// Speed restarts at zero on every open and close. With a fixed step of 0.02, the first frame
	/// reaches speed 60 and moves 1.2 units.
	/// </summary>
	private float _yAcc = 3000;
	private IList<EZCameraSettings> _tempCameras = new List<EZCameraSettings>();
	private PackedSprite _blackBackGround;
	private Queue<PopupItem> _queue = new Queue<PopupItem>();
	bool _firstUpdate;
	
	void Start()
	{
		_titleLabel = transform.parent.FindChild("TitleLabel").GetComponent<SpriteText>();
		_contentLabel = transform.parent.FindChild("ContentLabel").GetComponent<SpriteText>();
		_yesButton = transform.parent.FindChild("YesButton").GetComponent<UIButton>();
		_noButton = transform.parent.FindChild("NoButton").GetComponent<UIButton>();
		_okButton = transform.parent.FindChild("OkButton").GetComponent<UIButton>();
		_camera = transform.parent.FindChild("PopupCamera");
		_blackBackGround = transform.parent.FindChild("BlackBackground").GetComponent<PackedSprite>();
		_blackBackGround.gameObject.active = false;
        State = PopupState.Hide;
		_camera.localPosition = _hidePosition;
		_firstUpdate = true;
	}
	
	void Update()
	{
		switch (State)
		{
			case PopupState.Hide:

				break;
			case PopupState.Opening:
				// Once the camera reaches or passes the target, the normalized y is zero or
				// negative and the camera snaps to the exact show position.
				Vector3 openNormalized = (_showPosition - _camera.localPosition).normalized;
				if (openNormalized.y <= 0)
				{
					_camera.localPosition = _showPosition;
					State = PopupState.Show;
					_blackBackGround.gameObject.active = true;
				}
				else
				{
					// Using fixedDeltaTime inside Update makes the step per frame independent of
					// the actual frame time.
					_ySpeed += _yAcc*Time.fixedDeltaTime;
					_camera.localPosition += openNormalized*_ySpeed*Time.fixedDeltaTime;
				}
				break;
			case PopupState.Show:

				break;
			case PopupState.Closing:
				Vector3 closeNormalized = (_hidePosition - _camera.localPosition).normalized;
				if (closeNormalized.y >= 0)
				{
					_camera.localPosition = _hidePosition;
					State = PopupState.Hide;
					// The closed callback runs after the hierarchy is deactivated; a queued item
					// is then shown, and that reactivates it.
					transform.parent.gameObject.SetActiveRecursively(false);
					if (_closedAction != null)
						_closedAction();
					if (_queue.Count > 0)
					{
						PopupItem p = _queue.Dequeue();
						this.Show(p.Title, p.Content, p.OkAction);
					}
				}
				else
				{
					_ySpeed += _yAcc*Time.fixedDeltaTime;
					_camera.localPosition += closeNormalized*_ySpeed*Time.fixedDeltaTime;
				}
				break;
		}
	}

	public void EnqueueShow(PopupItem popupItem)
	{
		// An item is shown at once only when the popup is fully hidden; during opening, showing or
		// closing it waits in the queue.
		if (this.State == PopupState.Hide)
		{
			Show(popupItem.Title, popupItem.Content, popupItem.OkAction);
		}
		else
		{
			_queue.Enqueue(popupItem);
		}
	}

	private void Show(string title, string content)
	{
		_tempCameras.Clear();
		// Moves every camera from index 1 upward into the list, keeping index 0. For example, with
		// three cameras the list gets the old [1] and [2] in that order.
		while (GameManager.UIManager.uiCameras.Length != 1)
		{
			_tempCameras.Add(GameManager.UIManager.uiCameras[1]);
			GameManager.UIManager.RemoveCamera(1);
		}
		// Reactivating the whole hierarchy turns every button back on, so each public overload
		// then hides the buttons it does not use.
		transform.parent.gameObject.SetActiveRecursively(true);
		_blackBackGround.gameObject.active = false;
		State = PopupState.Opening;
		_ySpeed = 0;
		
		_titleLabel.Text = title;
		_contentLabel.Text = content;
	}
	
	public void Show(string title, string content, System.Action yes, System.Action no)
	{
		// Calls made while opening, showing or closing are dropped, not queued.
		if (State != PopupState.Hide) return;
		this.Show(title, content);

		_okButton.gameObject.active = false;

		_yesAction = yes;
		_noAction = no;
		// Clearing the closed action stops a previous popup's callback from firing on this one;
		// the five-argument overload sets it again afterwards.
		_closedAction = null;
	}

	public void Show(string title, string content, System.Action yes, System.Action no, System.Action closed)
	{
		this.Show(title, content, yes, no);
		// This runs after the two-button setup has cleared _closedAction, so the callback set here
		// is kept.
		_closedAction = closed;
	}

	private void Show(string title, string content, System.Action ok)
	{
		if (State != PopupState.Hide) return;
		this.Show(title, content);

		_noButton.gameObject.active = false;
		_yesButton.gameObject.active = false;

		_okAction = ok;
		_closedAction = null;
	}
	
	public void Hide()
	{
		State = PopupState.Closing;
		_ySpeed = 0;

		// Inserting at i+1 restores the stored cameras after index 0 in their original order.
		for (int i = 0; i < _tempCameras.Count; i++)
		{
			GameManager.UIManager.AddCamera(_tempCameras[i].camera, _tempCameras[i].mask, _tempCameras[i].rayDepth, i+1);
		}
		_blackBackGround.gameObject.active = false;
	}
	
	public void YesClick()
	{
		if (State == PopupState.Show)
		{
			// Hide runs before the action, so an action that calls Show finds the state Closing
			// and is ignored; EnqueueShow would queue it instead.
			this.Hide();
			if (_yesAction != null)
				_yesAction();
		}
	}
	
	public void NoClick()
	{
		if (State == PopupState.Show)
		{
			this.Hide();
			if (_noAction != null)
				_noAction();
		}
	}

	public void OkClick()
	{
		if (State == PopupState.Show)
		{
			this.Hide();
			if (_okAction != null)
				_okAction();
		}
	}
}
