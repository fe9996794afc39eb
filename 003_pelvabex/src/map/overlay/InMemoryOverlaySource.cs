/*
 * Indexes map overlays in memory by grid cell so a view can fetch only the overlays near it. There
 * is one cluster level per entry of AOverlay.ClusterAddressDeltaGradFactors. For each level, a
 * Hashtable maps a cell address, boxed as java.lang.Long, to the OverlaySet of overlays touching
 * that cell. The constructor reads all overlays once and fills every level. getOverlays then asks
 * AOverlay for the addresses covering a latitude and longitude box and collects the matching sets.
 */
namespace pelvabex.map.overlay
{

    using System;
    using System.Collections;

    public class InMemoryOverlaySource : global::java.lang.ObjectJava, global::pelvabex.map.overlay.IOverlaySource
    {

        private new void initMembers()
        {
            // One table per cluster level, filled by fillClusters.
            this.mOverlaysByClusterAddress = new global::java.util.Hashtable[global::pelvabex.map.overlay.AOverlay.ClusterAddressDeltaGradFactors.Length];
            this.mClusterAddresses = new global::pelvabex.util.VectorNS<global::java.lang.Long>();
        }

        public InMemoryOverlaySource(global::pelvabex.map.overlay.importexport.IOverlayReader[] readers)
        {
            this.initMembers();
            global::pelvabex.util.VectorNS<pelvabex.map.overlay.AOverlay> all_ovl = global::pelvabex.map.overlay.importexport.OverlayReaderUtil.getAllOverlaysFromReader(readers, (global::pelvabex.util.VectorNS<global::pelvabex.map.overlay.AOverlay>)null);
            long time0 = global::System.SystemJava.currentTimeMillis();
            // Every level is built up front from the same overlay list; only the time taken is
            // logged.
            for (int i = 0; i < global::pelvabex.map.overlay.AOverlay.ClusterAddressDeltaGradFactors.Length; i++)
            {
                this.fillClusters(i, all_ovl);
            }

            long durCalcAdr = global::System.SystemJava.currentTimeMillis() - time0;
            global::pelvabex.util.Log.println("Dur-CalcAddresses: " + durCalcAdr);
        }

        public virtual global::pelvabex.map.overlay.OverlaySet[] getOverlays(int clusterlevel, double latStart, double latEnd, double lonStart, double lonEnd)
        {
            global::java.util.Hashtable curClusterAddressHash = this.mOverlaysByClusterAddress[clusterlevel];
            // A level that was never filled gets an empty table here, so the lookup yields no sets
            // instead of failing.
            if (curClusterAddressHash == null)
            {
                curClusterAddressHash = new global::java.util.Hashtable();
                this.mOverlaysByClusterAddress[clusterlevel] = curClusterAddressHash;
            }

            global::pelvabex.map.overlay.AOverlay.ClusterAddressSet addressSet = new global::pelvabex.map.overlay.AOverlay.ClusterAddressSet();
            global::pelvabex.map.overlay.AOverlay.calculateClusterAddressesForRange(clusterlevel, latStart, latEnd, lonStart, lonEnd, addressSet);
            int maxStarts = addressSet.mAddressStartValues.Length;
            // Sized for every candidate address, since each start value covers range + 1
            // consecutive addresses. For example, 2 starts with range 3 allocate 8 slots; found
            // sets are packed from index 0, and unused slots stay null.
            global::pelvabex.map.overlay.OverlaySet[] arr = new global::pelvabex.map.overlay.OverlaySet[maxStarts * (addressSet.mAddressRange + 1)];
            int idx = 0;
            for (int startIdx = 0; startIdx < maxStarts; startIdx++)
            {
                long addressStart = addressSet.mAddressStartValues[startIdx];
                long addressEnd = addressStart + addressSet.mAddressRange;
                for (long addr = addressStart; addr <= addressEnd; addr++)
                {
                    // Looked up as a java.lang.Long, the key type addOverlayToCluster stores.
                    global::pelvabex.map.overlay.OverlaySet set = (global::pelvabex.map.overlay.OverlaySet)curClusterAddressHash.get(new global::java.lang.Long(addr));
                    if (set != null)
                    {
                        arr[idx] = set;
                        idx++;
                    }
                }
            }

            return arr;
        }

        public virtual void fillClusters(int clusterlevel, global::pelvabex.util.VectorNS<global::pelvabex.map.overlay.AOverlay> overlays)
        {
            global::java.util.Hashtable curClusterAddressHash = new global::java.util.Hashtable();
            // Replaces any earlier table for this level, so calling it again rebuilds that level
            // from scratch.
            this.mOverlaysByClusterAddress[clusterlevel] = curClusterAddressHash;
            int cnt = overlays.size();
            object[] all_elem = overlays.getAllElements();
            for (int i = 0; i < cnt; i++)
            {
                global::pelvabex.map.overlay.AOverlay ovl = (global::pelvabex.map.overlay.AOverlay)all_elem[i];
                // Text overlays are indexed only at level 0, so coarser levels never return them.
                if (clusterlevel > 0 && (ovl is global::pelvabex.map.overlay.TextOverlay))
                {
                    continue;
                }

                global::pelvabex.map.overlay.OverlayCoordinate[] points = ovl.getPoints();
                if (points == null)
                {
                    throw new global::System.Exception("No Points? " + ovl);
                }

                this.calculateClusterAddressesForPoints(curClusterAddressHash, clusterlevel, ovl, points);
            }
        }

        public virtual void fillClusters(int clusterlevel, global::java.util.Enumeration<pelvabex.map.overlay.AOverlay> overlays)
        {
            // Works like the vector overload, except that text overlays are not skipped at any
            // level.
            global::java.util.Hashtable curClusterAddressHash = new global::java.util.Hashtable();
            this.mOverlaysByClusterAddress[clusterlevel] = curClusterAddressHash;
            while (overlays.hasMoreElements())
            {
                global::pelvabex.map.overlay.AOverlay ovl = overlays.nextElement();
                global::pelvabex.map.overlay.OverlayCoordinate[] points = ovl.getPoints();
                if (points == null)
                {
                    throw new global::System.Exception("No Points? " + ovl);
                }

                this.calculateClusterAddressesForPoints(curClusterAddressHash, clusterlevel, ovl, points);
            }
        }

        public virtual void calculateClusterAddressesForPoints(global::java.util.Hashtable curClusterAddressHash, int clusterlevel, global::pelvabex.map.overlay.AOverlay ovl, global::pelvabex.map.overlay.OverlayCoordinate[] points)
        {
            long last_address = -1;
            // Cell size in degrees for this level, also used as the sampling step along lines.
            double delta = global::pelvabex.map.overlay.AOverlay.ClusterAddressDeltaGradFactors[clusterlevel];
            double lat0 = 0;
            double lon0 = 0;
            for (int p_idx = 0; p_idx < points.Length; p_idx++)
            {
                global::pelvabex.map.overlay.OverlayCoordinate p = points[p_idx];
                double lat = p.mWorldPos.getLatitude();
                double lon = p.mWorldPos.getLongitude();
                long address = global::pelvabex.map.overlay.AOverlay.calculateClusterAddress(clusterlevel, lat, lon);
                // A point in the same cell as the last recorded one adds nothing. A new cell gets
                // the overlay, flagged as first only for point 0.
                if (address != last_address)
                {
                    global::System.Boolean first = p_idx == 0 ? true : false;
                    global::pelvabex.map.overlay.InMemoryOverlaySource.addOverlayToCluster(curClusterAddressHash, address, ovl, first);
                    last_address = address;

                    // process line AOverlay
                    if (p_idx > 0)
                    {
                        // Segment length is measured in plain degrees of latitude and longitude,
                        // not as ground distance.
                        double dX = lat - lat0;
                        double dY = lon - lon0;
                        double lenLine = global::System.MathJava.sqrt((double)(dX * dX + dY * dY));

                        // Sampling runs only when the end point's cell differs from the last
                        // recorded one and the segment is longer than delta; a segment whose end
                        // stays in the same cell is never sampled.
                        if (lenLine > delta)
                        {
                            double delX = dX / lenLine;
                            double delY = dY / lenLine;
                            // Despite its name, lat1 is the distance along the segment. Sampling
                            // starts one delta in from the start and stops before the end. For
                            // example, with length 5 and delta 1 the samples fall at 1, 2, 3 and 4.
                            double lat1 = delta;
                            double max = lenLine;
                            for (; lat1 < max;)
                            {
                                double la = lat0 + delX * lat1;
                                double lo = lon0 + delY * lat1;
                                address = global::pelvabex.map.overlay.AOverlay.calculateClusterAddress(clusterlevel, la, lo);
                                if (address != last_address)
                                {
                                    global::pelvabex.map.overlay.InMemoryOverlaySource.addOverlayToCluster(curClusterAddressHash, address, ovl, false);
                                }

                                // Tracks the last sampled cell, so the next point is compared
                                // against it and not against the segment's start.
                                last_address = address;
                                lat1 += delta;
                            }
                        }
                    }
                }

                // Start of the next segment, updated for every point, including points that stayed
                // in the same cell.
                lat0 = lat;
                lon0 = lon;
            }
        }

        /// <summary>
        /// Looks up the set for the address; if there is none, it creates one holding the overlay
        /// and stores it under a new java.lang.Long key.
        /// </summary>
        public static void addOverlayToCluster(global::java.util.Hashtable curClusterAddressHash, long clusterAddress, global::pelvabex.map.overlay.AOverlay overlay, global::System.Boolean isFirstCallForOverlay)
        {
            // For an overlay's point 0, no earlier call for that overlay has run in this pass, so
            // isFirstCallForOverlay skips the linear contains scan and appends directly.
            global::pelvabex.map.overlay.OverlaySet cluster = (global::pelvabex.map.overlay.OverlaySet)curClusterAddressHash.get(new global::java.lang.Long(clusterAddress));
            if (cluster == null)
            {
                cluster = new global::pelvabex.map.overlay.OverlaySet();
                cluster.mClusterAddress = clusterAddress;
                curClusterAddressHash.put(new global::java.lang.Long(clusterAddress), cluster);
                cluster.mOverlays.addElement(overlay);
            }
            else if (isFirstCallForOverlay || !cluster.mOverlays.contains(overlay))
            {
                // overlay shoud  to be called for for every coordinate
                // this leads to multiple overlays in the clustsers, because of this check
                cluster.mOverlays.addElement(overlay);
            }
        }

        /// <summary>
        /// Indexed by cluster level; each table maps a java.lang.Long cell address to an
        /// OverlaySet.
        /// </summary>
        public global::java.util.Hashtable[] mOverlaysByClusterAddress;

        public global::pelvabex.util.VectorNS<global::java.lang.Long> mClusterAddresses;
    }
}
