/*
 * Stores a history entry for a tour kept inside a package file, identified only by its path. The
 * entry can rebuild its display name and serialize itself as "TourEntry;" plus the path. It
 * replays the tour by opening the track stored as tour.trk within that path.
 */
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.io;
using pelvabex.lang;
using pelvabex.track;
using pelvabex.track.tour;
using System;
using java.io;
using java.lang;
using java.util;

namespace pelvabex.history
{
	public class TourEntry : ObjectJava, IHistoryEntry
	{
		public string mTourFileName;

		public TourEntry(string fileName)
		{
	mTourFileName = fileName;
		}

		public virtual TrackItem getTrackItem()
		{
			return new TrackItem(this.mTourFileName);
		}

		public virtual string getName()
		{
			return this.getTrackItem().mName;
		}

		public virtual void replay()
		{
			// The prefix up to and including ".pk" names the package, and its TrackItem supplies
			// the print name, e.g. "/maps/alps.pk" keeps all 13 characters.
			int num = this.mTourFileName.indexOf(".pk");
			TrackItem trackItem = new TrackItem(this.mTourFileName.substring(0, num + 3), "");
			string text = this.mTourFileName + "/tour.trk";
			// Replay stops after the info box, so a missing package never reaches the Track
			// constructor; "tour.trk" lies inside the package file, so the package is checked.
			if (!FileIo.exists(this.mTourFileName))
			{
				AlertBox.showInfo2(StringTable.mInformation, StringTable.mFileDoesNotExist);
				return;
			}
			Track track = new Track(false, text, true);
			track.setPrintName(trackItem.mName);
			Application.getInstance().getTrack().openTrackWithOptionalMapSelectionApp(track, true, OpenTrackReason.ByUserDirectly);
		}

		public virtual string serializeToString()
		{
			return "TourEntry;" + this.mTourFileName;
		}

		/// <summary>
		/// Equality rests only on the path, as hashCode does, so two entries for the same file
		/// match.
		/// </summary>
		public override bool Equals(object other)
		{
			return other is TourEntry && this.mTourFileName.Equals(((TourEntry)other).mTourFileName);
		}

		public virtual int hashCode()
		{
			return this.mTourFileName.hashCode();
		}
	}
}
