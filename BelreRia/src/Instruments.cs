using System;

namespace BelreRia
{
	/// <summary>
	/// The tool palette's instruments; MainForm.ActiveInstrument holds the one in use.
	/// </summary>
	public enum Instruments
	{
		Pointer,
		Zoom,
		Lens,
		Fill,
		ColorReplacer,
		Calendar,
		Text,
		Dropper,
		Brush,
		RectangleSelection,
		FreeHandSelection
	}
}
