namespace BelreRia
{
	/// <summary>
	/// How an image fades into the blend; the values follow the items of AlphaBlending's
	/// transition combo boxes ("Standard", "Left", "Right", "Top", "Bottom", "Rectangular", "Circular").
	/// </summary>
	public enum enTransitionType
	{
		None = 0,
		Left = 1,
		Right = 2,
		Top = 3,
		Bottom = 4,
		Rectangular = 5,
		Circular = 6
	}
}
