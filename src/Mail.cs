using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows its messages one after another on the SpriteText of its object, each for about 3 seconds
/// of game time, and hides the text while none waits. SendMail may be called from any thread.
/// </summary>
public class Mail : MonoBehaviour
{
	private const float ShowTime = 3f;

	private readonly object _lock = new object();
	private readonly Queue<string> _queue = new Queue<string>();
	private SpriteText _text;
	private float _timeLeft;

	void Start()
	{
		_text = GetComponent<SpriteText>();
		_text.Hide(true);
	}

	void Update()
	{
		if (_timeLeft > 0)
		{
			_timeLeft -= Time.deltaTime;
			if (_timeLeft > 0)
			{
				return;
			}
		}

		string message = null;
		lock (_lock)
		{
			if (_queue.Count > 0)
			{
				message = _queue.Dequeue();
			}
		}

		if (message != null)
		{
			_text.Text = message;
			_text.Hide(false);
			_timeLeft = ShowTime;
		}
		else if (!_text.IsHidden())
		{
			_text.Hide(true);
		}
	}

	public void SendMail(string text)
	{
		lock (_lock)
		{
			_queue.Enqueue(text);
		}
	}
}
