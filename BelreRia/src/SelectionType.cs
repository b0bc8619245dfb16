using System;

namespace BelreRia
{
	/// <summary>
	/// Kind of a Selection. Rect, Rectangle and RectType are three names of the same rectangle.
	/// </summary>
	public enum SelectionType
	{
		Rectangle = 0,
		Rect = 0,
		RectType = 0,
		Free = 1
	}
}
