namespace System3x3
{
	/// <summary>
	/// A column of three doubles for Matrix3x3; index 0, 1, 2 are x, y, z.
	/// </summary>
	public class Vector3
	{
		private double[] _values = new double[3];

		public Vector3()
		{
		}

		public Vector3(double x, double y, double z)
		{
			_values[0] = x;
			_values[1] = y;
			_values[2] = z;
		}

		public double this[int index]
		{
			get { return _values[index]; }
			set { _values[index] = value; }
		}

		public double x
		{
			get { return _values[0]; }
		}

		public double y
		{
			get { return _values[1]; }
		}

		public double z
		{
			get { return _values[2]; }
		}
	}
}
