using System;

namespace BelreRia
{
	/// <summary>
	/// How FloodFiller walks the area: Linear fills it row span by row span.
	/// </summary>
	public enum FloodFillStyle
	{
		Linear
	}
}
