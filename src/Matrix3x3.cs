using System;

namespace System3x3
{
	/// <summary>
	/// A 3x3 matrix of doubles, indexed [row, col], that solves m·x = b.
	/// </summary>
	public class Matrix3x3
	{
		private double[,] _values = new double[3, 3];

		public double this[int row, int col]
		{
			get { return _values[row, col]; }
			set { _values[row, col] = value; }
		}

		/// <summary>
		/// Gaussian elimination with partial pivoting on copies, so m and b are left as they are. For
		/// example, rows (1,0,0), (0,2,0), (0,0,4) and b (1,2,4) give x (1,1,1).
		/// </summary>
		public static void SolveEquations(out Vector3 x, Matrix3x3 m, Vector3 b)
		{
			var a = (double[,])m._values.Clone();
			var r = new double[] { b[0], b[1], b[2] };

			for (int col = 0; col < 3; col++)
			{
				// The row with the largest value in this column becomes the pivot row.
				int pivot = col;
				for (int row = col + 1; row < 3; row++)
				{
					if (Math.Abs(a[row, col]) > Math.Abs(a[pivot, col]))
					{
						pivot = row;
					}
				}
				for (int k = 0; k < 3; k++)
				{
					double t = a[col, k];
					a[col, k] = a[pivot, k];
					a[pivot, k] = t;
				}
				double tr = r[col];
				r[col] = r[pivot];
				r[pivot] = tr;

				for (int row = col + 1; row < 3; row++)
				{
					double f = a[row, col] / a[col, col];
					for (int k = col; k < 3; k++)
					{
						a[row, k] -= f * a[col, k];
					}
					r[row] -= f * r[col];
				}
			}

			x = new Vector3();
			for (int row = 2; row >= 0; row--)
			{
				double sum = r[row];
				for (int k = row + 1; k < 3; k++)
				{
					sum -= a[row, k] * x[k];
				}
				x[row] = sum / a[row, row];
			}
		}
	}
}
