namespace BelreRia
{
	/// <summary>
	/// Kind of rotation passed to ImageProc.Rotate, which does not read it.
	/// </summary>
	public enum RotationType
	{
		rotNormal
	}
}
