/*
 * Evaluates a piecewise cubic Bezier path through the CloneBezierPoint children, in the order
 * GetComponentsInChildren returns them. The list is rebuilt on each GetPoint call, so added or
 * moved children take effect at once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Clone.Runtime.Windows;

public class CloneBezierSpline : MonoBehaviour
{
    public bool loop;

    public Vector3 GetPoint(float normalizedT)
    {
        List<CloneBezierPoint> endPoints = EndPoints();
        if (endPoints.Count == 0)
        {
            return transform.position;
        }
        else if (endPoints.Count == 1)
        {
            return endPoints[0].Position;
        }

        // Looping wraps t into the range 0 to 1, so -0.25 becomes 0.75.
        if (loop)
        {
            normalizedT = ((normalizedT % 1f) + 1f) % 1f;
        }
        else if (normalizedT <= 0f)
        {
            return endPoints[0].Position;

        }
        else if (normalizedT >= 1f)
        {
            return endPoints[endPoints.Count - 1].Position;
        }

        // An open path has count-1 segments and a loop has count. With 4 open points, t=0.5 gives
        // scaledT 1.5, the segment from point 1 to point 2, and local t 0.5.
        float scaledT = normalizedT * (loop ? endPoints.Count : (endPoints.Count - 1));
        int currIndex = (int)scaledT;
        int nextIndex = currIndex + 1;
        // Only a loop reaches this, and its last segment closes back to the first point.
        if (nextIndex == endPoints.Count)
        {
            nextIndex = 0;
        }

        CloneBezierPoint currPoint = endPoints[currIndex];
        CloneBezierPoint nextPoint = endPoints[nextIndex];
        float t = scaledT - currIndex;
        float oneMinusT = 1f - t;

        // The cubic Bernstein form uses the current point's following handle and the next point's
        // preceding handle.
        return oneMinusT * oneMinusT * oneMinusT * currPoint.Position +
                3f * oneMinusT * oneMinusT * t * currPoint.FollowingControlPointPosition +
                3f * oneMinusT * t * t * nextPoint.PrecedingControlPointPosition +
                t * t * t * nextPoint.Position;
    }

    /// <summary>
    /// A reused buffer; EndPoints returns this same list each time.
    /// </summary>
    List<CloneBezierPoint> mPoints = new List<CloneBezierPoint>();
	List<CloneBezierPoint> EndPoints()
	{
		mPoints.Clear();
        GetComponentsInChildren(mPoints);
		return mPoints;
	}
}
