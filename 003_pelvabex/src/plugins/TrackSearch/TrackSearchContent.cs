/*
 * Loads the track behind one track search result into mTrack. loadTrack maps the item's URL onto
 * the "touren" directory and downloads the file from mFromUrl when it is not there yet. It then
 * opens either the .trk file itself or the tour.trk inside a pk path through FileDB and parses it.
 * Every failure is rethrown as an IOException, while false means the download was canceled or no
 * readable track was found. loadMap returns true without doing anything.
 */
namespace pelvabex.plugins.TrackSearch
{
	using GuiMaster = pelvabex.gui.GuiMaster;
	using MapDescriptorBase = pelvabex.map.MapDescriptorBase;
	using TrackItem = pelvabex.track.tour.TrackItem;
	using Track = pelvabex.track.Track;
	using StringHelper = pelvabex.util.StringHelper;
	using FileConnection = javax.microedition.io.file.FileConnection;
	using HttpConnection = javax.microedition.io.HttpConnection;
	using FileDB = pelvabex.io.FileDB;
	using FileInputStream = pelvabex.io.FileInputStream;
	using InputStream = java.io.InputStream;
	using OutputStream = java.io.OutputStream;
	using IOException = java.io.IOException;
	using Connector = javax.microedition.io.Connector;
	using Exception = System.Exception;

	public class TrackSearchContent : java.lang.ObjectJava
	{
		public TrackItem mItem;
		public MapDescriptorBase mMap;
		public Track mTrack;

		public TrackSearchContent(TrackItem item)
		{
			mItem = item;
		}

		public virtual bool loadTrack()
		{
			InputStream @is = null;
			OutputStream os = null;
			HttpConnection htc = null;
			FileConnection fc = null;
			try
			{
				string @out;
				// A leading slash is dropped so the URL stays relative to the directory. The check
				// below rejects any ".." segment before anything is opened.
				if (mItem.mUrl.StartsWith("/"))
				{
					@out = StringHelper.ensureSlashAtTheEnd(TrackSearch.mApp.getDirectory("touren")) + mItem.mUrl.Substring(1);
				}
				else
				{
					@out = StringHelper.ensureSlashAtTheEnd(TrackSearch.mApp.getDirectory("touren")) + mItem.mUrl;
				}
				if (!staysInsideDirectory(mItem.mUrl))
				{
					throw new IOException("Invalid track path: " + mItem.mUrl);
				}
				fc = (FileConnection) Connector.open(@out, Connector.READ_WRITE);
				if (!fc.exists())
				{
					string fromurl = mItem.mFromUrl;
					try
					{
						// The download is refused when the status is not OK or the announced
						// length is above 2,000,000 bytes. A length of -1, meaning unknown,
						// passes, and the loop then reads until end of stream.
						htc = (HttpConnection) Connector.open(fromurl, Connector.READ_WRITE, true);
						htc.setRequestMethod(HttpConnection.GET);
						int code = htc.getResponseCode();
						@is = htc.openDataInputStream();
						int len = (int) htc.getLength();
						if (code != HttpConnection.HTTP_OK || len > 2000000)
						{
							throw new IOException("HTTP response code: " + code);
						}
						fc.create();
						os = fc.openOutputStream();
						byte[] buf = new byte[2048];
						int cnt = 0;
						// Copies in 2048-byte chunks until end of stream, until the announced
						// length is reached, or until the progress animation is canceled.
						do
						{
							int read = @is.read(buf);
							if (read == -1)
							{
								break;
							}
							if (read > 0)
							{
								os.write(buf, 0, read);
							}
							cnt += read;
						} while ((len < 0 || cnt < len) && !GuiMaster.isProgressAnimationCanceled());

						os.flush();
						// A canceled download leaves a partial file, so the stream is closed and
						// the file deleted before returning false.
						if (GuiMaster.isProgressAnimationCanceled())
						{
							try
							{
								if (os != null)
								{
									os.close();
									os = null;
								}
							}
							catch (Exception)
							{
							}
							fc.delete();
							return false;
						}
					}
					catch (Exception ex)
					{
						// On any failure the partial file is deleted before the exception is
						// rethrown to the outer handler.
						try
						{
							if (os != null)
							{
								os.close();
								os = null;
							}
						}
							catch (Exception)
							{
							}
						fc.delete();
						throw ex;
					}
					finally
					{
						// Closes and nulls every connection, including fc, so the outer finally
						// skips them later.
						try
						{
							if (@is != null)
							{
								@is.close();
								@is = null;
							}
						}
						catch (Exception)
						{
						}
						try
						{
							if (htc != null)
							{
								htc.close();
								htc = null;
							}
						}
						catch (Exception)
						{
						}
						try
						{
							if (os != null)
							{
								os.close();
								os = null;
							}
						}
						catch (Exception)
						{
						}
						try
						{
							if (fc != null)
							{
								fc.close();
								fc = null;
							}
						}
						catch (Exception)
						{
						}
					}
				}
				// The numbers 16 and 10 are passed to FileDB as given. Any other extension leaves
				// the stream null, and the method returns false.
				if (@out.EndsWith("trk"))
				{
					@is = FileDB.getFile(@out, (FileInputStream) null, 16);
				}
				else if (@out.EndsWith("pk"))
				{
					@out = @out + "/tour.trk";
					@is = FileDB.getFile(@out, (FileInputStream) null, 10);
				}
				if (@is != null)
				{
					mTrack = new Track(false, 2, @is, true);
					@is.close();
					@is = null;
					// The track is named after the full path it was read from, including any
					// appended "/tour.trk".
					mTrack.setName(@out);
				}
				else
				{
					return false;
				}
			}
			catch (Exception e)
			{
				// Any exception, including the IOExceptions thrown above, is wrapped in a new
				// IOException that carries its text.
				System.ExceptionEx.printStackTrace(e);
				throw new IOException(e.ToString());
			}
			finally
			{
				try
				{
					if (@is != null)
					{
						@is.close();
					}
				}
				catch (Exception)
				{
				}
				try
				{
					if (os != null)
					{
						os.close();
					}
				}
				catch (Exception)
				{
				}
				try
				{
					if (fc != null)
					{
						fc.close();
					}
				}
				catch (Exception)
				{
				}
				try
				{
					if (htc != null)
					{
						htc.close();
					}
				}
				catch (Exception)
				{
				}
			}
			return true;
		}

		public virtual bool loadMap()
		{
			return true;
		}

		private static bool staysInsideDirectory(string relative)
		{
			// Unescapes the URL first, so an encoded "%2E%2E" is also seen as "..". Both kinds of
			// slash split segments.
			string decoded = System.Uri.UnescapeDataString(relative);
			foreach (string part in decoded.Split('/', '\\'))
			{
				if (part == "..")
				{
					return false;
				}
			}
			return true;
		}
	}
}
