/*
 * Holds one queued single-button popup: its title, content and confirm action, all set once in the
 * constructor.
 */
using System;
using UnityEngine;

public class PopupItem
{
	public PopupItem(string title, string content, Action ok)
	{
		Title = title;
		Content = content;
		OkAction = ok;
	}

	public string Title{get; private set;}
	public string Content{get; private set;}
	public Action OkAction{get; private set;}
}
