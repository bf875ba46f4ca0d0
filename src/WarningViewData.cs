/*
 * Plain holder for a warning's title and text and the callbacks to run on accept and decline.
 */
using System;

public class WarningViewData
{
	public string title;

	public string text;

	public Action accept;

	public Action decline;

	public WarningViewData()
	{
	}

	public WarningViewData(string title, string text, Action accept, Action decline)
	{
		this.title = title;
		this.text = text;
		this.accept = accept;
		this.decline = decline;
	}
}
