// Stand-in for the EZ GUI sprite/UI package: sprites (SpriteBase, PackedSprite), their UV animations
// and the animation pump, and SpriteText labels. Not the package's code.
using System.Collections.Generic;
using UnityEngine;

public class UVAnimation
{
	public string name;
	public int index;
	public float length;
	public bool loop;

	public UVAnimation(string name, int index, float length, bool loop)
	{
		this.name = name;
		this.index = index;
		this.length = length;
		this.loop = loop;
	}
}

public class SpriteBase : MonoBehaviour
{
	public delegate void AnimCompleteDelegate(SpriteBase sprite);

	public float width, height;
	public Color color = new Color(1, 1, 1, 1);
	public int drawLayer;
	public SpriteManager manager;
	public UVAnimation[] animations = new UVAnimation[0];

	private bool _hidden;
	private UVAnimation _curAnim;
	private bool _playing;
	private float _animTime;
	private AnimCompleteDelegate _animComplete;

	// The pump advances the sprites of every active scene object by the frame's scaled delta.
	static SpriteBase()
	{
		Engine.AnimationPump += dt =>
		{
			foreach (GameObject go in new List<GameObject>(Engine.SceneObjects))
			{
				if (!go.active) continue;
				SpriteBase sprite = go.GetComponent<SpriteBase>();
				if (sprite != null) sprite.Advance(dt);
			}
		};
	}

	public Color Color { get { return color; } set { color = value; } }
	public void SetColor(Color c) { color = c; }
	/// <summary>
	/// Hide only records a flag in this stub, and nothing is drawn here. The package's Hide turns
	/// the sprite's rendering off.
	/// </summary>
	public void Hide(bool tf) { _hidden = tf; }
	public bool IsHidden() { return _hidden; }
	public void SetDrawLayer(int layer) { drawLayer = layer; }
	public bool Managed { get; set; }

	public void PlayAnim(string name)
	{
		foreach (UVAnimation anim in animations)
			if (anim.name == name) { Play(anim); return; }
	}

	public void PlayAnim(int index)
	{
		if (index >= 0 && index < animations.Length) Play(animations[index]);
	}

	public void StopAnim() { _playing = false; }
	public UVAnimation GetCurAnim() { return _curAnim; }
	public void SetAnimCompleteDelegate(AnimCompleteDelegate del) { _animComplete = del; }

	private void Play(UVAnimation anim)
	{
		_curAnim = anim;
		_animTime = 0;
		_playing = true;
	}

	/// <summary>
	/// Only elapsed time is counted in this stub, and no frame is ever swapped on the sprite. A
	/// one-shot animation ends once its length has passed: with a length of 1 and frames of 0.4, it
	/// completes on the third advance, at 1.2, and the delegate is called then.
	/// </summary>
	private void Advance(float dt)
	{
		if (!_playing || _curAnim.loop) return;
		_animTime += dt;
		if (_animTime < _curAnim.length) return;
		_playing = false;
		if (_animComplete != null) _animComplete(this);
	}
}

public class PackedSprite : SpriteBase
{
}

public class SpriteText : MonoBehaviour
{
	private bool _hidden;

	public string Text = "";
	public Color Color = new Color(1, 1, 1, 1);
	public void Hide(bool tf) { _hidden = tf; }
	public bool IsHidden() { return _hidden; }
}
