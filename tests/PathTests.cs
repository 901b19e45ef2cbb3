/*
 * Checks how Camera and Object follow named key-frame paths, with straight interpolation, cubic
 * Bézier curves and holding after the end, plus Object.LookAt's basis and the Tron.Math matrix
 * builders. Key makes a key frame with only type and time set; AssertNear compares vectors to four
 * decimals.
 */
using Microsoft.DirectX;
using Tron;
using Xunit;

namespace Tests
{
	[Collection("Demo")]
	public class PathTests
	{
		static void AssertNear(Vector3 expected, Vector3 actual)
		{
			Assert.Equal(expected.X, actual.X, 4);
			Assert.Equal(expected.Y, actual.Y, 4);
			Assert.Equal(expected.Z, actual.Z, 4);
		}

		static KeyFrame Key(int type, float time)
		{
			KeyFrame key = new KeyFrame();
			key.Type = type;
			key.Time = time;
			return key;
		}

		[Fact]
		public void Camera_follows_normal_curve_and_pass_keys()
		{
			Camera camera = new Camera();
			camera.CreatePath("P");
			KeyFrame key = Key(KeyFrame.NORMAL_TYPE, 2);
			key.LookAtStart = new Vector3(0, 0, 1);
			camera.AddKeyFrame("P", key);
			key = Key(KeyFrame.NORMAL_TYPE, 6.5f);
			key.Translation = new Vector3(4, 8, 0);
			key.LookAtEnd = new Vector3(0, 0, 9);
			camera.AddKeyFrame("P", key);
			key = Key(KeyFrame.CURVE_TYPE, 10);
			key.CurveRunTime = 4.5f;
			key.P2 = new Vector3(0, 4, 0);
			key.P3 = new Vector3(4, 4, 0);
			key.P4 = new Vector3(4, 0, 0);
			key.LookAtEnd = new Vector3(2, 0, 0);
			camera.AddKeyFrame("P", key);
			camera.AddKeyFrame("P", Key(KeyFrame.PASS_TYPE, 20));

			// 3.125 is 0.25 of the way through 2–6.5: position 0.25 × (4, 8, 0) = (1, 2, 0),
			// look-at z 1 + 0.25 × (9 − 1) = 3.
			camera.FollowPath(3.125f, "P");
			AssertNear(new Vector3(1, 2, 0), camera.Position);
			AssertNear(new Vector3(0, 0, 3), camera.LookAt);
			AssertNear(new Vector3(0, 1, 0), camera.Up);
			Assert.False(camera.UserControled);

			// 12.25 is halfway through the 4.5 s curve from 10; with the origin as start point the
			// Bézier midpoint (P1 + 3·P2 + 3·P3 + P4) / 8 is (2, 3, 0), and the look-at is half of
			// (2, 0, 0).
			camera.FollowPath(12.25f, "P");
			AssertNear(new Vector3(2, 3, 0), camera.Position);
			AssertNear(new Vector3(1, 0, 0), camera.LookAt);

			// After the curve ends at 14.5, and past the pass key at 20, the position stays put
			// rather than moving to P4.
			camera.FollowPath(15, "P");
			AssertNear(new Vector3(2, 3, 0), camera.Position);
			camera.FollowPath(21, "P");
			AssertNear(new Vector3(2, 3, 0), camera.Position);
		}

		[Fact]
		public void Object_interpolates_straight_keys_holds_the_last_and_follows_curved_keys()
		{
			Object thing = new Object();
			thing.Size = new Vector3(1, 1, 1);
			thing.CreatePath("STRAIGHT");
			thing.AddKeyFrame("STRAIGHT", Key(KeyFrameType.Straight, 10));
			KeyFrame key = Key(KeyFrameType.Straight, 20.5f);
			key.RotationZ = 90;
			key.RotationY = 180;
			key.Translation = new Vector3(10, 0, 0);
			thing.AddKeyFrame("STRAIGHT", key);

			// 15.25 is halfway through 10–20.5: translation (5, 0, 0), Z 45°, Y 90°, combined as Y
			// rotation, then Z, then translation.
			Matrix world = thing.FollowPath(15.25f, "STRAIGHT");
			AssertNear(new Vector3(5, 0, 0), thing.Position);
			Assert.Equal(Matrix.RotationY(Engine.DegToRad(90)) * Matrix.RotationZ(Engine.DegToRad(45)) * Matrix.Translation(5, 0, 0), world);
			world = thing.FollowPath(25, "STRAIGHT");
			AssertNear(new Vector3(10, 0, 0), thing.Position);
			Assert.Equal(Matrix.RotationY(Engine.DegToRad(180)) * Matrix.RotationZ(Engine.DegToRad(90)) * Matrix.Translation(10, 0, 0), world);

			thing.CreatePath("CURVED");
			key = Key(KeyFrameType.Curved, 0);
			key.CurveRunTime = 2.5f;
			key.P2 = new Vector3(0, 4, 0);
			key.P3 = new Vector3(4, 4, 0);
			key.P4 = new Vector3(4, 0, 0);
			thing.AddKeyFrame("CURVED", key);
			// 1.25 is half of the 2.5 s run, giving the same midpoint (2, 3, 0) and a
			// translation-only world.
			world = thing.FollowPath(1.25f, "CURVED");
			AssertNear(new Vector3(2, 3, 0), thing.Position);
			Assert.Equal(Matrix.Translation(2, 3, 0), world);
		}

		[Fact]
		public void Object_LookAt_gives_an_orthonormal_basis_facing_the_target()
		{
			Object thing = new Object();
			thing.Position = new Vector3(1, 1, 1);

			Matrix m = thing.LookAt(new Vector3(4, 5, 1));

			Vector3 x = new Vector3(m.M11, m.M12, m.M13), y = new Vector3(m.M21, m.M22, m.M23), z = new Vector3(m.M31, m.M32, m.M33);
			// The target lies (3, 4, 0) away, length 5, so its direction is (0.6, 0.8, 0); the
			// third row points the opposite way, and all rows are unit length and mutually
			// perpendicular.
			AssertNear(new Vector3(-0.6f, -0.8f, 0), z);
			Assert.Equal(1, Vector3.Dot(x, x), 4);
			Assert.Equal(1, Vector3.Dot(y, y), 4);
			Assert.Equal(0, Vector3.Dot(x, y), 4);
			Assert.Equal(0, Vector3.Dot(x, z), 4);
			Assert.Equal(0, Vector3.Dot(y, z), 4);
			Assert.Equal(1, m.M44);
		}

		[Fact]
		public void Math_builds_a_matrix_from_axes_and_a_texture_matrix_from_a_transform()
		{
			Matrix axes = Tron.Math.MatrixAxes(new Vector3(1, 2, 3), new Vector3(4, 5, 6), new Vector3(7, 8, 9));
			Assert.Equal(new float[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 0, 1 }, new float[] { axes.M11, axes.M12, axes.M13, axes.M21, axes.M22, axes.M23, axes.M31, axes.M32, axes.M33, axes.M43, axes.M44 });

			Matrix texture = Tron.Math.MatrixToTex2DMatrix(Matrix.Scaling(2, 3, 4) * Matrix.Translation(0.5f, 0.25f, 7));
			// The x/y scale block is kept, the x/y offset (0.5, 0.25) moves into the third row and
			// M33 becomes 1; z scale 4 and z offset 7 are dropped.
			Assert.Equal(new float[] { 2, 0, 0, 0, 3, 0, 0.5f, 0.25f, 1 }, new float[] { texture.M11, texture.M12, texture.M13, texture.M21, texture.M22, texture.M23, texture.M31, texture.M32, texture.M33 });
		}
	}
}
