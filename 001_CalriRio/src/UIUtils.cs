using UnityEngine;

public static class UIUtils
{
	/// <summary>
	/// Sizes the widget to its content, then scales it to the height keeping the aspect.
	/// </summary>
	public static void MakePixelPerfectFixHeight(UIWidget widget, int height)
	{
		widget.MakePixelPerfect();

		if (widget.height > 0)
		{
			widget.width = Mathf.RoundToInt(widget.width * (float)height / widget.height);
		}
		widget.height = height;
	}

	/// <summary>
	/// Sizes the widget to its content, then scales it to the width keeping the aspect.
	/// </summary>
	public static void MakePixelPerfectFixWidth(UIWidget widget, int width)
	{
		widget.MakePixelPerfect();

		if (widget.width > 0)
		{
			widget.height = Mathf.RoundToInt(widget.height * (float)width / widget.width);
		}
		widget.width = width;
	}
}
