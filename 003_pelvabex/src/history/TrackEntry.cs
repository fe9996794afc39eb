/*
 * A history entry that remembers a track file path. It serializes as "TrackEntry;" followed by the
 * path, and replay checks that the file exists before opening it as a track. A path containing '#'
 * denotes one track inside a multi-track file, and Equals compares entries after stripping that
 * suffix.
 */
using FileIo = pelvabex.io.FileIo;
using StringTable = pelvabex.lang.StringTable;
using pelvabex.gui;

namespace pelvabex.history{
	
	public class TrackEntry : java.lang.ObjectJava, IHistoryEntry
	{
		
		public string mTrackFileName;
		
		
		public TrackEntry(string trackFileName){
			mTrackFileName = trackFileName;
		}
		
		
		public virtual string getName()
		{
			// A null path gives a null name instead of passing null on to FileIo.
			if( mTrackFileName == null )
				return null;
			return FileIo.getFileFromPath(mTrackFileName);
		}
		
		
		public virtual void replay(){
			// The track is only built and opened when its file still exists; "a#2.gpx" names a
			// track inside "a.gpx".
			if (!FileIo.exists( mTrackFileName ) && !FileIo.exists( normalizedTrackFilename(mTrackFileName) ))
			{
				AlertBox.showInfo2(StringTable.mInformation, StringTable.mFileDoesNotExist);
				return;
			}
			
			pelvabex.track.Track track = new pelvabex.track.Track( mTrackFileName );
			if(track != null)
			{
				pelvabex.apps.common.Application.getInstance().getTrack().openTrackWithOptionalMapSelectionApp(track, false, pelvabex.apps.common.OpenTrackReason.ByUserDirectly);
			}
		}
		
		
		public virtual string getTrackFileName()
		{
			return mTrackFileName;
		}
		
		
		public static string normalizedTrackFilename(string filename)
		{
			//'#' is a separator for multiple tracks in one file
			int multisep = filename.indexOf('#');
			// A '#' at index 0 is not treated as a separator. For "a#2.gpx", multisep is 1, so "a"
			// is kept and the extension from FileIo.getExt is appended.
			if(multisep > 0)
			{
				string ext = FileIo.getExt(filename);
				return filename.substring(0, multisep) + ext;
			
			}
			return filename;
		}
		
		public virtual string serializeToString()
		{
				return  "TrackEntry;"+
					this.mTrackFileName;
		}
		
		
		public override bool Equals(object other)
		{
			if(other is TrackEntry)
			{
				string other_filename = ((TrackEntry)other).mTrackFileName;
				string own_filename = this.mTrackFileName;
				// If either path is null the entries are unequal, even when both are null.
				if(other_filename != null && own_filename != null)
				{
					return normalizedTrackFilename(own_filename).Equals(normalizedTrackFilename(other_filename));
				}
			}
			return false;
		}

		
		public virtual int hashCode()
		{
			return System.ObjectEx.hashCode(mTrackFileName);
		}
	}
}
