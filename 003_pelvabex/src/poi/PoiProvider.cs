using System;

using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.location;
using pelvabex.map;
using pelvabex.track;
using pelvabex.util;

namespace pelvabex.poi
{
	/// <summary>
	/// PoiProvider is used to manage poi's.
	/// </summary>
	public class PoiProvider:java.lang.ObjectJava, IPoi, RunnableWithParams
	{
		static public PoiProvider mInstance;

		public const int ACTION_NO = 0;
		public const int ACTION_REMOVE_POI = 1;
		public const int ACTION_STORE_POI = 2;
		public const int ACTION_GET_POIS = 3;
		public const int ACTION_REPAINT = 4;

		public Runnable2RunnableWithParams mParamsGetPois;
		public Runnable2RunnableWithParams mParamsRepaint;
		private void  initMembers()
		{
			// Reused runnables, so repeated reload and repaint requests need no new objects.
			mParamsGetPois = new Runnable2RunnableWithParams(this, new java.lang.Integer(ACTION_GET_POIS), null, null);
			mParamsRepaint = new Runnable2RunnableWithParams(this, new java.lang.Integer(ACTION_REPAINT), null, null);
			
			mClipOpenedTrack = new TrackClipping();
			mResultTrack = new Track(true);
		}

		public TrackClipping mClipOpenedTrack;
		public int[] mResultRange;
		public PoiProvider()
		{
			initMembers();
			try
			{
				mGlobalPoiStorage = new PoiStorage(Application.getInstance().getDirectory("pois"));
			}
			catch (System.Exception e)
			{
				Log.logErrorNoUi("ERROR: Creating Global Poi Storage! " + e);
			}
		}

		public Track mResultTrack; //Pois

		//params of methods to run in own thread
		public virtual void  run(System.Object param)
		{
			// The parameters array holds the action code first, then the waypoint, then an
			// optional GUI callback.
			System.Object[] parameters = (System.Object[]) param;
			
			int action = 0;
			try
			{
				action = ((java.lang.Number) parameters[0]).intValue();
				
				switch (action)
				{
					//Remove a Poi
					case ACTION_REMOVE_POI: 
					{
						removePoiInternal((TrackPoint) parameters[1]);
						
						// The repaint is also sent to the GUI thread, so after a removal the map
						// may be redrawn twice.
						GuiMaster.callSerially(mParamsRepaint);
						if (mMap != null)
						{
							mMap.repaintApp();
						}
						else
						{
							mMap = Application.getInstance().getMap();
							if (mMap != null)
							{
								mMap.repaintApp();
							}
						}
						
						break;
					}
					
					//Store a Poi
					case ACTION_STORE_POI: 
					{
						storePoiInternal((TrackPoint) parameters[1]);
						if (parameters[2] != null)
							GuiMaster.callSerially((java.lang.Runnable) parameters[2]);
						break;
					}
					
					//Get the Pois
					case ACTION_GET_POIS: 
					{
						//only the first time if the map must even be search for poi's
						//if the map is a new map and the pois must be repainted
						bool newMap = mLastOpenedMap == null;
						int size_prev = mResultTrack.getWayPoints().size();
						
						getPoisInternal();
						
						// Otherwise the map is repainted only when the number of POIs changed, so
						// edits that keep the count the same do not trigger a repaint.
						if ((true == newMap) || (size_prev != mResultTrack.getWayPoints().size()))
						{
							//repaint the map
							GuiMaster.callSerially(mParamsRepaint);
						}
						
						break;
					}
					
					//Repaint in own thread
					case ACTION_REPAINT: 
					{
						if (mMap != null)
						{
							mMap.repaintApp();
						}
						else
						{
							mMap = Application.getInstance().getMap();
							if (mMap != null)
							{
								mMap.repaintApp();
							}
						}

						
						break;
					}
				}
			}
			catch (System.Exception e)
			{
				Log.logErrorNoUi("ERROR: Action " + action + " " + e);
			}
		}

		public virtual Track getLastPois()
		{
			return mResultTrack;
		}
		
		public virtual void  enforceReloadPois()
		{			
			// Clearing the last map makes every reload check report a change, so the next
			// background load always runs.
			mLastOpenedMap = null;

			getPois();
		}
		
		/// <summary>
		/// Remove a Waypoint
		/// </summary>
		/// <param name="wp"></param>
		/// <returns></returns>
		public virtual void removePoi(TrackPoint wp, java.lang.Runnable guiCallback)
		{
            // The GUI callback is passed along, but the remove action does not use it.
            Executor.exec(new Runnable2RunnableWithParams(this, new java.lang.Integer(ACTION_REMOVE_POI), wp, guiCallback));
        }

        /// <summary>
        /// Starts a reload of the pois in the background if the location, map or tracks changed
        /// </summary>
        /// <returns></returns>
        public virtual Track getPois()
        {
            IApplication app = Application.getInstance();
            if (app != null && app.getMap() != null && app.getTrack() != null)
            {
                IMap map = app.getMap();
                ITrack track = pelvabex.apps.common.Application.getInstance().getTrack();

                Coordinate curr_location = map.getLocation();
                Track cur_track = track.getOpenedTrackApp();
                MapDescriptor map_zoom = map.getOpenedMapZoom();
                Track recorded_track = track.getRecordingTrackApp();

                //Hook for map change check perform
                if (true == mGlobalPoiStorage.requiresReload(curr_location)
                    || true == doesTrackOrMapRequireReload(cur_track, mLastOpenedTrack, mLastOpenedTrackWaypointCount, map_zoom)
                    || true == doesTrackOrMapRequireReload(recorded_track, mLastRecordingTrack, mLastRecordingTrackWaypointCount, map_zoom))
                {
                    Executor.exec(mParamsGetPois);
                }
            }

            return mResultTrack;
        }
		
		/// <summary>
		/// Store a POI</summary>
		/// <param name="wp">is a new waypoint object  
		/// </param>
		/// <returns> 
		/// </returns>
		public virtual void  storePoi(TrackPoint wp, java.lang.Runnable guiCallback)
		{
			//local store in table
			mResultTrack.getWayPoints().addElement(wp);
			
			//do not block the caller when Poi has to be stored	
			Executor.exec(new Runnable2RunnableWithParams(this, new java.lang.Integer(ACTION_STORE_POI), wp, guiCallback));
		}

		/// <summary>
		/// Adds a Poi and displays a AddPoiDialog
		/// </summary>
		/// <returns> </returns>
		public virtual void  addPoiGui(java.lang.Runnable whenFinished)
		{	
			pelvabex.track.TrackManagementDialog.addTrackPoint(null, whenFinished);
		}
		
		public virtual bool requestShowWaypoint(TrackPoint wp)
		{
			return pelvabex.map.PoiDrawingPane.requestShowWaypoint(wp);
		}
		
		public virtual bool removePoiInternal(TrackPoint wp)
		{
			bool result = mGlobalPoiStorage.removePoi(wp);
			
			//enforce getting the pois
			getPoisInternal();
			
			return result;
		}
		
		public int mWaypointCount = 0;
		
		public int mPoiSearchDistance = 10000;
		
		/// <summary>
		/// Adds a poi to the recording track, or to the global poi storage
		/// when no track is recording.
		/// </summary>
		/// <param name="wp">the waypoint to store</param>
		public virtual void  storePoiInternal(TrackPoint wp)
		{
			if (!wp.hasMetaInfo())
			{
				// Unnamed waypoints get a numbered default name; the counter is per session, so
				// numbers can repeat after a restart.
				mWaypointCount++;
				wp.setMetaInfoString("Wegpunkt " + mWaypointCount);
			}
			
			
			Track recorded_track = Application.getInstance().getTrack().getRecordingTrackApp();
			//if the track is not recording then store these poi to the global poi storage
			if (recorded_track != null)
			{
				recorded_track.addTrackPoint(wp);
			}
			else
			{
				//Store poi to global poi storage
				mGlobalPoiStorage.storePoi(wp);
			}

			getPoisInternal();
		}

		public IMap mMap = null;

		//store the last opened track
		public Track mLastOpenedTrack = null;
		public int mLastOpenedTrackWaypointCount = 0;
		public MapDescriptor mLastOpenedMap = null;

		//store the last recording track
		public Track mLastRecordingTrack = null;
		public int mLastRecordingTrackWaypointCount = 0;

		public virtual bool doesTrackOrMapRequireReload(Track currentTrack, Track lastTrack, int last_track_waypoint_count, MapDescriptor map)
		{
			// Any map or zoom change, or no map at all, forces a reload.
			if (map == null || map != mLastOpenedMap)
				return true;

			// If either track is null, a reload is needed unless both are.
			if (lastTrack == null || currentTrack == null)
				return !(lastTrack == currentTrack);

			// The same track triggers a reload only when its waypoint count changed.
			return currentTrack != lastTrack || !(last_track_waypoint_count == currentTrack.getWayPoints().size());
		}

		/// <summary>
		/// Must be called outside of GUI thread
		/// </summary>
		/// <returns></returns>
		public virtual Track getPoisInternal()
		{
			//store map and track handler as a local variable so the map doesn't x when pois are loaded
			try
			{
				//strange check here: if the map isn't yet initialized requiresReload(curr_location) will be 
				//// called by map with a null location
				IApplication app = Application.getInstance();
				// Runs on a worker thread, so the app or the map may not exist yet.
				if (app == null)
				{
					return mResultTrack;
				}
				IMap map = app.getMap();
				if (map == null)
				{
					return mResultTrack;
				}
				
				Coordinate curr_location = map.getLocation();
				Track cur_track = Application.getInstance().getTrack().getOpenedTrackApp();
				MapDescriptor map_zoom = map.getOpenedMapZoom();
				Track recorded_track = Application.getInstance().getTrack().getRecordingTrackApp();
				
				//Hook for map change check perform
				if (false == mGlobalPoiStorage.requiresReload(curr_location)
				&& false == doesTrackOrMapRequireReload(cur_track, mLastOpenedTrack, mLastOpenedTrackWaypointCount, map_zoom)
				&& false == doesTrackOrMapRequireReload(recorded_track, mLastRecordingTrack, mLastRecordingTrackWaypointCount, map_zoom))
				{
					return mResultTrack;
				}
				
				
				//remember
				mLastOpenedTrack = cur_track;
				mLastOpenedTrackWaypointCount = (mLastOpenedTrack != null)?mLastOpenedTrack.getWayPoints().size():0;
				
				mLastOpenedMap = map_zoom;
				
				mLastRecordingTrack = recorded_track;
				mLastRecordingTrackWaypointCount = (mLastRecordingTrack != null)?mLastRecordingTrack.getWayPoints().size():0;
				
				pelvabex.util.VectorNS result = new pelvabex.util.VectorNS();
				mResultTrack.setMapDescriptor(map_zoom);

				if (cur_track != null)
				{
					requestInsertStartEnd(cur_track, result);

					System.String name = cur_track.getName();
					// Track names containing ".pk" have their own waypoints left out; only their
					// start and end points are used.
					if ((name != null) && (-1 == name.IndexOf(".pk")))
					{
						{
							pelvabex.util.VectorNS vector = cur_track.getWayPoints();
							object[] pois = vector.getAllElements();
							int count = vector.size();

							for (int i = 0; i < count; i++)
							{
								result.addElement(pois[i]);
							}
						}
					}
				}

				if (recorded_track != null)
				{
					pelvabex.util.VectorNS vector_recorded = recorded_track.getWayPoints();
					
					object[] recorded_pois = vector_recorded.getAllElements();
					int recorded_size = vector_recorded.size();
					
					for (int i = 0; i < recorded_size; i++)
					{
						result.addElement(recorded_pois[i]);
					}
				}
				
				//retrieve the poi's from stored destinations:
				mGlobalPoiStorage.getPois(curr_location, mPoiSearchDistance, result);
				
				//calculate the pixel pos for each poi
				int size = result.size();
				object[] POIs = result.getAllElements();
				for (int i = 0; i < size; i++)
				{
					mResultTrack.fillPixelPos((TrackPoint) POIs[i]);
				}
				
				// The whole list is swapped in at the end, so readers never see a half-filled
				// list.
				mResultTrack.setWayPoints(result);

			}
			catch (System.Exception e)
			{
				Log.logErrorNoUi("ERROR: getPois(...) " + e);
				System.ExceptionEx.printStackTrace(e);
			}
			return mResultTrack;
		}

		//add a start and end point when there is a some information stored in the doucment desccreiption
		public static void requestInsertStartEnd(Track srcTrack, VectorNS dstWaypoints)
		{
			//add a first track info point which gives the user some information about the track meta data
			object[] start_end_points = srcTrack.mTrackData.mSegmentStartEndPoints.getAllElements();
			int size = srcTrack.mTrackData.mSegmentStartEndPoints.size();
			if (size > 0)
			{
				TrackPoint first_point = (TrackPoint)start_end_points[0];

				//insert description for the first point if none is there
				if (!first_point.hasMetaInfoDocumentUrl())
				{
					if (srcTrack.getProperties() != null)
					{
						String desc = srcTrack.getProperties().getString("doc");
						if (desc != null)
							if (desc.Length > 0)
							{
								// Builds the text "doc=<value>;" in front of the existing meta
								// text; a copy replaces the first point only in this array.
								desc = "doc=" + desc + ";";
								start_end_points[0] = new TrackPoint(first_point, desc + first_point.getMetaInfoText(), srcTrack.getName());
							}
					}
				}

				for (int i = 0; i < size; i++)
				{
					dstWaypoints.addElement(start_end_points[i]);
				}
			}
		}

		public static void  initStatic()
		{
			mInstance = null;
		}

		public static PoiProvider getInstance()
		{
			if (mInstance == null)
				mInstance = new PoiProvider();
			return mInstance;
		}

		public PoiStorage mGlobalPoiStorage;
	}
}
