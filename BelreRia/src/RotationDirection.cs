namespace BelreRia
{
	/// <summary>
	/// The way ImageProc.Rotate turns a picture.
	/// </summary>
	public enum RotationDirection
	{
		rotClockwise,
		rotCounterClockwise
	}
}
