using System;

namespace BelreRia
{
	/// <summary>
	/// Struct to hold a range of value.
	/// </summary>
	public struct Range
	{
		public Range( int start, int end )
		{
			Start = start;
			End = end;
			Active = false;
			// Only a range narrower than 0–255 is active: (0,255) stays inactive, (10,255) becomes
			// active.
			if ( Start > 0 || End < 255 )
				Active = true;
		}

		/// <summary>
		/// Check if a given value is within range.
		/// </summary>
		/// <param name="nValue">value to check</param>
		public bool Check( int nValue )
		{
			// Both ends are inclusive; if Start exceeds End, every value is rejected.
			if ( nValue < Start || nValue > End )
				return false;

			return true;
		}

		private int Start;
		private int End;
		public bool Active;
	}


}
