// Stand-in for the console runtime (Sce.PlayStation.Core): math and vertex types the game calls.
// The math computes real values; nothing here talks to a device.
using System;

namespace Sce.PlayStation.Core
{
	public struct Vector3
	{
		public float X, Y, Z;

		public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }

		public float Dot(Vector3 v) { return X * v.X + Y * v.Y + Z * v.Z; }

		public Vector3 Cross(Vector3 v) { return new Vector3(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X); }

		public Vector3 Normalize()
		{
			float len = (float)Math.Sqrt(Dot(this));
			return new Vector3(X / len, Y / len, Z / len);
		}
	}

	/// <summary>Column-major 4x4 matrix: M[c*4+r] is row r of column c; vectors are columns.</summary>
	public struct Matrix4
	{
		public float[] M;

		public static Matrix4 Ortho(float left, float right, float bottom, float top, float near, float far)
		{
			Matrix4 m = new Matrix4 { M = new float[16] };
			m.M[0] = 2 / (right - left);
			m.M[5] = 2 / (top - bottom);
			m.M[10] = -2 / (far - near);
			m.M[12] = -(right + left) / (right - left);
			m.M[13] = -(top + bottom) / (top - bottom);
			m.M[14] = -(far + near) / (far - near);
			m.M[15] = 1;
			return m;
		}

		/// <summary>View matrix of an eye at eye looking at center, with up as up.</summary>
		public static Matrix4 LookAt(Vector3 eye, Vector3 center, Vector3 up)
		{
			Vector3 f = (center - eye).Normalize();
			Vector3 s = f.Cross(up).Normalize();
			Vector3 u = s.Cross(f);
			Matrix4 m = new Matrix4 { M = new float[16] };
			m.M[0] = s.X; m.M[4] = s.Y; m.M[8] = s.Z;
			m.M[1] = u.X; m.M[5] = u.Y; m.M[9] = u.Z;
			m.M[2] = -f.X; m.M[6] = -f.Y; m.M[10] = -f.Z;
			m.M[12] = -s.Dot(eye);
			m.M[13] = -u.Dot(eye);
			m.M[14] = f.Dot(eye);
			m.M[15] = 1;
			return m;
		}

		public static Matrix4 operator *(Matrix4 a, Matrix4 b)
		{
			Matrix4 m = new Matrix4 { M = new float[16] };
			for (int c = 0; c < 4; c++)
				for (int r = 0; r < 4; r++)
					for (int k = 0; k < 4; k++)
						m.M[c * 4 + r] += a.M[k * 4 + r] * b.M[c * 4 + k];
			return m;
		}
	}

	public static class FMath
	{
		public static float Radians(float degrees) { return degrees * (float)Math.PI / 180.0f; }

		public static float Sin(float radians) { return (float)Math.Sin(radians); }

		public static float Cos(float radians) { return (float)Math.Cos(radians); }
	}

	public struct Short2
	{
		public short X, Y;

		public Short2(short x, short y) { X = x; Y = y; }
	}

	/// <summary>Four bytes read as normalized 0.0-1.0 values.</summary>
	public struct UByte4N
	{
		public byte R, G, B, A;

		public UByte4N(float r, float g, float b, float a)
		{
			R = ToByte(r); G = ToByte(g); B = ToByte(b); A = ToByte(a);
		}

		static byte ToByte(float v) { return (byte)Math.Round(Math.Clamp(v, 0.0f, 1.0f) * 255.0f); }
	}
}

namespace Sce.PlayStation.Core.Imaging
{
	// Named only in the game's using lines.
	internal static class Placeholder { }
}

namespace Sce.PlayStation.Core.Vsh
{
	// Named only in the game's using lines.
	internal static class Placeholder { }
}
