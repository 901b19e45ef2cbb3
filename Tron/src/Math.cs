using System;
using Microsoft.DirectX;

namespace Tron
{
	public class Math
	{
		#region Matrix
			//Creates a new Matrix from the three input axes
		public static Matrix MatrixAxes (Vector3 xAxis, Vector3 yAxis, Vector3 zAxis)
		{
			// Each axis becomes a row, mapping unit X, Y and Z onto them; the zero fourth row adds
			// no translation.
			return new Matrix ( )
			{
				M11 = xAxis.X, M12 = xAxis.Y, M13 = xAxis.Z, M14 = 0.0f,
				M21 = yAxis.X, M22 = yAxis.Y, M23 = yAxis.Z, M24 = 0.0f,
				M31 = zAxis.X, M32 = zAxis.Y, M33 = zAxis.Z, M34 = 0.0f,
				M41 = 0.0f, M42 = 0.0f, M43 = 0.0f, M44 = 1.0f
			};
		}
		//Converts a 4x4 matrix to 2x2 matrix for use with normal mapping (just converts a few of the elements)
		public static Matrix MatrixToTex2DMatrix (Matrix matrix)
		{
			// Takes rows and columns 1, 2 and 4, so X, Y and translation survive in a 3x3 form.
			return new Matrix ( )
			{
				M11 = matrix.M11, M12 = matrix.M12, M13 = matrix.M14, M14 = 0.0f,
				M21 = matrix.M21, M22 = matrix.M22, M23 = matrix.M24, M24 = 0.0f,
				M31 = matrix.M41, M32 = matrix.M42, M33 = matrix.M44, M34 = 0.0f,
				M41 = 0.0f, M42 = 0.0f, M43 = 0.0f, M44 = 1.0f
			};
		}
		#endregion
	}
}
