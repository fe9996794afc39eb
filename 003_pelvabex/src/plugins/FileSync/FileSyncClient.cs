/*
 * Keeps a local folder tree in step with a remote server over HTTP. It compares file lists from
 * both sides, renames entries marked deleted, uploads and downloads changed files, and fetches map
 * folders as tar streams. A sync runs through start, either directly or via run on another thread.
 * start resets the cancel flag, the last error and the progress cache, then calls syncTracks
 * and/or syncOverlays, which both use syncXxx. Each step reports through
 * progressCurrentItemInternal. That method is also where a pending cancel takes effect, as an
 * exception.
 */
using System;
using pelvabex.plugins.FileSync;
using pelvabex.io;
using pelvabex.util;


namespace pelvabex.plugins.FileSync
{
	public class FileSyncClient : java.lang.ObjectJava, java.lang.Runnable
	{
		/// <summary>
		/// Progress levels index lastProgressItem, so every level must be below LEVEL_MAX.
		/// </summary>
		public const int LEVEL_TEXT = 0;
		public const int LEVEL_PERCENT = 1;
		public const int LEVEL_ITEM_FINISHED = 2;
		public const int LEVEL_FINISHED = 3;
  
		public const int LEVEL_MAX = 4;
  
		/// <summary>
		/// Bit flags for start. SYNC_DEFAULT is 1|2|8 = 11: tracks go both ways, overlays only from
		/// server to client.
		/// </summary>
		public const int SYNC_TRACKS_TOSRV = 1;
		public const int SYNC_TRACKS_TOCLT = 2;
		public const int SYNC_OVERLAYS_TOSRV = 4;
		public const int SYNC_OVERLAYS_TOCLT = 8;
		public const int SYNC_DEFAULT = SYNC_TRACKS_TOSRV | SYNC_TRACKS_TOCLT | SYNC_OVERLAYS_TOCLT;
  
		/// <summary>
		/// Holds the user and password; every HttpConnectionHelper is built with this table.
		/// </summary>
		public java.util.Hashtable mProperties;

		public string mServerUrl;
		/// <summary>
		/// Set by run when the sync throws, and cleared by start, so after a threaded run it tells
		/// the caller whether the last attempt failed.
		/// </summary>
		public Exception mLastAsyncResult;
		/// <summary>
		/// Set by cancel, possibly from another thread. It is read only in
		/// progressCurrentItemInternal, so a cancel takes effect at the next progress report rather
		/// than mid-transfer.
		/// </summary>
		public bool mCancel;
		public string mBasePath;
		public int mSyncFlags;

		/// <summary>
		/// Counts local renames and downloads in syncXxx. start does not reset it, so it
		/// accumulates over every sync on this instance.
		/// </summary>
		public int mLocalModifiedFileCount = 0;

		/// <summary>
		/// Shared by construction only; start re-creates lastProgressItem itself so each run begins
		/// with an empty progress cache.
		/// </summary>
		private void initMembers()
		{
			mProperties = new java.util.Hashtable();
			mCancel = false;
                        // init to 4 (as LEVEL_MAX)
 		        lastProgressItem = new String[4];
		}
  

		public FileSyncClient(String serverUrl, String localBasePath, String user, String password, int syncFlags)
		{
			initMembers();

			mServerUrl = serverUrl;
			mBasePath = localBasePath;

			mProperties.put("user", user);
        		mProperties.put("password", password);

			mSyncFlags = syncFlags;
		}

		public virtual int getLocalModifiedFileCount()
		{
			return mLocalModifiedFileCount;
		}

		public virtual void cancel()
		{
			mCancel = true;
		}

		/// <summary>
		/// Thread entry point. Any failure is logged and kept in mLastAsyncResult, and a FINISHED
		/// report is still sent. Any exception from that report is swallowed, so run itself never
		/// throws.
		/// </summary>
		public virtual void run()
		{
			try
			{
				start(mSyncFlags);
			}
			catch (Exception e)
			{
				SystemJava.out2.println("ERROR: " + e);
				mLastAsyncResult = e;
				try
				{
					progressCurrentItemInternal(LEVEL_FINISHED, "");
				}
				catch (Exception)
				{
				}
		}
		}

		/// <summary>
		/// Tracks are always synced before overlays. The final FINISHED report passes the cancel
		/// check, so it is sent even when mCancel was set after the last item.
		/// </summary>
		public virtual void start(int flags)
		{
			mLastAsyncResult = null;
			mCancel = false;
			lastProgressItem = new String[LEVEL_MAX];

			bool tracksToServer = (flags & SYNC_TRACKS_TOSRV) != 0;
			bool tracksToClient = (flags & SYNC_TRACKS_TOCLT) != 0;
			if (tracksToServer || tracksToClient)
			{
				syncTracks(tracksToServer, tracksToClient);
			}

			bool overlaysToServer = (flags & SYNC_OVERLAYS_TOSRV) != 0;
			bool overlaysToClient = (flags & SYNC_OVERLAYS_TOCLT) != 0;
			if (overlaysToServer || overlaysToClient)
			{
				syncOverlays(overlaysToServer, overlaysToClient);
			}


			progressCurrentItemInternal(LEVEL_FINISHED, "");
		}

		public virtual String getBasePath()
		{
			return mBasePath;
		}

		/// <summary>
		/// Rejects any path with a ".." segment, split on either slash kind, so a server-supplied
		/// name cannot reach outside the base folder. For example, "tracks/../x" throws, while
		/// "tracks/a..b" is allowed.
		/// </summary>
		public virtual String CreateFullPath(String folderOrFile)
		{
			if (containsParentSegment(folderOrFile))
			{
				throw new Exception("Ungültiger Dateiname: \"" + folderOrFile + "\"!");
			}
			String basePath = StringHelper.ensureSlashAtTheEnd(getBasePath());
			return basePath + folderOrFile;
		}

		/// <summary>
		/// A null path counts as having no parent segment; CreateFullPath then concatenates it as
		/// it stands.
		/// </summary>
		private static bool containsParentSegment(String path)
		{
			if (path == null)
				return false;
			foreach (String segment in path.Split('/', '\\'))
			{
				if (segment == "..")
					return true;
			}
			return false;
		}


		/// <summary>
		/// Lists the maps folder on both sides to depth 1 and takes the entries in the same
		/// argument order that syncXxx uses for filesOnServer. For each entry, the whole containing
		/// folder is downloaded again.
		/// </summary>
		public virtual void syncMaps()
		{
			FileList remoteList = getFileListRemote("maps", 1);
			FileList localList = getFileListLocal("maps", 1);
			FileList filesOnClient = FileList.changedFiles(false, false, remoteList, localList);
			int cntMapsToLoad = filesOnClient.getFileCount();

			for (int i = 0; i < cntMapsToLoad; i++)
			{
				FileList.FileListEntry fle = filesOnClient.getFile(i);

				// russisches LOCALE hat in Windows Pfadtrenner \ 
				// folglich konnte SRD nicht geladen werden!
				String mapToLoad = FileIo.getDirectoryFromPath(fle.mRealtivFullFileName);

				// The returned value is the name of the last file fully read from the tar stream.
				// A map counts as loaded only if that name contains "atlas.mf"; otherwise the
				// throw stops the remaining maps.
				String mapToLoad2 = "maps/" + mapToLoad;
				String item = "Hole Karte: " + mapToLoad;
				progressCurrentItemInternal(LEVEL_TEXT, item);
				String atlasmf = getFolder(mapToLoad2);

				if (StringEx.indexOf(atlasmf, "atlas.mf") < 0)
				{
					// den Throw mal rein, damit das APP die Karte neu laden versucht!
					throw new Exception("Karte konnte nicht vollständig geladen werden \"" + mapToLoad2 + "\"!");
				}
				progressCurrentItemFinished();
			}

			// Only when nothing needed loading is the up-to-date message shown.
			if (cntMapsToLoad == 0)
			{
				progressCurrentItemInternal(LEVEL_TEXT, "Karten: alles aktuell.");
				progressCurrentItemFinished();
			}
		}

		/// <summary>
		/// The version string is discarded; the call only checks that a request round-trip
		/// completes without throwing.
		/// </summary>
		public virtual void isAlive()
		{
			getVersion();
		}

		public virtual void syncTracks(bool toserver, bool toclient)
		{
			syncXxx("tracks", toserver, toclient);
		}

		public virtual void syncOverlays(bool toserver, bool toclient)
		{
			syncXxx("overlays", toserver, toclient);
		}

		/// <summary>
		/// Works in four phases in a fixed order. First, server-side renames for entries deleted on
		/// the client. Second, local renames for entries deleted on the server. Third, uploads.
		/// Fourth, downloads. Entries marked deleted are never copied. filesOnClient holds local
		/// entries that differ from the server, and filesOnServer holds the reverse.
		/// </summary>
		public virtual void syncXxx(String folderName, bool toserver, bool toclient)
		{
			FileList remoteList = getFileListRemote(folderName, -1);
			FileList localList = getFileListLocal(folderName, -1);

			// Despite its name, this stays true only while every enabled direction has an empty
			// change list; it then triggers the "alles aktuell" message.
			bool allfilesAreModified = true;

			FileList filesOnClient = FileList.changedFiles(false, false, localList, remoteList);
			FileList filesOnServer = FileList.changedFiles(false, false, remoteList, localList);

			if (toserver)
			{
				{
					int cnt = filesOnClient.getFileCount();
					for (int cntReverse = 0; cntReverse < cnt; cntReverse++)
					{
						FileList.FileListEntry fl = filesOnClient.getFile(cntReverse);
						// A deletion is mirrored only when the server still has the undeleted name
						// and hasChanged reports 0 against it. A file edited on the server is
						// therefore not renamed away.
						if (fl.isDeletedFile())
						{
							String fileNameUndeleted = fl.getUndeletedFileName();
							FileList.FileListEntry flOnServer = remoteList.getFile(fileNameUndeleted);
							if (flOnServer != null)
							{
								if (flOnServer.hasChanged(fl, false) == 0)
								{
									fileNameUndeleted = FileIo.combinePath(folderName, fileNameUndeleted);
									SystemJava.out2.println("remote-rename-from: " + fileNameUndeleted);
									SystemJava.out2.println("remote-rename-to  : " + fl.getDeletedFileName(false));
									renameFile(fileNameUndeleted, fl.getDeletedFileName(false));
									flOnServer.markAsDeleted();
								}
							}
						}
					}
				}
			}

			// Rename files before we copy files from server to client 
			// in order to drop already renamed Routes(/fts).
			if (toclient)
			{
				{
					// there were some blue tracks in tracks folder ...
					int cnt = filesOnServer.getFileCount();
					// Mirror of the upload-side rename loop: the local copy is renamed to its
					// deleted name only if it matches the server entry. Each rename counts as a
					// local modification.
					for (int i = 0; i < cnt; i++)
					{
						FileList.FileListEntry flOnServer = filesOnServer.getFile(i);
						if (flOnServer.isDeletedFile())
						{
							String srvFileName = flOnServer.getUndeletedFileName();
							FileList.FileListEntry flOnClient = localList.getFile(srvFileName);
							if (flOnClient != null)
							{
								if (flOnClient.hasChanged(flOnServer, false) == 0)
								{
									String newFileNameOnClient = flOnClient.getDeletedFileName(false);
									SystemJava.out2.println("localRename-from: " + flOnClient.mFullFileName);
									SystemJava.out2.println("localRename-to  : " + newFileNameOnClient);
									{
										mLocalModifiedFileCount++;
										// The stored full name may contain backslashes; they are
										// turned into slashes before the rename.
										FileIo.rename(StringEx.replace(flOnClient.mFullFileName, '\\', '/'), newFileNameOnClient);
										flOnClient.markAsDeleted();
									}
								}
							}
						}
					}
				}
			}
		

			// Each upload is bracketed by a text report and a finished report. The text report
			// throws on cancel before the transfer starts.
			if (toserver)
			{
				int cntFilesOnClient = filesOnClient.getFileCount();
				if (cntFilesOnClient > 0)
					allfilesAreModified = false;

				for (int i = 0; i < cntFilesOnClient; i++)
				{
					FileList.FileListEntry flOnClient = filesOnClient.getFile(i);
					if (!flOnClient.isDeletedFile())
					{
						String item = "Schicke Datei: " + flOnClient.mRealtivFullFileName;
						progressCurrentItemInternal(LEVEL_TEXT, item);

						putFile(FileIo.combinePath(folderName, flOnClient.mRealtivFullFileName));

						progressCurrentItemFinished();
					}
				}
			}

			// Downloads count toward mLocalModifiedFileCount before the transfer, so a failed
			// download is still counted.
			if (toclient)
			{
				int cntFilesOnServer = filesOnServer.getFileCount();
				if (cntFilesOnServer > 0)
					allfilesAreModified = false;

				for (int i = 0; i < cntFilesOnServer; i++)
				{
					FileList.FileListEntry flOnServer = filesOnServer.getFile(i);
					if (!flOnServer.isDeletedFile())
					{
						String item = "Hole Datei: " + flOnServer.mRealtivFullFileName;
                                                progressCurrentItemInternal(LEVEL_TEXT, item);
						mLocalModifiedFileCount++;
						getFile(FileIo.combinePath(folderName + "/",flOnServer.mRealtivFullFileName));

						progressCurrentItemFinished();
					}
				}
			}

			if (allfilesAreModified)
			{
				progressCurrentItemInternal(LEVEL_TEXT, folderName + ": alles aktuell.");
				progressCurrentItemFinished();
			}
		}

		/// <summary>
		/// POSTs an empty body and hands the response to a tar parser that writes each entry under
		/// the base path. The one-element arrays act as shared mutable counters between this method
		/// and the parser. A TarEofReachedException is logged and treated as the end of the stream.
		/// The result is null if no file completed.
		/// </summary>
		public virtual String getFolder(String relativFoldername)
		{
			var me = this;
			String request = getDestinationServerUrl() + "/synchronize?op=getfolder&folder=" + encodeUrl(relativFoldername);
	
			HttpConnectionHelper tl = new HttpConnectionHelper(request, mProperties);
			long[] bytesRead = new long[1];
			long[] bytesTotal = new long[1];
	
			String[] lastSucessFullyReadFile = new String[1];
			try
			{
				tl.postData(null, 0, new TarStreamParser__1( bytesRead, bytesTotal, lastSucessFullyReadFile, relativFoldername,tl,me));
			}
			catch (TarStreamParser.TarEofReachedException e)
			{
				SystemJava.out2.println("e: " + e);
			}

			return lastSucessFullyReadFile[0];
		}

		public virtual String getVersion()
		{
			String request = getDestinationServerUrl() + "/synchronize?op=getversion";
			HttpConnectionHelper tl = new HttpConnectionHelper(request, mProperties);
			return tl.sendData("");
		}
		/// <summary>
		/// Callback for each tar entry. It keeps a running byte count that includes tar headers and
		/// padding, so progress can be compared against the HTTP content length.
		/// </summary>
		public class TarStreamParser__1 : TarStreamParser
		{
			private long[] bytesRead;
			private long[] bytesTotal;
			private String[] lastSucessFullyReadFile;
			private String relativFoldername;
			private HttpConnectionHelper tl;
			private FileSyncClient outerInstance;
			public TarStreamParser__1( long[] bytesRead,long[] bytesTotal,String[] lastSucessFullyReadFile,String relativFoldername,HttpConnectionHelper tl,FileSyncClient outerInstance)
			{
				this.bytesRead = bytesRead;
				this.bytesTotal = bytesTotal;
				this.lastSucessFullyReadFile = lastSucessFullyReadFile;
				this.relativFoldername = relativFoldername;
				this.tl = tl;
				this.outerInstance = outerInstance;
			}
			public override void processOneFile( java.io.DataInputStream is2,String fileName,long fileSize)
			{
				// The total comes from the connection's content length, read once on the first
				// entry while bytesTotal is still 0.
				if (bytesTotal[0] == 0){
					bytesTotal[0] = ((javax.microedition.io.ContentConnection)tl.mCurrentConnection).getLength();
				}
				
				String itemRelativFullFileName = pelvabex.util.StringHelper.ensureSlashAtTheEnd(relativFoldername) + fileName;

				itemRelativFullFileName = StringEx.replace(itemRelativFullFileName, '\\', '/');

				
				String fullFileName = outerInstance.CreateFullPath(itemRelativFullFileName);
				

				// fullFileName kann auch im Client nen '\' enthalten wenn die vom PC kommt...

				String dirOnly =  pelvabex.io.FileIo.getDirectoryFromPath(fullFileName);
				// Parent folders of the entry are created before it is written, so nested entries
				// in the tar can be stored.
				pelvabex.io.FileIo.createDirectoryRecursive(dirOnly);

				// 512 Byte für den HtppHeader addieren!
				bytesRead[0] += 512;

				// Und da wir die Serveranwort einfach so eingelesen haben ....
				new FileSyncClient.TarStreamParser__1.FileIo__1(fullFileName, 3,fileSize,is2,bytesTotal,bytesRead,outerInstance).process() ;

				// Updated only after the file body has been written, so an entry that fails midway
				// is never reported as the last successful one.
				lastSucessFullyReadFile[0] = fileName;

				// noch den tar 512 block beachten!
				int dvTarBlockLen = (int)fileSize % 512;
				// Tar data is padded to 512-byte blocks. For example, a fileSize of 1000 leaves
				// 488, so 24 padding bytes are counted: 512 header + 1000 + 24 = 1536, three full
				// blocks.
				if (dvTarBlockLen != 0)
				{
					bytesRead[0] += (512 - dvTarBlockLen);
				}

				outerInstance.progressReadData(bytesRead[0], bytesTotal[0]);
			}
			/// <summary>
			/// Copies exactly fileSize bytes of the current tar entry from the shared tar stream
			/// into the local file. The istream argument is not read.
			/// </summary>
			public class FileIo__1 : FileIo
			{
				private long fileSize;
				private java.io.DataInputStream is2;
				private long[] bytesTotal;
				private long[] bytesRead;
				private FileSyncClient outerInstance;
				public FileIo__1( String p0,long fileSize, java.io.DataInputStream is2,long[] bytesTotal,long[] bytesRead,FileSyncClient outerInstance):base(p0)
				{
					this.fileSize = fileSize;
					this.is2 = is2;
					this.bytesTotal = bytesTotal;
					this.bytesRead = bytesRead;
					this.outerInstance = outerInstance;
				}
				public FileIo__1( String p0,int p1,long fileSize, java.io.DataInputStream is2,long[] bytesTotal,long[] bytesRead,FileSyncClient outerInstance):base(p0,p1)
				{
					this.fileSize = fileSize;
					this.is2 = is2;
					this.bytesTotal = bytesTotal;
					this.bytesRead = bytesRead;
					this.outerInstance = outerInstance;
				}
				public FileIo__1( String p0,int p1,int p2,long fileSize, java.io.DataInputStream is2,long[] bytesTotal,long[] bytesRead,FileSyncClient outerInstance):base(p0,p1,p2)
				{
					this.fileSize = fileSize;
					this.is2 = is2;
					this.bytesTotal = bytesTotal;
					this.bytesRead = bytesRead;
					this.outerInstance = outerInstance;
				}
				public FileIo__1( String p0,int p1,Object p2,long fileSize, java.io.DataInputStream is2,long[] bytesTotal,long[] bytesRead,FileSyncClient outerInstance):base(p0,p1,p2)
				{
					this.fileSize = fileSize;
					this.is2 = is2;
					this.bytesTotal = bytesTotal;
					this.bytesRead = bytesRead;
					this.outerInstance = outerInstance;
				}
				/// <summary>
				/// Reads in chunks of at most 4096 bytes until fileSize bytes are copied. For
				/// example, 10000 bytes take 4096, 4096 and 1808 if each read returns in full.
				/// Progress is reported every 10 chunks. A read returning 0 or less ends the copy
				/// early with a warning, and any exception is printed and rethrown.
				/// </summary>
				public override void process( java.io.InputStream istream,java.io.OutputStream ostream,Object context)
				{
					int count = 0;
  
					try
					{
						byte[] readbuf = new byte[4096];
						long bytesReadFile = 0;
						while(true)
						{
							int len = (int)(fileSize - bytesReadFile);
							if (len > readbuf.Length) len = readbuf.Length;
							if (len <= 0) break;	// so werden immer alle bytes gelesen, auch wenn vom getdata nicht klar ist wann das Ende da ist!
                       	 
							len = is2.read(readbuf, 0, len);
							if (len <= 0) 
							{ 
								// das dürfte hier eigentloich nicht vorkommen, 
								// sonst gehen uns die Bytes verloren, die der HTTPTunnel nicht bytegenau mit ContentLength anmeldet!
								SystemJava.out2.println("WARNING: We should not reach that point i guess.");
								break; 
							}
							this.bytesRead[0] += len;
							ostream.write( readbuf,0,len);
											           	                       	 
							bytesReadFile += len;
							
							count++;
							if (count % 10 == 0)
							{
								outerInstance.progressReadData(bytesRead[0],bytesTotal[0]);
							}
						}
					}
					catch(Exception e)
					{
						e.printStackTrace();
						throw e;
					}
				}
			}
			/// <summary>
			/// Same copy logic as FileIo__1: exactly fileSize bytes from is2 into ostream, with
			/// progress every 10 chunks.
			/// </summary>
			public class FileIo__2 : FileIo
			{
				private long fileSize;
				private java.io.DataInputStream is2;
				private long[] bytesTotal;
				private long[] bytesRead;
				private FileSyncClient outerInstance;
				public FileIo__2( String p0,long fileSize, java.io.DataInputStream is2,long[] bytesTotal,long[] bytesRead,FileSyncClient outerInstance):base(p0)
				{
					this.fileSize = fileSize;
					this.is2 = is2;
					this.bytesTotal = bytesTotal;
					this.bytesRead = bytesRead;
					this.outerInstance = outerInstance;
				}
				public FileIo__2( String p0,int p1,long fileSize, java.io.DataInputStream is2,long[] bytesTotal,long[] bytesRead,FileSyncClient outerInstance):base(p0,p1)
				{
					this.fileSize = fileSize;
					this.is2 = is2;
					this.bytesTotal = bytesTotal;
					this.bytesRead = bytesRead;
					this.outerInstance = outerInstance;
				}
				public FileIo__2( String p0,int p1,int p2,long fileSize, java.io.DataInputStream is2,long[] bytesTotal,long[] bytesRead,FileSyncClient outerInstance):base(p0,p1,p2)
				{
					this.fileSize = fileSize;
					this.is2 = is2;
					this.bytesTotal = bytesTotal;
					this.bytesRead = bytesRead;
					this.outerInstance = outerInstance;
				}
				public FileIo__2( String p0,int p1,Object p2,long fileSize, java.io.DataInputStream is2,long[] bytesTotal,long[] bytesRead,FileSyncClient outerInstance):base(p0,p1,p2)
				{
					this.fileSize = fileSize;
					this.is2 = is2;
					this.bytesTotal = bytesTotal;
					this.bytesRead = bytesRead;
					this.outerInstance = outerInstance;
				}
				public override void process( java.io.InputStream istream,java.io.OutputStream ostream,Object context)
				{
					int count = 0;
  
					try
					{
						byte[] readbuf = new byte[4096];
						long bytesReadFile = 0;
						while(true)
						{
							int len = (int)(fileSize - bytesReadFile);
							if (len > readbuf.Length) len = readbuf.Length;
							if (len <= 0) break;	// so werden immer alle bytes gelesen, auch wenn vom getdata nicht klar ist wann das Ende da ist!
                       	 
							len = is2.read(readbuf, 0, len);
							if (len <= 0) 
							{ 
								// das dürfte hier eigentloich nicht vorkommen, 
								// sonst gehen uns die Bytes verloren, die der HTTPTunnel nicht bytegenau mit ContentLength anmeldet!
								SystemJava.out2.println("WARNING: We should not reach that point i guess.");
								break; 
							}
							this.bytesRead[0] += len;
							ostream.write( readbuf,0,len);
											           	                       	 
							bytesReadFile += len;
							
							count++;
							if (count % 10 == 0)
							{
								outerInstance.progressReadData(bytesRead[0],bytesTotal[0]);
							}
						}
					}
					catch(Exception e)
					{
						e.printStackTrace();
						throw e;
					}
				}
			}
		}

		/// <summary>
		/// Streams the server response straight into the local file; CreateFullPath applies the
		/// ".." check before the file is opened.
		/// </summary>
		public virtual void getFile(String relativFilename)
		{
			String url = getDestinationServerUrl() + "/synchronize?op=getfile&file=" + encodeUrl(relativFilename);
			HttpConnectionHelper tl = new HttpConnectionHelper(url, mProperties);
			new FileSyncClient.FileIo__3(CreateFullPath(relativFilename), 3, tl).process();
		}
		/// <summary>
		/// Writes the HTTP response body into the output stream that FileIo opened for the target
		/// file.
		/// </summary>
		public class FileIo__3 : FileIo
		{
			private HttpConnectionHelper tl;
			public FileIo__3( String p0,HttpConnectionHelper tl):base(p0)
			{
				this.tl = tl;
			}
			public FileIo__3( String p0,int p1,HttpConnectionHelper tl):base(p0,p1)
			{
				this.tl = tl;
			}
			public FileIo__3( String p0,int p1,int p2,HttpConnectionHelper tl):base(p0,p1,p2)
			{
				this.tl = tl;
			}
			public FileIo__3( String p0,int p1,Object p2,HttpConnectionHelper tl):base(p0,p1,p2)
			{
				this.tl = tl;
			}
			public override void process( java.io.InputStream istream,java.io.OutputStream ostream,Object context)
			{
				tl.storeData("", ostream);
			}
		}
		/// <summary>
		/// Same body as FileIo__3: stores the HTTP response into the file's output stream.
		/// </summary>
		public class FileIo__4 : FileIo
		{
			private HttpConnectionHelper tl;
			public FileIo__4( String p0,HttpConnectionHelper tl):base(p0)
			{
				this.tl = tl;
			}
			public FileIo__4( String p0,int p1,HttpConnectionHelper tl):base(p0,p1)
			{
				this.tl = tl;
			}
			public FileIo__4( String p0,int p1,int p2,HttpConnectionHelper tl):base(p0,p1,p2)
			{
				this.tl = tl;
			}
			public FileIo__4( String p0,int p1,Object p2,HttpConnectionHelper tl):base(p0,p1,p2)
			{
				this.tl = tl;
			}
			public override void process( java.io.InputStream istream,java.io.OutputStream ostream,Object context)
			{
				tl.storeData("", ostream);
			}
		}

		/// <summary>
		/// Uploads the local file as the request body, sized by the local file length. The server's
		/// reply goes through parseResult, which throws unless it starts with "OK;".
		/// </summary>
		public virtual void putFile(String relativFilename)
		{
			String url = getDestinationServerUrl() + "/synchronize?op=putfile&file=" + encodeUrl(relativFilename);
			HttpConnectionHelper tl = new HttpConnectionHelper(url, mProperties);
			String[] result = new String[1];
			new FileSyncClient.FileIo__5( CreateFullPath(relativFilename), result,tl).process();
			parseResult(result[0]);
		}
		/// <summary>
		/// Sends the input stream of the local file with its length and keeps the response text in
		/// result[0] for the caller.
		/// </summary>
		public class FileIo__5 : FileIo
		{
			private String[] result;
			private HttpConnectionHelper tl;
			public FileIo__5( String p0,String[] result,HttpConnectionHelper tl):base(p0)
			{
				this.result = result;
				this.tl = tl;
			}
			public FileIo__5( String p0,int p1,String[] result,HttpConnectionHelper tl):base(p0,p1)
			{
				this.result = result;
				this.tl = tl;
			}
			public FileIo__5( String p0,int p1,int p2,String[] result,HttpConnectionHelper tl):base(p0,p1,p2)
			{
				this.result = result;
				this.tl = tl;
			}
			public FileIo__5( String p0,int p1,Object p2,String[] result,HttpConnectionHelper tl):base(p0,p1,p2)
			{
				this.result = result;
				this.tl = tl;
			}
			public override void process( java.io.InputStream istream,java.io.OutputStream ostream,Object context)
			{
				result[0] = tl.sendData(istream, (int)getFileSize());
			}
		}
		/// <summary>
		/// Same body as FileIo__5: sends the local file and stores the reply in result[0].
		/// </summary>
		public class FileIo__6 : FileIo
		{
			private String[] result;
			private HttpConnectionHelper tl;
			public FileIo__6( String p0,String[] result,HttpConnectionHelper tl):base(p0)
			{
				this.result = result;
				this.tl = tl;
			}
			public FileIo__6( String p0,int p1,String[] result,HttpConnectionHelper tl):base(p0,p1)
			{
				this.result = result;
				this.tl = tl;
			}
			public FileIo__6( String p0,int p1,int p2,String[] result,HttpConnectionHelper tl):base(p0,p1,p2)
			{
				this.result = result;
				this.tl = tl;
			}
			public FileIo__6( String p0,int p1,Object p2,String[] result,HttpConnectionHelper tl):base(p0,p1,p2)
			{
				this.result = result;
				this.tl = tl;
			}
			public override void process( java.io.InputStream istream,java.io.OutputStream ostream,Object context)
			{
				result[0] = tl.sendData(istream, (int)getFileSize());
			}
		}

		/// <summary>
		/// Both the old and the new name are URL-encoded, and the reply must pass parseResult.
		/// </summary>
		public virtual void renameFile(String relativFilename, String newName)
		{
			String url = getDestinationServerUrl() + "/synchronize?op=renamefile&file=" + encodeUrl(relativFilename) + "&newfilename=" + encodeUrl(newName);
			HttpConnectionHelper tl = new HttpConnectionHelper(url, mProperties);
			parseResult(tl.sendData(""));
		}


		/// <summary>
		/// The folder is created first, so the listing also works on a first run before anything
		/// was synced.
		/// </summary>
		public virtual FileList getFileListLocal(String folder, int maxDepth)
		{
			String fullpath = FileIo.combinePath(getBasePath(), folder);
			FileIo.createDirectoryRecursive(fullpath);

			FileList fileList = new FileList(maxDepth, new String[] {fullpath});
			return fileList;
		}

		/// <summary>
		/// The folder name is inserted into the URL without encodeUrl. A reply starting with
		/// "ERROR;" is split after those 6 characters, and only its first field goes into the
		/// message.
		/// </summary>
		public virtual FileList getFileListRemote(String folder, int maxDepth)
		{
			String url = getDestinationServerUrl() + "/synchronize?op=getfilelist&folder=" + folder +"&maxdepth="+maxDepth;
			HttpConnectionHelper tl = new HttpConnectionHelper(url, mProperties);
			String result = tl.sendData("");
    
    
			if (StringEx.startsWith(result, "ERROR;") == true)
			{
				String[] serverError = StringHelper.split2(StringEx.substring(result, 6), ';');
				throw new Exception("Fehler von Remote: \"" + serverError[0] + "\"");
			}
			FileList fileList = FileList.fromString(result);
			return fileList;
		}

		/// <summary>
		/// Anything other than an "OK;" prefix throws. A well-formed error such as
		/// "ERROR;404;missing" becomes the message "404,missing". Any reply that does not split
		/// into three parts with "ERROR" first is reported whole as unexpected.
		/// </summary>
		public virtual void parseResult(String result)
		{
			if (StringEx.startsWith(result, "OK;") == true)
			{
				return; // OK
			}
    
			String[] parts = StringHelper.split(result, ';', 3);
    
			if (parts.Length != 3 || parts[0].Equals("ERROR") == false)
			{
				throw new Exception("Unexpected Response: \"" + result + "\"!");
			}
    
			throw new Exception(parts[1] +","+parts[2]);
		}

		/// <summary>
		/// Encodes the ISO-8859-1 bytes of the string. Digits, ASCII letters and the characters _ -
		/// / . pass through unchanged; every other byte becomes "%" plus StringHelper.byte2hex of
		/// that byte. Slashes are kept, so paths stay readable in the query.
		/// </summary>
		public static String encodeUrl(String str)
		{
			java.lang.StringBuffer sb = new java.lang.StringBuffer();
			byte[] buf = StringEx.getBytes(str, "ISO-8859-1");

			for (int i = 0, lenBuf = buf.Length; i < lenBuf; i++)
			{
				byte c = buf[i];

				if ('0' <= c && c <= '9')
					sb.append((char)c);
				else if ('A' <= c && c <= 'Z')
					sb.append((char)c);
				else if ('a' <= c && c <= 'z')
					sb.append((char)c);
				else if (c == '_' || c == '-' || c == '/' || c == '.')
				// Unreserved	  = alphanum | mark         
					sb.append((char)c);
				else
					sb.append("%" + StringHelper.byte2hex(c));
			}

			return sb.ToString();
		}

		public virtual String getDestinationServerUrl()
		{
			return mServerUrl;
		}

		/// <summary>
		/// Last text sent per level, indexed by the LEVEL_ constants, used to suppress repeated
		/// reports.
		/// </summary>
		public String[] lastProgressItem = new String[4];

		/// <summary>
		/// Every progress report passes through here. Unless the level is FINISHED, a pending
		/// cancel throws, which aborts the running sync. Reporting the same item again at the same
		/// level is dropped, whether it is the same reference or an equal string.
		/// </summary>
		public virtual void progressCurrentItemInternal(int level, String item)
		{
			if (level != LEVEL_FINISHED && mCancel)
			{
				throw new Exception("Abgebrochen!");
			}
    
			String last = lastProgressItem[level];
			if (last == item)
				return;
    
			if (last != null && last.Equals(item))
				return;
    
			progressCurrentItem(level, item);

			lastProgressItem[level] = item;

		}

		/// <summary>
		/// Default sink that only logs; subclasses can override it to drive a UI.
		/// </summary>
		public virtual void progressCurrentItem(int level, String item)
		{
			SystemJava.out2.println(level + ": " + item);
		}

		public virtual void progressCurrentItemFinished()
		{
			SystemJava.out2.println(" OK");
		}

		/// <summary>
		/// Computes the percentage in integer hundredths before dividing. For example, 1234 of 5000
		/// bytes gives 1234*10000/5000 = 2468, which becomes 24.68 and is sent as "24.68%".
		/// bytesTotal must not be 0, or the integer division throws.
		/// </summary>
		public virtual void progressReadData(long bytesRead, long bytesTotal)
		{
			long percentPrecision = 10000; //0.01%
			long percent = bytesRead * percentPrecision / bytesTotal;
			double percentDob = percent / (double)(percentPrecision / 100);
			progressCurrentItemInternal(LEVEL_PERCENT, percentDob + "%");
		}
	}
}
