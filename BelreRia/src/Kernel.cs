namespace BelreRia
{
	/// <summary>
	/// 3x3 convolution kernel. FillArrays turns each weight into a lookup table (acXY[i] = weight * i, rounded)
	/// that the filters index with a channel byte.
	/// </summary>
	public class Kernel
	{
		#region fields
		public int[] ac11 = new int[256];
		public int[] ac12 = new int[256];
		public int[] ac13 = new int[256];
		public int[] ac21 = new int[256];
		public int[] ac22 = new int[256];
		public int[] ac23 = new int[256];
		public int[] ac31 = new int[256];
		public int[] ac32 = new int[256];
		public int[] ac33 = new int[256];

		/// <summary>
		/// Channels FilterCustom processes.
		/// </summary>
		public bool red = true;
		public bool green = true;
		public bool blue = true;

		private float[] arWeights = new float[9];
		private float fFactor = 1;
		private int nOffset = 0;
		#endregion

		public Kernel()
		{
		}

		/// <summary>
		/// Sets the nine weights, row by row.
		/// </summary>
		public void SetMatrix(float m11, float m12, float m13, float m21, float m22, float m23, float m31, float m32, float m33)
		{
			arWeights = new float[] { m11, m12, m13, m21, m22, m23, m31, m32, m33 };
		}

		/// <summary>
		/// Sets all nine weights to nValue.
		/// </summary>
		public void FillAll(int nValue)
		{
			for (int i = 0; i < 9; i++)
				arWeights[i] = nValue;
		}

		/// <summary>
		/// Builds the lookup tables from the weights.
		/// </summary>
		public void FillArrays()
		{
			int[][] arTables = { ac11, ac12, ac13, ac21, ac22, ac23, ac31, ac32, ac33 };
			for (int k = 0; k < 9; k++)
				for (int i = 0; i < 256; i++)
					arTables[k][i] = (int)System.Math.Round(arWeights[k] * i);
		}

		#region properties
		/// <summary>
		/// The centre weight.
		/// </summary>
		public int Pixel
		{
			get { return (int)arWeights[4]; }
			set { arWeights[4] = value; }
		}

		/// <summary>
		/// Divisor of the weighted sum; the filters refuse 0.
		/// </summary>
		public float Factor
		{
			get { return fFactor; }
			set { fFactor = value; }
		}

		/// <summary>
		/// Added to the divided sum.
		/// </summary>
		public int Offset
		{
			get { return nOffset; }
			set { nOffset = value; }
		}
		#endregion
	}
}
