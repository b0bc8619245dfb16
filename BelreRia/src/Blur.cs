using System;
using System.Drawing.Imaging;

namespace BelreRia
{
	// -- For Blur Type of operations:
	// -- We need an array of ints containing the weights that need to be assigned to each individual element
	// --  in the kernel
	// -- We need the width and height, but the width and h eigth must always match in our case
	public class CustomKernel
	{
		/// <summary>
		/// The kernel is read row by row: Optimize uses the width as the row stride of Matrix.
		/// </summary>
		protected int nKernelWidth;
		protected int nKernelHeight;
        private long lFactor;
		private int nOffset;
		private bool red;
		private bool green;
		private bool blue;
		private bool bRecursive;
		protected int[] arKernel;

        public CustomKernel()
		{
			nKernelWidth = 0;
			nKernelHeight = 0;
		}

        /// <summary>
		/// This algorithm is a simple optimization to find the smallest possible size of the matrix intended. 
        /// It removes all 0 entries from the boundaries of the Matrix so that for the purpose of processing 
        /// we do not waste time with these covered entries. This improves considerably the speed of the 
        /// operations. As this function needs to go over the kernel essentially once, we do not expect it 
        /// to cause slow down by itself.
        /// </summary>
		public void Optimize()
		{
			// Bounds start inverted so the first non-zero entry sets all four of them.
			int LeftMax = nKernelWidth - 1;
			int RightMin = 0;
			int TopMax = nKernelHeight - 1;
			int BottomMin = 0;

			for (int j = 0; j < nKernelHeight; ++j)
				for (int i = 0; i < nKernelWidth; ++i)
				{
					// Row stride is nKernelWidth.
					if (arKernel[j * nKernelWidth + i] != 0)
					{
						if (i < LeftMax)
							LeftMax = i;
						if (i > RightMin)
							RightMin = i;
						if (j < TopMax)
							TopMax = j;
						if (j > BottomMin)
							BottomMin = j;
					}
				}

			// Make symettric about horizontal middle of kernel
			if (LeftMax > nKernelWidth - 1 - RightMin)
			{
				LeftMax = nKernelWidth - 1 - RightMin;
			}
			else
			{
				RightMin = nKernelWidth - 1 - LeftMax;
			}

			// Make symettric about vertical middle of kernel
			if (TopMax > nKernelHeight - 1 - BottomMin)
			{
				TopMax = nKernelHeight - 1 - BottomMin;
			}
			else
			{
				BottomMin = nKernelHeight - 1 - TopMax;
			}


			int n = 0;
			// Compacts in place from the start of the array. Each write index is never past its
			// read index, so no unread entry is overwritten. Entries beyond the new size are left
			// as they were.
			for (int j = TopMax; j <= BottomMin; ++j)
				for (int i = LeftMax; i <= RightMin; ++i)
				{
					arKernel[n++] = arKernel[j * nKernelWidth + i];
				}

			// With an all-zero kernel of width 3 or more the bounds cross, and the size clamps to
			// 0.
			nKernelWidth = Math.Max(RightMin - LeftMax + 1, 0);
			nKernelHeight = Math.Max(BottomMin - TopMax + 1, 0);
		}

		public int KernelWidth
		{
			get
			{
				return nKernelWidth;
			}
			set
			{
				nKernelWidth = value;
			}
		}

		public int KernelHeight
		{
			get
			{
				return nKernelHeight;
			}
			set
			{
				nKernelHeight = value;
			}
		}

		public int[] Matrix
		{
			get
			{
				return arKernel;
			}
			set
			{
				arKernel = value;
			}
		}

		public long Factor
		{
			get
			{
				return lFactor;
			}
			set
			{
				lFactor = value;
			}
		}

		public int Offset
		{
			get
			{
				return nOffset;
			}
			set
			{
				nOffset = value;
			}
		}

		public bool Red
		{
			get
			{
				return red;
			}
			set
			{
				red = value;
			}
		}

		public bool Green
		{
			get
			{
				return green;
			}
			set
			{
				green = value;
			}
		}

		public bool Blue
		{
			get
			{
				return blue;
			}
			set
			{
				blue = value;
			}
		}

		/// <summary>
		/// Only applies when the width or height is 1, i.e. the kernel is one-dimensional.
		/// </summary>
		public bool Recursive
		{
			// Only applies if kernel is 1 dimensonal i.e either width = 1 or height = 1
			// Indicates whether kernel result can be stored back into same array it was read from
			get
			{
				return bRecursive;
			}
			set
			{
				bRecursive = value;
			}
		}
	}		// End - Class - CustomKernel

	// From the Headers of the Implementation
	// Needs to be a value type because we want to store an array of
	// these as the History of the process
	internal struct LineKernel
	{
		/// <summary>
		/// 64-bit accumulators give headroom for sums of weighted channel values.
		/// </summary>
		public long SumR;
		public long SumG;
		public long SumB;

		public void ClearSum()
		{
			SumR = 0;
			SumG = 0;
			SumB = 0;
		}
	}		// End-Struct
}		// End - Namespace - BelreRia
