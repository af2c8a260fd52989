/*
 * A spline anchor: its point is the transform's world position, and its two control handles are
 * stored in local space and turned into world space on each read.
 */
using UnityEngine;

namespace Clone.Runtime.Windows;

public class CloneBezierPoint : MonoBehaviour {
    public Vector3 Position {
        get { return transform.position; }
    }

    public Vector3 precedingControlPointLocalPosition;

    public Vector3 PrecedingControlPointPosition {
        get { return transform.TransformPoint(precedingControlPointLocalPosition); }
    }

    public Vector3 followingControlPointLocalPosition;

    public Vector3 FollowingControlPointPosition {
        get { return transform.TransformPoint(followingControlPointLocalPosition); }
    }
}
