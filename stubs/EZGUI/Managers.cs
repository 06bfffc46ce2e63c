// Stand-in for the EZ GUI sprite/UI package: the UI manager's camera list and the sprite manager
// that sprites are registered with. Not the package's code.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EZCameraSettings
{
	public Camera camera;
	public int mask;
	public float rayDepth;
}

public class UIManager : MonoBehaviour
{
	public static UIManager instance;

	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];

	private void Awake()
	{
		instance = this;
	}

	public void AddCamera(Camera cam, int mask, float depth, int index)
	{
		List<EZCameraSettings> cameras = new List<EZCameraSettings>(uiCameras);
		EZCameraSettings settings = new EZCameraSettings();
		settings.camera = cam;
		settings.mask = mask;
		settings.rayDepth = depth;
		cameras.Insert(Math.Clamp(index, 0, cameras.Count), settings);
		uiCameras = cameras.ToArray();
	}

	public void RemoveCamera(int index)
	{
		if (index < 0 || index >= uiCameras.Length) return;
		List<EZCameraSettings> cameras = new List<EZCameraSettings>(uiCameras);
		cameras.RemoveAt(index);
		uiCameras = cameras.ToArray();
	}
}

public class SpriteManager : MonoBehaviour
{
	public void AddSprite(GameObject go)
	{
		SpriteBase sprite = go.GetComponent<SpriteBase>();
		if (sprite != null) AddSprite(sprite);
	}

	/// <summary>
	/// In this stub, adding only marks the sprite as managed and records its manager. No shared
	/// mesh is built, unlike the package's SpriteManager, which draws its sprites together.
	/// </summary>
	public void AddSprite(SpriteBase sprite)
	{
		sprite.Managed = true;
		sprite.manager = this;
	}

	public void RemoveSprite(SpriteBase sprite)
	{
		if (sprite.manager != this) return;
		sprite.Managed = false;
		sprite.manager = null;
	}
}
