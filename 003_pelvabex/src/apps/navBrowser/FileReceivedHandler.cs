/*
 * Imports a received file as a track by copying it into the application's "tracks" directory and
 * opening the copy in the track view. Errors are logged without any UI. A ".txt" file is first
 * read by the nested probe, which returns the copy's extension through a one-element string array.
 */
using pelvabex.apps.common;
using pelvabex.io;
using pelvabex.track;
using pelvabex.util;
using System;
using java.io;
using java.lang;

namespace pelvabex.apps.navBrowser
{
	public class FileReceivedHandler : ObjectJava
	{
		public const string TrackStartToken = "[track]";

		public virtual void fileReceived(string file)
		{
			if (file == null)
			{
				return;
			}
			try
			{
				string directory = Application.getInstance().getDirectory("tracks");
				string text = StringHelper.combinePath(directory, FileIo.getFileFromPath(file));
				string ext = FileIo.getExt(file);
				// The match is case-sensitive, so a ".TXT" file is copied under its own name
				// without probing.
				if (ext.Equals(".txt"))
				{
					// The extension defaults to ".trk". The probe switches it to ".gpx" when the
					// first line lacks the track token, e.g. route.txt becomes tracks/route.gpx.
					string[] ext2 = new string[]{ ".trk" };
					new TrackTypeProbe(file, ext2).process();
					text = StringHelper.combinePath(directory, FileIo.getFileFromPathNoExt(file) + ext2[0]);
				}
				Application.getInstance().getMap().enableReticle(false);
				FileIo.copyFile(file, text);
				Track track = new Track(text);
				if (track != null)
				{
					Application.getInstance().getTrack().openTrackApp(track, false, OpenTrackReason.ByUserDirectly);
				}
			}
			catch (System.Exception e)
			{
				Log.logErrorNoUi("#fileReceived", e);
			}
		}

		public class TrackTypeProbe : FileIo
		{
			private string[] ext;

			public TrackTypeProbe(string file, string[] ext) : base(file)
			{
				this.ext = ext;
			}

			public override void process(InputStream istream, OutputStream ostream, object context)
			{
				BufferedReader2 bufferedReader = new BufferedReader2(istream);
				string text = bufferedReader.readLine();
				text = StringEx.trim(text);
				if (!StringEx.contains(text, FileReceivedHandler.TrackStartToken))
				{
					this.ext[0] = ".gpx";
				}
			}
		}
	}
}
