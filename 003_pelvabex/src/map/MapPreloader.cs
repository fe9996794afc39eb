/*
 * Shows a form with one checkbox row and one progress gauge per zoom level of a map atlas, plus an
 * optional height-map row. It then downloads or deletes every tile of the checked levels that lies
 * inside a bounding box given by two coordinates. commandAction starts run on a new thread and
 * uses the form's ticker as a busy flag. run walks the rows, checks the checkboxes and mCancel
 * before each tile, and updates the gauges and the shared counters. However run ends,
 * PreloadFinishedRunnable is queued through GuiMaster.callSerially to clear the ticker, bring back
 * the previous screen and log any failure.
 */
namespace pelvabex.map
{
	using Coordinate = pelvabex.location.Coordinate;
	using NetContentLoader = pelvabex.io.NetContentLoader;
	using StringTable = pelvabex.lang.StringTable;
	using Log = pelvabex.util.Log;
	using StringHelper = pelvabex.util.StringHelper;
	using GuiMaster = pelvabex.gui.GuiMaster;
	
	using Displayable = javax.microedition.lcdui.Displayable;
	using Form = javax.microedition.lcdui.Form;
	using Command = javax.microedition.lcdui.Command;
	using CommandListener = javax.microedition.lcdui.CommandListener;
	using Ticker = javax.microedition.lcdui.Ticker;
	using Gauge = javax.microedition.lcdui.Gauge;
	using ChoiceGroup = javax.microedition.lcdui.ChoiceGroup;
	using Item = javax.microedition.lcdui.Item;
	using ItemStateListener = javax.microedition.lcdui.ItemStateListener;
	
	/// <summary> Class for preloading a geographical region's max-zoomlevel map tile-by-tile</summary>
	public class MapPreloader:Form, CommandListener, ItemStateListener, java.lang.Runnable
	{
		public static Command CMD_LOAD = new Command(pelvabex.lang.StringTable.mCmdLoadMaps, Command.SCREEN, 3);
		public static Command CMD_DELETE = new Command(pelvabex.lang.StringTable.mCmdKarteLoeschenArea, Command.SCREEN, 3);
		public static Command CMD_CANCEL = new Command(pelvabex.lang.StringTable.mCancel, Command.CANCEL, 2);
		
		/// <summary>
		/// Parallel arrays with one entry per row, each mLength long. Row i shows mMap[mLength - i
		/// - 1], so the last row shows mMap[0].
		/// </summary>
		public ChoiceGroup[] mZoomLevel;
		public Gauge[] mProgress;
		public Item[] mSizeTextItem;
		
		/// <summary>
		/// Set from the UI thread by the cancel command and read by run between tiles. It ends the
		/// current zoom level and skips all the remaining ones.
		/// </summary>
		public bool mCancel = false;
		public Coordinate[] mBounding;
		public MapReference[] mMap;
		public bool mHasHeightMap;
		/// <summary>
		/// Number of rows. It is 0 when bit 4 of the atlas type is clear and the atlas's map count
		/// otherwise, plus one when a height map was put in front.
		/// </summary>
		public int mLength;
		/// <summary>
		/// Screen saved by showPreloader and restored by hide, so showPreloader has to run before
		/// hide.
		/// </summary>
		public Displayable mPrevious;
		
		public bool mDeleteMode = false; 
		/// <summary>
		/// mNumDownloads counts the tiles tried in load mode and mNumDownloadsOK the ones that
		/// arrived. mNumExist counts the tiles already found on disk, in either mode.
		/// </summary>
		public int mNumDownloadsOK;
		public int mNumDownloads;
		public int mNumExist;
		
		private void  initMembers()
		{
			mDeleteMode = false;
		}
		
		public MapPreloader(Coordinate[] bounding, MapAtlas atlas, MapAtlas heightMap, bool load_delete):base(load_delete?pelvabex.lang.StringTable.mCmdKarteSpeichern:pelvabex.lang.StringTable.mCmdKarteLoeschenArea)
		{
			initMembers();
			setTicker(null);
			addCommand(load_delete?CMD_LOAD:CMD_DELETE);
			addCommand(CMD_CANCEL);
			setCommandListener(this);
			setItemStateListener(this);
			
			mDeleteMode = !load_delete;
			mBounding = bounding;
			mMap = atlas.getMapReferences();
			mLength = ((atlas.mType & 4) == 0)?0:mMap.Length;
			
			try
			{
				if (heightMap != null)
				{
					MapReference[] refs = heightMap.getMapReferences();
					if (refs != null && refs.Length > 0)
					{
						// The height map's first reference goes to index 0 and the atlas maps move
						// up by one, so it becomes the last row. For example, three atlas maps
						// give an mMap of length 4, and row 3 shows the height map.
						MapReference[] extended = new MapReference[mMap.Length + 1];
						System.SystemJava.arraycopy(mMap, 0, extended, 1, mMap.Length);
						mMap = extended;
						mMap[0] = refs[0];
						mLength++;
						mHasHeightMap = true;
					}
				}
			}
			catch (System.Exception e)
			{
				System.ExceptionEx.printStackTrace(e);
				Log.logErrorNoUi("MapPreloader", e);
			}
			
			if (mLength > 0)
			{
				mZoomLevel = new ChoiceGroup[mLength];
				mProgress = new Gauge[mLength];
				mSizeTextItem = new Item[mLength];
				
				for (int i = 0; i < mLength; i++)
				{
					// Only the last row can be the height-map row, because it shows mMap[0]. That
					// row gets a fixed label instead of the map type.
					bool isHeightProgressKindOfHack = (i == mLength - 1) && mHasHeightMap;
					addItemsForOneZoomStep(i, mMap[mLength - i - 1], isHeightProgressKindOfHack?pelvabex.lang.StringTable.mHeightData:null);
				}
			}
		}
		
		public virtual void  addItemsForOneZoomStep(int i, MapReference curMapRef, System.String displayNameOverride)
		{
			System.String mapTypeDisplays = (displayNameOverride != null)?displayNameOverride:curMapRef.mMapType;
			// One-element array used as an out parameter. getEstimatedMapSizeString writes the
			// estimated tile count into it, and that count becomes the gauge maximum.
			int[] progressHolder = new int[1];
			System.String mapSizeInfoStr = getEstimatedMapSizeString(curMapRef.getMap(), progressHolder);
			mProgress[i] = new Gauge(null, false, 100, 0);
			mZoomLevel[i] = new ChoiceGroup("", ChoiceGroup.MULTIPLE);
			mZoomLevel[i].append(mapTypeDisplays + " (" + mapSizeInfoStr + ")", null);
			mProgress[i].setMaxValue(progressHolder[0]);
			append(mZoomLevel[i]);
			append(mProgress[i]);
			// Each row starts checked. Unchecking it makes run skip the rest of that level's
			// tiles.
			mZoomLevel[i].setSelectedIndex(0, true);
		}
		
		public virtual void  showPreloader()
		{
			mPrevious = pelvabex.gui.GuiMaster.getDefaultDisplay().getCurrent();
			pelvabex.gui.GuiMaster.getDefaultDisplay().setCurrent(this);
		}
		
		public override void  hide()
		{
			pelvabex.gui.GuiMaster.getDefaultDisplay().setCurrent(mPrevious);
		}
		
		/// <summary>
		/// Estimates the tile count and download size for the bounding box at this map's detail.
		/// The box corners are turned into pixel points, and the absolute width and height give the
		/// area. Each tile is assumed to hold tileWidth squared over two bytes. For example, a 1024
		/// by 512 pixel box with 256-pixel tiles gives ceil(524288 / 65536) = 8 tiles of 32768
		/// bytes each. That is about 0.26 MB, so the "&lt; 1.0MB" text is returned.
		/// </summary>
		public virtual System.String getEstimatedMapSizeString(MapDescriptor md, int[] retMaxProgress)
		{
			int[] topleft = md.toXyPoint(mBounding[0]);
			int[] bottomright = md.toXyPoint(mBounding[1]);
			float tiled_width = pelvabex.util.MathUtil.absInt(topleft[0] - bottomright[0]);
			float tiled_height = pelvabex.util.MathUtil.absInt(topleft[1] - bottomright[1]);
			
			int tileWidth = md.getDetail().mTiledHeight;
			int ASSUMED_BYTES_PER_TILE = (tileWidth * tileWidth / 2);
			
			double numTiles = System.MathJava.ceil(tiled_width * tiled_height / (tileWidth * tileWidth));
			double mbest = numTiles / (1000f * 1000f) * ASSUMED_BYTES_PER_TILE;

			// The count is written only when the caller passes a non-empty array; null is
			// accepted.
			if (retMaxProgress != null && retMaxProgress.Length > 0)
			{
				retMaxProgress[0] = (int) numTiles;
			}
			if (mbest < 1.0)
			{
				return "< 1.0MB";
			}
			return "ca." + pelvabex.util.StringHelper.formatDouble(mbest, 1) + " MB";
		}
		
		public virtual void  itemStateChanged(Item item)
		{
		}

        /// <summary>
        /// Writes a summary of downloaded, existing and failed tiles into str_error[0], so the
        /// array needs at least one slot. Returns true when any tried download failed. For example,
        /// 12 tries with 9 successes report 3 errors.
        /// </summary>
        public virtual bool lastDownloadError(System.String[] str_error)
		{
			int num_download_errors = mNumDownloads - mNumDownloadsOK;
			System.String messageText = mNumDownloadsOK + " " + pelvabex.lang.StringTable.mMapDownlMapsOk + mNumExist + " " + pelvabex.lang.StringTable.mMapDownlMapsExisted;
			
			if (num_download_errors > 0)
			{
				messageText = messageText + num_download_errors + " " + pelvabex.lang.StringTable.mMapDownlMapsErr;
			}
			
			str_error[0] = messageText;
			return num_download_errors > 0;
		}
		public virtual void  run()
		{
			MapPreloader reference = this;
			System.Exception error = null;
			try
			{
				for (int i = 0; i < mLength; i++)
				{
					// Uses the same reversed index as the constructor, so mZoomLevel[i] and
					// mProgress[i] belong to this map.
					int downloadZoomLevelIndex = mLength - i - 1;
					MapDescriptor desc = mMap[downloadZoomLevelIndex].getMap();
					
					System.String directory = pelvabex.util.StringHelper.ensureSlashAtTheEnd(desc.getMapPath(MapDescriptorBase.IncludePkFileInPath));
					int[] boundTopLeft = desc.toXyPoint(mBounding[0]);
					int[] boundBottomRight = desc.toXyPoint(mBounding[1]);
					int w = desc.getDetail().mTiledHeight;
					// Dividing the pixel positions by the tile edge gives tile indexes. The swaps
					// below make both ranges ascending whatever order the corners came in, and
					// both ends of each range are inclusive.
					int smallX = boundTopLeft[0] / w;
					int smallY = boundTopLeft[1] / w;
					int bigX = boundBottomRight[0] / w;
					int bigY = boundBottomRight[1] / w;
					
					int tmp;
					if (smallX > bigX)
					{
						tmp = smallX;
						smallX = bigX;
						bigX = tmp;
					}
					
					if (smallY > bigY)
					{
						tmp = smallY;
						smallY = bigY;
						bigY = tmp;
					}
					
					bool shouldQuitLoop = false;
					int numTilesZoomLevel = 0;
					// Counts consecutive failures within this zoom level; any success resets it to
					// zero.
					int numErrorsInARow = 0;
					for (int x = smallX; x <= bigX; x++)
					{
						for (int y = smallY; y <= bigY; y++)
						{
							// Checked before every tile, so unchecking a row or cancelling takes
							// effect at the next tile.
							shouldQuitLoop = ! mZoomLevel[i].isSelected(0) || mCancel;
							if (shouldQuitLoop)
								break;
							
							// update progress
							mProgress[i].setValue(++numTilesZoomLevel);

							System.String remoteUrl = desc.getDetail().getImageRemoteUrl(x, y);
							System.String localPath = desc.getDetail().getImageName(directory, x, y);
							
							// A tile that is already on disk counts toward mNumExist in both
							// modes. In delete mode it is also removed, and a failed delete is
							// only logged.
							if (pelvabex.io.FileIo.exists(localPath))
							{
								if (this.mDeleteMode)
								{
									try
									{
										pelvabex.io.FileIo.delete(localPath);
									}
									catch (System.Exception)
									{
										pelvabex.util.Log.println("MAP DELETE ERROR!!!");
									}
								}
								mNumExist++;
							}
							else if (!this.mDeleteMode)
							{
								mNumDownloads++;
								try
								{
									byte[] tileData = pelvabex.io.NetContentLoader.getInstance().downloadFileMarker(localPath, remoteUrl, - 1, null);
									if (tileData == null)
									{
										numErrorsInARow++;
										// More than 100 empty results in a row end this zoom
										// level, but the next level still runs.
										if (numErrorsInARow > 100)
										{
											shouldQuitLoop = true;
										}
									}
									else
									{
										// For 3D maps, a sibling file with the .loc extension is
										// fetched from the matching remote path. Its result is not
										// checked and does not change the counters.
										bool downloadHeightFilesToo = desc.is3dMap();
										if (downloadHeightFilesToo)
										{
											localPath = pelvabex.io.FileIo.removeExt(localPath) + ".loc";
											if (remoteUrl != null)
											{
												remoteUrl = pelvabex.io.FileIo.removeExt(remoteUrl) + ".loc";
											}
											pelvabex.io.NetContentLoader.getInstance().downloadFileMarker(localPath, remoteUrl, - 1, null);
										}

										mNumDownloadsOK++;
										numErrorsInARow = 0;
									}
								}
								catch (System.Exception e)
								{
									System.ExceptionEx.printStackTrace(e);
									numErrorsInARow++;
									// More than 10 exceptions in a row stop the whole run. The
									// rethrown exception is stored by the outer catch and reported
									// after the screen closes.
									if (numErrorsInARow > 10)
									{ 
										throw e;
									}
								}
							}
						}
						if (shouldQuitLoop)
							break;
					}	
					if (mCancel)
					{
						break;
					}
				}
			}
			catch (System.Exception er)
			{
				error = er;
			}
			finally
			{
				System.Exception er = error;
				Form form = this;
				pelvabex.gui.GuiMaster.callSerially(new MapPreloader.PreloadFinishedRunnable(form, er, reference));
			}
		}
		
        /// <summary>
        /// Runs on the UI thread after run ends. It clears the ticker, which lets commandAction
        /// start another job, goes back to the saved screen, and logs the error if run stopped on
        /// one.
        /// </summary>
        public class PreloadFinishedRunnable : java.lang.Runnable
        {
            private Form mForm;
            private System.Exception mError;
            private MapPreloader mPreloader;
            public PreloadFinishedRunnable(Form form, System.Exception error, MapPreloader preloader)
            {
                this.mForm = form;
                this.mError = error;
                this.mPreloader = preloader;
            }

            public virtual void run()
            {
                ((Displayable)mForm).setTicker(null);
                mPreloader.hide();
                if (mError != null)
                {
                    Log.logError(StringTable.mError_0161, mError, false);
                }
            }
        }

		/// <summary>
		/// A non-null ticker marks a job in progress, so load or delete is ignored while one is
		/// running. Cancel sets mCancel, which the worker sees at its next tile, and leaves the
		/// form at once without waiting for the worker.
		/// </summary>
		public virtual void  commandAction(Command c, Displayable d)
		{
			if (c == CMD_LOAD && getTicker() == null)
			{
				new java.lang.Thread(this).start();
                setTicker(new Ticker(pelvabex.lang.StringTable.mCmdLoadMaps + "..."));
			}
			else if (c == CMD_DELETE && getTicker() == null)
			{
				new java.lang.Thread(this).start();
				setTicker(new Ticker(pelvabex.lang.StringTable.mDelete + "..."));
			}
			else if (c == CMD_CANCEL)
			{
				mCancel = true;
				hide();
			}
			else
			{
				hide();
			}
		}
	}
}
