/*
 * Abstract file dialog for picking track files by extension; subclasses decide what hiding the
 * dialog and selecting a file do.
 */
namespace pelvabex.track;


using pelvabex.gui;
using pelvabex.lang;

using javax.microedition.lcdui;

/**
 * File dialog for selecting a track file.
 */
public abstract class TrackSelectDialog : FileDialog {
  public static string[] mFilter = new string[] {".trk", ".pk", ".gpx"};
  public static string[] mFilterNoPk = new string[] {".trk", ".gpx"};

  /// <summary>
  /// The base gets mFilter, so .pk files are listed alongside .trk and .gpx, with a TrackDetailView
  /// showing details.
  /// </summary>
  public TrackSelectDialog(string start_dir, Command[] cmds) : base(StringTable.mTrackSelectDlg_Title, start_dir, 31, mFilter, new TrackDetailView(), cmds) {
  }

  public override abstract void hide();

  public override abstract void onFileSelected(string file_name);
} // end public abstract class TrackSelectDialog
