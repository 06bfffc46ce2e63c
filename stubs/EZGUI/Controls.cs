// Stand-in for the EZ GUI sprite/UI package: the controls (buttons, toggle and radio buttons, the
// panel-change button, progress bar, slider, scroll list) and their Tap entry for the host. Not the
// package's code.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class AutoSpriteControlBase : SpriteBase
{
	// The host's tap: only an enabled control on an active object reacts.
	public virtual void Tap()
	{
		if (enabled && gameObject.active) Tapped();
	}

	protected virtual void Tapped() { }
}

public class UIButton : AutoSpriteControlBase
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;
	public AudioSource soundOnClick;

	protected override void Tapped()
	{
		if (soundOnClick != null) soundOnClick.Play();
		if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke)) return;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public |
			BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = scriptWithMethodToInvoke.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo method = t.GetMethod(methodToInvoke, flags, null, Type.EmptyTypes, null);
			if (method == null) continue;
			try { method.Invoke(scriptWithMethodToInvoke, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return;
		}
	}
}

public class UIStateToggleBtn : UIButton
{
	public string[] stateNames = new string[0];
	private int _state;

	public string StateName { get { return _state < stateNames.Length ? stateNames[_state] : null; } }

	public void SetToggleState(string stateName)
	{
		int i = Array.IndexOf(stateNames, stateName);
		if (i >= 0) _state = i;
	}

	protected override void Tapped()
	{
		if (stateNames.Length > 0) _state = (_state + 1) % stateNames.Length;
		base.Tapped();
	}
}

public class UIRadioBtn : UIButton
{
	private bool _value;

	// Setting it clears the other radio buttons under the same parent.
	public bool Value
	{
		get { return _value; }
		set
		{
			_value = value;
			if (!value) return;
			foreach (GameObject go in Engine.SceneObjects)
			{
				if (go == gameObject || go.transform.parent != transform.parent) continue;
				UIRadioBtn other = go.GetComponent<UIRadioBtn>();
				if (other != null) other._value = false;
			}
		}
	}

	protected override void Tapped()
	{
		Value = true;
		base.Tapped();
	}
}

public class UIBtnChangePanel : UIButton
{
	public enum ChangeType { BringIn, Dismiss }

	public ChangeType changeType;
	public string panel;

	protected override void Tapped()
	{
		if (changeType == ChangeType.BringIn) UIPanelManager.instance.BringIn(panel);
		else UIPanelManager.instance.Dismiss();
		base.Tapped();
	}
}

public class UIProgressBar : AutoSpriteControlBase
{
	/// <summary>
	/// Value is only stored in this stub and nothing is drawn, whereas the package's progress bar
	/// resizes its fill to match the value.
	/// </summary>
	public float Value { get; set; }
}

public class UISlider : AutoSpriteControlBase
{
}

public class UIScrollList : MonoBehaviour
{
	private float _scrollPosition;

	public float ScrollPosition
	{
		get { return _scrollPosition; }
		set { _scrollPosition = Math.Clamp(value, 0f, 1f); }
	}
}
