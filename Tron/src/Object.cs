using System;
using System.Collections;
using Microsoft.DirectX;

namespace Tron
{
	/// <summary>
	/// Base for moving things: holds position, size and world matrix, plus named keyframe paths
	/// stored as lists of KeyFrame.
	/// </summary>
	public class Object
	{
		#region Declarations
		protected Vector3 m_Position;
		protected Vector3 m_Direction;
		protected Vector3 m_Size;
		protected Matrix m_World = Matrix.Identity;

		//These axes are usefull for normal mapping, updated in the LookAt() method.
		protected Vector3 m_XAxis;
		protected Vector3 m_YAxis;
		protected Vector3 m_ZAxis;

		//The Names of the paths as Key are additionally stored in a hashtable
		protected Hashtable m_Paths = new Hashtable ( );
		protected float m_Theta;
		#endregion

		#region Public Properties
			//get and set for the position, every object has general one.
		public Vector3 Position
		{
			get { return m_Position; }
			set { m_Position = value; }
		}

		public Vector3 Direction
		{
			get { return m_Direction; }
			set { m_Direction = value; }
		}

		public Vector3 Size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		public Matrix World
		{
			get { return m_World; }
			set { m_World = value; }
		}

		public float Theta
		{
			get { return m_Theta; }
			set { m_Theta = value; }
		}
		#endregion

		#region Methods
		//Creates a world matrix that faces a target
		public Matrix LookAt (Vector3 lookAt)
		{
			//Gram-Schmidt orthogonalization to compute the orthonormal basis
			m_ZAxis = Vector3.Normalize (m_Position - lookAt);
			// When the target is straight above or below, up crossed with Z is zero and the basis
			// breaks down.
			m_XAxis = Vector3.Normalize (Vector3.Cross (new Vector3 (0.0f, 1.0f, 0.0f), m_ZAxis));
			m_YAxis = Vector3.Normalize (Vector3.Cross (m_ZAxis, m_XAxis));

			// Only rotation is returned; neither m_World nor the position is changed here.
			return Math.MatrixAxes (m_XAxis, m_YAxis, m_ZAxis);
		}

		//Create a new path with all the KeyFrames added
		public void CreatePath (String name)
		{
			//create the path
			ArrayList tmpPath = new ArrayList ( );

			//add the path to hashtable with a name as key
			m_Paths.Add (name, tmpPath);
		}

		//Add a keyframe to a path, but otherwise it is transformed
		//Default is just translation
		public void AddKeyFrame (string pathName, KeyFrame keyFrame)
		{
			// The path must already exist via CreatePath; an unknown name reads null from the
			// table and Add throws.
			ArrayList tmpPath = (ArrayList)(m_Paths[pathName]);
			tmpPath.Add (keyFrame);
		}

		//Make object follow a path
		public Matrix FollowPath (float time, string pathName)
		{
			// Keyframes must be added in ascending Time order; an empty path throws when index 0
			// is read below.
			ArrayList tmpPath = (ArrayList)(m_Paths[pathName]);
			Matrix translation;
			Matrix rotationZ;
			Matrix rotationY;
			Vector3 position;
			Vector3 nextPosition;

			float rotZ;
			float rotY;

			int tmpInt = 0;
			int pos1 = 0;
			int pos2 = 0;
			float duration = 0;

			float factor = 0;

			KeyFrame keyFrame;
			KeyFrame keyFrame1;
			KeyFrame keyFrame2;

			//Find the two keyframes just before the current run time, and use these for calculation

			//get correct index to the list of keyframes
			for (tmpInt = 0; tmpInt < tmpPath.Count; tmpInt++)
			{
				// Ends at the last keyframe not later than time, or 0 if time is before all; times
				// 0, 10, 20 and time 15 give 1.
				if (time >= ((KeyFrame)(tmpPath[tmpInt])).Time)
					pos1 = tmpInt;
			}

			keyFrame = (KeyFrame)(tmpPath[pos1]);

			switch (keyFrame.Type)
			{
				case KeyFrameType.Straight:
					// On the final keyframe both ends are the same, so all deltas are zero and the
					// object holds that pose.
					pos2 = (pos1 == tmpPath.Count - 1) ? pos1 : pos1 + 1;
					keyFrame1 = (KeyFrame)(tmpPath[pos1]);
					keyFrame2 = (KeyFrame)(tmpPath[pos2]);
					// A zero gap becomes 1 to avoid dividing by zero. Keyframes at 10 and 20 with
					// time 15 give factor 0.5.
					duration = keyFrame2.Time - keyFrame1.Time;
					if (duration == 0)
						duration = 1;

					factor = (time - keyFrame1.Time) / duration;

					//rotation z 
					rotZ = keyFrame2.RotationZ - keyFrame1.RotationZ;
					rotZ *= factor;
					rotZ += keyFrame1.RotationZ;
					rotationZ = Matrix.RotationZ (Engine.DegToRad (rotZ));

					//rotation y 
					rotY = keyFrame2.RotationY - keyFrame1.RotationY;
					rotY *= factor;
					rotY += keyFrame1.RotationY;
					rotationY = Matrix.RotationY (Engine.DegToRad (rotY));

					//translation
					//find translation from previous to next keyframe
					position = keyFrame2.Translation - keyFrame1.Translation;
					//distance between the two
					position *= factor;
					//translation from the current position
					position += keyFrame1.Translation;
					//create translation matrix
					translation = Matrix.Translation (position);

					//current position is translated from the origin
					m_Position = position;

					//First move, then rotate, this way we can move without rotating everything with same amount
					//If otherwise relative translation then first scale move and then rotate

					//scale and then rotate in the order the rotations are defined
					//New world position is translated on the rotated scaled Z axis
					//and added on scaled X and Y axis
					//Releative to where we were to start with.
					m_World = Matrix.Scaling (this.Size) * rotationY * rotationZ * translation;
					return m_World;

				case KeyFrameType.Curved:
					duration = keyFrame.CurveRunTime;
					if (duration == 0)
						duration = 1;

					// Not clamped: past Time + CurveRunTime the factor exceeds 1 and the curve
					// runs on beyond P4. At factor 0.5 the point is (P1 + 3P2 + 3P3 + P4) / 8.
					factor = (time - keyFrame.Time) / duration;
					//bezier curve with 4 points 
					//Be = P1(1-t)^3 + P23t(t-1)^2 + P33t^2(1-t) + P4t^3 	0<=t<=1
					nextPosition =
						(keyFrame.P1 * (1 - factor) * (1 - factor) * (1 - factor)) +
						(keyFrame.P2 * (3 * factor) * (1 - factor) * (1 - factor)) +
						(keyFrame.P3 * (3 * factor) * factor * (1 - factor)) +
						(keyFrame.P4 * factor * factor * factor);

					//current position is translated from the origin
					m_Position = nextPosition;

					//ignore all rotations
					//Ex. Let the camera face a static direction 
					//rotby eyepoints, ie. rotation not relative to world center
					//Eyepoint you have to rotate relative to world origin
					//normal objects we rotate relative to its own current world position
					//Example if eyepoint and rotating around eyepoint then the eyepoint 
					//would not move relative to origin, wanted, in other objects not.

					//translation
					translation = Matrix.Translation (m_Position);

					m_World = Matrix.Scaling (Size) * translation;
					return m_World;
			}
			// Only reached for another keyframe type; the previous world matrix comes back
			// unchanged.
			return m_World;
		}
		#endregion
	}
}
