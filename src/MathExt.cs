/*
 * Gives the squared distance from a point to the infinite line through two points; the bullet
 * scripts compare it with a size-based threshold to detect hits.
 */
using UnityEngine;

/*
 * This class extends Math calculation.
 */

public static class MathExt {
	public static float distance_line_and_point (Vector3 pos1, Vector3 pos2, Vector3 point) {
 		float len, t, b;
 		float vx = pos2.x-pos1.x;
 		float vy = pos2.y-pos1.y;
 		float vz = pos2.z-pos1.z;
   		b = (vx*vx+vy*vy+vz*vz);
		// Equal endpoints leave no line, so zero is returned.
		if (b == 0.0f) {
			return (0.0f);
		}
		float vpx = pos1.x - point.x;
		float vpy = pos1.y - point.y;
		float vpz = pos1.z - point.z;
   		t = vx*vpx + vy*vpy + vz*vpz;
		len = -t*t/b + (vpx*vpx + vpy*vpy + vpz*vpz);
    
		if (len < 0) len = 0;
		return (len);
	}
}
