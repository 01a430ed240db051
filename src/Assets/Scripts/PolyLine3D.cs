/*
 * A piecewise-linear 3D path. The constructor keeps the given array, copies it into originalPoints
 * and precomputes segment lengths and their total. pointFromT then maps a distance along the path
 * to a position.
 */
using UnityEngine;

public class PolyLine3D {

	public Vector3[] points;
	public Vector3[] originalPoints;

	private float[] lengths;

	public float totalLength;
	
	public PolyLine3D(params Vector3[] points){
		this.points = points;
		int	len = points.Length;
		// A line of n points has n-1 segments, so at least one point is required.
		lengths = new float[len-1];
		originalPoints = new Vector3[len];
	
		totalLength = 0f;
		for (int i=0; i<len; i++) {
			originalPoints[i] = new Vector3(points[i].x, points[i].y, points[i].z);
		}
		precalcStuff ();
	}
	
	// Calculate the path length from startIndex to endIndex
	public float lengthFromPointToPoint(int startIndex, int endIndex) {
		float result = 0;
		for (int i=startIndex; i<endIndex; i++) {
			result += lengths[i];
		}
		return result;
	}
	
	private void precalcStuff() {
		for (int n = 0; n < points.Length; n++) {
			if(n < points.Length - 1) {
				lengths[n] = Mathf.Sqrt((points[n + 1].x - points[n].x) * (points[n + 1].x - points[n].x) + (points[n + 1].y - points[n].y) * (points[n + 1].y - points[n].y) + (points[n + 1].z - points[n].z) * (points[n + 1].z - points[n].z));
				totalLength += lengths [n];
			}
		}
	}
	
	public Vector3 pointFromT(float t) {
		int pipeCount = lengths.Length;
		for (int n = 0; n < pipeCount; n++) {
			// Each whole segment's length is subtracted until t falls inside one, then the point
			// is interpolated within it. With lengths 5 and 5, t = 7 gives two fifths of segment
			// 1. A t beyond totalLength returns the last point, and a negative t extrapolates back
			// before the first point.
			if(t>lengths[n]) {
				t = t - lengths[n];
			} else {
				Vector3 result = new Vector3(points[n].x + t * (points[n+1].x - points[n].x)/lengths[n],
				                             points[n].y + t * (points[n+1].y - points[n].y)/lengths[n],
				                             points[n].z + t * (points[n+1].z - points[n].z)/lengths[n]);
				return result;
			}		
		}
		return points[pipeCount];
	}
}
