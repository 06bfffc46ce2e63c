// Stand-in for the EZ GUI sprite/UI package: menu panels and the panel manager that brings them in
// and dismisses them. Not the package's code.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION { Forwards, Backwards, MENU_LEFT, MENU_RIGHT }

	public static UIPanelManager instance;

	private bool _settled;

	public UIPanel CurrentPanel { get; private set; }

	private void Awake()
	{
		instance = this;
	}

	// Every panel stays active through the first frame; then only the first one stays.
	private void LateUpdate()
	{
		if (_settled) return;
		_settled = true;
		List<UIPanel> panels = Panels();
		for (int i = 1; i < panels.Count; i++) panels[i].gameObject.SetActiveRecursively(false);
		if (panels.Count > 0) CurrentPanel = panels[0];
	}

	public void BringIn(string panelName)
	{
		foreach (UIPanel panel in Panels())
		{
			if (panel.gameObject.name != panelName) continue;
			if (CurrentPanel != null) CurrentPanel.gameObject.SetActiveRecursively(false);
			panel.gameObject.SetActiveRecursively(true);
			CurrentPanel = panel;
			return;
		}
	}

	public void BringIn(string panelName, MENU_DIRECTION dir) { BringIn(panelName); }

	public void Dismiss()
	{
		if (CurrentPanel != null) CurrentPanel.gameObject.SetActiveRecursively(false);
		CurrentPanel = null;
	}

	public void Dismiss(MENU_DIRECTION dir) { Dismiss(); }

	// The children that carry a UIPanel, in the scene's creation order.
	private List<UIPanel> Panels()
	{
		List<UIPanel> panels = new List<UIPanel>();
		foreach (GameObject go in Engine.SceneObjects)
		{
			if (go.transform.parent != transform) continue;
			UIPanel panel = go.GetComponent<UIPanel>();
			if (panel != null) panels.Add(panel);
		}
		return panels;
	}
}
