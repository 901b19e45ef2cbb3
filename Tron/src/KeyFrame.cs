/*
 * Holds the data for one camera-path keyframe: its type constant, a time, four points, Y and Z
 * rotations, a translation, look-at start and end vectors, and a curve run time. No logic runs
 * here apart from Clone.
 */
namespace Tron
{
	using Microsoft.DirectX;
	
	public class KeyFrame
	{
		/// <summary>
		/// The types of a camera's keyframe, switched on in Camera.FollowPath.
		/// </summary>
		public const int NORMAL_TYPE = 0;
		public const int CURVE_TYPE = 1;
		public const int PASS_TYPE = 2;

		#region " Members "
		/// <summary>
		/// Meant to hold one of the three type constants; the setter does not check the value.
		/// </summary>
		private int		m_Type;
		private float	m_Time;
		private Vector3 m_P1;
		private Vector3 m_P2;
		private Vector3 m_P3;
		private Vector3 m_P4;
		private float	m_RotationZ;
		private float	m_RotationY;
		private Vector3 m_Translation;
		private Vector3 m_LookAtStart;
		private Vector3 m_LookAtEnd;
		private float	m_CurveRunTime;
		#endregion

		#region " Properties "
		public int Type
		{
			get {return m_Type;}
			set {m_Type = value;}
		}
		
		public float Time
		{
			get {return m_Time;}
			set {m_Time = value;}
		}
		
		public float CurveRunTime
		{
			get {return m_CurveRunTime;}
			set {m_CurveRunTime = value;}
		}
		
		public Vector3 P1
		{
			get {return m_P1;}
			set {m_P1 = value;}
		}
		
		public Vector3 P2
		{
			get {return m_P2;}
			set {m_P2 = value;}
		}
		
		public Vector3 P3
		{
			get {return m_P3;}
			set {m_P3 = value;}
		}
		
		public Vector3 P4
		{
			get {return m_P4;}
			set {m_P4 = value;}
		}
		
		public float RotationY
		{
			get {return m_RotationY;}
			set {m_RotationY = value;}
		}
		
		public float RotationZ
		{
			get {return m_RotationZ;}
			set {m_RotationZ = value;}
		}

		public Vector3 Translation
		{
			get {return m_Translation;}
			set {m_Translation = value;}
		}

		public Vector3 LookAtStart
		{
			get {return m_LookAtStart;}
			set {m_LookAtStart = value;}
		}
		
		public Vector3 LookAtEnd
		{
			get {return m_LookAtEnd;}
			set {m_LookAtEnd = value;}
		}
		#endregion 
		
		#region " Methods "
		/// <summary>
		/// MemberwiseClone is shallow, but every field is an int, a float or a Vector3 struct. The
		/// copy is therefore fully independent of the original.
		/// </summary>
		public KeyFrame Clone()
		{
			return (KeyFrame) MemberwiseClone();
		}
		#endregion
	}
}
