/*
 * Reduces polylines of Tuple2f points to fewer vertices within a tolerance, using the
 * Ramer-Douglas-Peucker method in two forms. simplifyLine2D first drops vertices nearer than the
 * tolerance to the last kept one, then lets the recursive simplifyDP2D mark the vertices to keep.
 * simplify runs the same splitting with an explicit stack, measuring each point with distance.
 * Every comparison is made on squared lengths against a squared tolerance.
 */
using System;
using java.util;

namespace pelvabex.track
{
	public class SGImplify:java.lang.ObjectJava
	{
		public const double DEG_TO_RAD = 0.017453292519943295; // Math.PI / 180.0; 	// Convert from degrees to radians

		public static pelvabex.util.VectorNS simplifyLine2D(float tol, pelvabex.util.VectorNS V)
		{
			int n, k, pv;					// misc counters
			// Compared against squared distances in the first pass; simplifyDP2D receives the
			// plain tol and squares it itself.
			float tol2 = tol * tol;				// squared tolerance
			int _size = V.size();
			object[] vv = V.getAllElements();
			Tuple2f[] v = new Tuple2f[_size];
			// mk holds 1 for vertices to keep and 0 otherwise, indexed over the compacted array v
			// rather than over V.
			int[] mk = new int[_size];
			

			pelvabex.util.VectorNS rt = new pelvabex.util.VectorNS();

			for(n = 0; n < _size; n++)
			{
				mk[n] = 0;
			}

			// V must hold at least one element, since its first and last entries are read
			// unguarded; both are remembered so the endpoints can be restored at the end.
			Tuple2f first = (Tuple2f)vv[0];
			Tuple2f last = (Tuple2f)vv[_size - 1];
			v[0] = first;
			// pv is the index in vv of the last kept vertex and k counts kept vertices in v; a
			// vertex is skipped when its squared distance to vv[pv] is below tol2.
			for(pv = 0, n = k = 1; n < _size; n++)
			{
				Tuple2f tn = (Tuple2f)vv[n];
				Tuple2f tp = (Tuple2f)vv[pv];
				if (tn.distanceSquared(tp) < tol2)
					continue;
				v[k++] = tn;
				pv = n;
			}
			// After the loop n equals the size, so this appends the original last vertex whenever
			// the pass dropped it.
			if (pv < n - 1)
				v[k++] = (Tuple2f)vv[_size - 1];

			// Both ends of the compacted line are always kept; the recursion only adds interior
			// marks.
			mk[0] = mk[k - 1] = 1;
			simplifyDP2D(tol, v, 0, k - 1, mk);
			for(n = 0; n < k; n++)
			{
				if (mk[n] == 1)
					rt.addElement(v[n]);
			}

			//保证第一个和最后一个点存在于生成的vector
			_size = rt.size();
			// Appends the original last point, and below inserts the first, whenever the result
			// does not already end and start with them.
			if (_size > 0 && !last.Equals(rt.elementAt(_size - 1)))
				rt.addElement(last);

			if (!first.Equals(rt.elementAt(0)))
				rt.insertElementAt(first, 0);

			return rt;
		}

		public static pelvabex.util.VectorNS simplify(float tolerance, pelvabex.util.VectorNS locations)
		{
			int _size = locations.size();
			pelvabex.util.VectorNS newPoints = new pelvabex.util.VectorNS( _size);

			// Squared once here because distance returns squared distances.
			tolerance *= tolerance;

			// An empty input is returned as the same object, not a copy.
			if (_size < 1)
			{
				return locations;
			}

			int index = 0;

			Stack v = new Stack();
			// keep is nonzero for retained points: 1 for the two ends, the split distance for
			// interior ones; with a single point both writes hit index 0.
			float[] keep = new float[_size];
			keep[0] = 1;
			keep[_size - 1] = 1;
			
			// Iterate through the tolerance vector
			if (_size > 2) {
				// Each stack entry is an index pair [start, end]; the first spans the whole line,
				// its start left at 0 by array initialisation.
				int[] ias = new int[2];
				ias[1]=_size - 1;
				int[] initialIndex = ias;
				v.push(initialIndex);

				while (v.size() > 0) {
					initialIndex = (int[])v.pop();
					float maxDistance = 0;
					// Finds the interior point farthest from the chord between the pair's ends.
					for(int n = initialIndex[0] + 1; n < initialIndex[1]; n++) {
                        float loopDistance = distance((Tuple2f)locations.elementAt(n), (Tuple2f)locations.elementAt(initialIndex[0]), (Tuple2f)locations.elementAt(initialIndex[1]));
						if (loopDistance > maxDistance) {
							maxDistance = loopDistance;
							index = n;
						}
					}
					// Splits only when the farthest point exceeds the tolerance; both halves are
					// pushed, and a pair with no interior points produces no further work.
					if (maxDistance > tolerance) {
						keep[index] = maxDistance;
						int[] ias1=new int[2];
						ias1[0]=initialIndex[0];
						ias1[1]=index;
						v.push(ias1);
						int[] ias2=new int[2];
						ias2[0]=index;
						ias2[1]=initialIndex[1];
						v.push(ias2);
					}
				}

			}

			// Add the points we need to the new vector
			for(int i = locations.size(), n = 0; n < i; n++)
				if (keep[n] != 0)
					newPoints.addElement(locations.elementAt(n));

			return newPoints;

		}

		public static float distance(Tuple2f c0, Tuple2f c1, Tuple2f c2) {
			// Coincident segment ends reduce to the squared point distance.
			if (c1.Equals(c2)) {
				return c2.distanceSquared(c0);
			}

			float c0x = (float)c0.x;
			float c0y = (float)c0.y;
			float c1x = (float)c1.x;
			float c1y = (float)c1.y;
			float c2x = (float)c2.x;
			float c2y = (float)c2.y;
			float dx = c2x - c1x;
			float dy = c2y - c1y;
			
			// t is the projection parameter of c0 onto the line through c1 and c2: 0 at c1, 1 at
			// c2.
			float t = (float) ((c0x - c1x) * dx + (c0y - c1y) * dy) / (dx * dx + dy * dy);
			
			// Projections outside the segment clamp to the nearer end.
			if (t <= 0) {
				return c0.distanceSquared(c1);
			}
			if (t >= 1) {
				return c0.distanceSquared(c2);
			}

			// c01 minus c12 equals c0 minus its projection; for c1 (0,0), c2 (10,0) and c0 (5,3),
			// t is 0.5 and the result is 9.
			Tuple2f c01 = new Tuple2f(c0.x - c1.x, c0.y - c1.y);
			Tuple2f c12 = new Tuple2f(t * (c2.x - c1.x), t* (c2.y - c1.y));
			return c01.distanceSquared(c12);
		}

        /// <summary>
        /// polyline simplification dp Ramer-Douglas-Peucker algorithm
        /// 减少多余点的数量
        /// </summary>
        /// <param name="tol">Note: recursion is limited by max polyline size</param>
        /// <param name="v">the polyline vertices</param>
        /// <param name="j">intervalStart (the start vertex)</param>
        /// <param name="k">intervalEnd is *inclusive*; ie, polyline is v[j..k],
        /// where k = intervalEnd (the end vertex)</param>
        /// <param name="mk">marks of the vertices to keep</param>
		public static void simplifyDP2D(float tol, Tuple2f[] v, int j, int k, int[] mk)
		{
			// An interval without interior vertices has nothing to test.
			if (k <= j + 1)
			{
				return;
			}
			int farthestVertex = j;
			float maxDistSq = 0f, tolSq = tol * tol;
			// u is the chord from v[j] to v[k] and cu its squared length.
			Tuple2f u = v[k].minus(v[j]);
			float cu = u.dot(u);
			{
				int i = j + 1;
				for (;i < k; ++i)
				{
					float distSq;
					Tuple2f w = v[i].minus(v[j]);
					float cw = w.dot(u);
					
					// cw is the dot product of the vertex offset with the chord; zero or less
					// means the nearest chord point is v[j].
					if (cw <= 0)
					{
						distSq = v[i].distanceSquared(v[j]);
					}
					else
					{
						// cw at least cu means the projection lies beyond v[k], so v[k] is the
						// nearest point.
						if (cu <= cw)
						{
							distSq = v[i].distanceSquared(v[k]);
						}
						else
						{
							// Pb is v[j] plus b times u; for chord (0,0)-(10,0) and vertex (5,3),
							// b is 0.5, Pb is (5,0) and distSq is 9.
							float b = cw / cu;
							Tuple2f Pb = v[j].minus(u.times(-b));
							distSq = v[i].distanceSquared(Pb);
						}
					}

					if (distSq <= maxDistSq)
					{
						continue; // for
					}
					
					farthestVertex = i;
					maxDistSq = distSq;
				}
			}
			
			// If no interior vertex lies farther than tol, all of them are dropped; with tol 2 the
			// example above (9 > 4) keeps its vertex.
			if (maxDistSq <= tolSq)
			{
				return;
			}
			else
			{
				// Marks the farthest vertex and recurses on both halves, which share that vertex
				// as an endpoint.
				mk[farthestVertex] = 1; // 找到需要保留的点并记录
				
				simplifyDP2D(tol, v, j, farthestVertex, mk);
				simplifyDP2D(tol, v, farthestVertex, k, mk);
			}
		}

	}
}
