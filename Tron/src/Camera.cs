/*
 * Moves a camera along named, timed paths, and also carries the position, view and angle values
 * that callers set directly. CreatePath registers an empty keyframe list under a name, and
 * AddKeyFrame appends to that list, so a path must exist before frames are added. FollowPath looks
 * up the current keyframe for a given time. It interpolates along a straight segment to the next
 * frame or along the frame's own cubic Bezier curve. It writes Position, LookAt and Up, and hands
 * control away from the user by clearing UserControled.
 */
using System;
using System.Collections;

using Microsoft.DirectX;

namespace Tron {
	public class Camera {
		private Vector3 m_Position;
		private Vector3 m_LookAt;
		private Vector3 m_Up;

		private float m_UpDown;
		private float m_Rotation;

		/// <summary>
		/// Starts true, and FollowPath sets it false on straight and curve frames, so only the
		/// setter can hand control back.
		/// </summary>
		private bool m_UserControled = true;

		/// <summary>
		/// Maps each path name to an ArrayList of KeyFrame objects.
		/// </summary>
		private Hashtable m_Paths = new Hashtable();

		public Vector3 Position {
			get {
				return m_Position;
			}
			set {
				m_Position = value;
			}
		}

		public Vector3 LookAt {
			get {
				return m_LookAt;
			}
			set {
				m_LookAt = value;
			}
		}

		public Vector3 Up {
			get {
				return m_Up;
			}
			set {
				m_Up = value;
			}
		}

		public float UpDown {
			get {
				return m_UpDown;
			}

			set {
				m_UpDown = value;
			}
		}

		public float Rotation {
			get {
				return m_Rotation;
			}

			set {
				m_Rotation = value;
			}
		}

		public bool UserControled {
			get {
				return m_UserControled;
			}
			set {
				m_UserControled = value;
			}
		}

        /// <summary>
        /// Hashtable.Add throws ArgumentException if a path with this name already exists.
        /// </summary>
        public void CreatePath(string name) {
            ArrayList keyFrames = new ArrayList();
            m_Paths.Add(name, keyFrames);
        }
        
        /// <summary>
        /// An unknown path name yields null from the lookup, so the Add call throws
        /// NullReferenceException.
        /// </summary>
        public void AddKeyFrame(string pathName, KeyFrame keyFrame) {
            ArrayList keyFrames = (ArrayList) m_Paths[pathName];
            keyFrames.Add(keyFrame);
        }

        /// <summary>
        /// Returns this so calls can be chained, and an empty path makes the keyframes[0] lookup
        /// throw.
        /// </summary>
        public Camera FollowPath(float time, string pathName) {
            ArrayList keyFrames = (ArrayList) m_Paths[pathName];

            Vector3 curPos;
            Vector3 curLookAt;
            KeyFrame thisKeyFrame;
            KeyFrame nextKeyFrame;

            int nextKeyIndex = 0;
            float nextTime = 0; // how long the current segment takes
            float curvTime = 0;
            int thisKeyIndex = 0;
            float perc = 0f, percLook = 0f;

            // Determine which keyframe we are currently at
            for(int i = 0; i < keyFrames.Count; i++)
                if(time >= ((KeyFrame)keyFrames[i]).Time)
                    thisKeyIndex = i;

            // With frames added in ascending Time, the loop picks the latest frame already
            // reached, and a time before every frame leaves the index at 0.
            thisKeyFrame = (KeyFrame)keyFrames[thisKeyIndex];

            switch(thisKeyFrame.Type) {
                case KeyFrame.NORMAL_TYPE:
                    // The last frame pairs with itself, so its segment length is 0 and is replaced
                    // by 1 below, which holds the position at its Translation.
                    nextKeyIndex = (thisKeyIndex == keyFrames.Count-1)?thisKeyIndex:thisKeyIndex+1;
                    nextKeyFrame = (KeyFrame)keyFrames[nextKeyIndex];
                    // Example: Time 2, next at 6, time 3 gives nextTime 4 and perc 0.25.
                    nextTime = nextKeyFrame.Time - thisKeyFrame.Time;
                    if(nextTime == 0)
                        nextTime = 1;
                    perc = (time - thisKeyFrame.Time) / nextTime;
                    // Linear interpolation: from (0,0,0) to (8,0,0) at perc 0.25 gives (2,0,0).
                    curPos = nextKeyFrame.Translation - thisKeyFrame.Translation;
                    curPos *= perc;
                    curPos += thisKeyFrame.Translation;

                    // The view target runs from this frame's LookAtStart to the next frame's
                    // LookAtEnd.
                    curLookAt = nextKeyFrame.LookAtEnd - thisKeyFrame.LookAtStart;
                    curLookAt *= perc;
                    curLookAt += thisKeyFrame.LookAtStart;
				
                    Position = curPos;
                    LookAt = curLookAt;
                    Up = new Vector3(0,1,0);
                    UserControled = false;
                    break;

                case KeyFrame.CURVE_TYPE:
                    // Once the curve's run time is over, the method returns without writing
                    // anything, so the camera stays where the curve last put it.
                    if(time > thisKeyFrame.Time + thisKeyFrame.CurveRunTime) // curve completed
                    {
                        return this;
                    }
                    nextTime = thisKeyFrame.CurveRunTime;
                    if(nextTime == 0)
                        nextTime = 1;
                    perc = (time - thisKeyFrame.Time)/nextTime;

                    curvTime = thisKeyFrame.CurveRunTime;
                    if(curvTime == 0)
                        curvTime = 1;
                    percLook = (time - thisKeyFrame.Time)/curvTime;
                    // cubic bezier formula
                    curPos = thisKeyFrame.P1 * (1-perc)*(1-perc)*(1-perc) + thisKeyFrame.P2 * 3.0f * perc * (1-perc)*(1-perc) + thisKeyFrame.P3 * 3.0f * perc*perc*(1-perc) + thisKeyFrame.P4 * perc*perc*perc;

                    curLookAt = thisKeyFrame.LookAtEnd - thisKeyFrame.LookAtStart;
                    curLookAt *= percLook;
                    curLookAt += thisKeyFrame.LookAtStart;

                    Position = curPos;
                    LookAt = curLookAt;
                    Up = new Vector3(0,1,0);
                    UserControled = false;
                    break;

                // A pass frame leaves position, view and UserControled unchanged.
                case KeyFrame.PASS_TYPE:
                    break;
            }
            return this;
        }
	}
}
