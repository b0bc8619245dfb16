namespace BelreRia
{
	/// <summary>
	/// The operations ImageProc.Arithmetic applies where two images overlap.
	/// </summary>
	public enum enArithmeticOperation
	{
		Add,
		Substract,
		Lightest,
		Darkest,
		Difference,
		Average,
		OR,
		AND,
		Multiply
	}
}
