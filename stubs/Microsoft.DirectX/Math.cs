// Stand-in for Managed DirectX 1.1: the vector and matrix math that the project calls, in
// Direct3D's row-vector convention (a point is transformed as v * M, translation in row 4).
// Degenerate input such as a zero vector gives NaN, never an exception.
using System;
using System.IO;

namespace Microsoft.DirectX
{
	public struct Vector2
	{
		public float X;
		public float Y;

		public Vector2(float x, float y)
		{
			X = x;
			Y = y;
		}
	}

	public struct Vector3
	{
		public float X;
		public float Y;
		public float Z;

		public Vector3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
		}

		public static Vector3 operator *(Vector3 v, float f)
		{
			return new Vector3(v.X * f, v.Y * f, v.Z * f);
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
		}

		public static Vector3 Normalize(Vector3 v)
		{
			float length = (float)System.Math.Sqrt(Dot(v, v));
			return new Vector3(v.X / length, v.Y / length, v.Z / length);
		}

		public override string ToString()
		{
			return X + ", " + Y + ", " + Z;
		}
	}

	public struct Matrix
	{
		public float M11, M12, M13, M14;
		public float M21, M22, M23, M24;
		public float M31, M32, M33, M34;
		public float M41, M42, M43, M44;

		public static Matrix Identity
		{
			get { return new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 }; }
		}

		public static Matrix operator *(Matrix a, Matrix b)
		{
			float[,] x = a.ToArray(), y = b.ToArray(), r = new float[4, 4];
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					for (int k = 0; k < 4; k++)
						r[i, j] += x[i, k] * y[k, j];
			return FromArray(r);
		}

		public static Matrix Translation(Vector3 v)
		{
			return Translation(v.X, v.Y, v.Z);
		}

		public static Matrix Translation(float x, float y, float z)
		{
			Matrix m = Identity;
			m.M41 = x;
			m.M42 = y;
			m.M43 = z;
			return m;
		}

		public static Matrix Scaling(Vector3 v)
		{
			return Scaling(v.X, v.Y, v.Z);
		}

		public static Matrix Scaling(float x, float y, float z)
		{
			return new Matrix { M11 = x, M22 = y, M33 = z, M44 = 1 };
		}

		public static Matrix RotationX(float angle)
		{
			float c = (float)System.Math.Cos(angle), s = (float)System.Math.Sin(angle);
			return new Matrix { M11 = 1, M22 = c, M23 = s, M32 = -s, M33 = c, M44 = 1 };
		}

		public static Matrix RotationY(float angle)
		{
			float c = (float)System.Math.Cos(angle), s = (float)System.Math.Sin(angle);
			return new Matrix { M11 = c, M13 = -s, M22 = 1, M31 = s, M33 = c, M44 = 1 };
		}

		public static Matrix RotationZ(float angle)
		{
			float c = (float)System.Math.Cos(angle), s = (float)System.Math.Sin(angle);
			return new Matrix { M11 = c, M12 = s, M21 = -s, M22 = c, M33 = 1, M44 = 1 };
		}

		// View matrix of an eye at 'eye' looking at 'at', left-handed.
		public static Matrix LookAtLH(Vector3 eye, Vector3 at, Vector3 up)
		{
			Vector3 z = Vector3.Normalize(at - eye);
			Vector3 x = Vector3.Normalize(Vector3.Cross(up, z));
			Vector3 y = Vector3.Cross(z, x);
			return new Matrix
			{
				M11 = x.X, M12 = y.X, M13 = z.X,
				M21 = x.Y, M22 = y.Y, M23 = z.Y,
				M31 = x.Z, M32 = y.Z, M33 = z.Z,
				M41 = -Vector3.Dot(x, eye), M42 = -Vector3.Dot(y, eye), M43 = -Vector3.Dot(z, eye), M44 = 1
			};
		}

		public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float znearPlane, float zfarPlane)
		{
			float yScale = 1.0f / (float)System.Math.Tan(fieldOfViewY / 2);
			float depth = zfarPlane / (zfarPlane - znearPlane);
			return new Matrix
			{
				M11 = yScale / aspectRatio, M22 = yScale,
				M33 = depth, M34 = 1, M43 = -znearPlane * depth
			};
		}

		float[,] ToArray()
		{
			return new float[,] { { M11, M12, M13, M14 }, { M21, M22, M23, M24 }, { M31, M32, M33, M34 }, { M41, M42, M43, M44 } };
		}

		static Matrix FromArray(float[,] r)
		{
			return new Matrix
			{
				M11 = r[0, 0], M12 = r[0, 1], M13 = r[0, 2], M14 = r[0, 3],
				M21 = r[1, 0], M22 = r[1, 1], M23 = r[1, 2], M24 = r[1, 3],
				M31 = r[2, 0], M32 = r[2, 1], M33 = r[2, 2], M34 = r[2, 3],
				M41 = r[3, 0], M42 = r[3, 1], M43 = r[3, 2], M44 = r[3, 3]
			};
		}
	}

	/// <summary>
	/// The bytes of a locked buffer.
	/// </summary>
	public class GraphicsStream : MemoryStream
	{
		public GraphicsStream(byte[] data) : base(data, false)
		{
		}
	}
}
