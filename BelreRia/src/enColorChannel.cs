namespace BelreRia
{
	/// <summary>
	/// The channel an arithmetic operation combines; Gray combines all three.
	/// </summary>
	public enum enColorChannel
	{
		Gray,
		Red,
		Green,
		Blue
	}
}
