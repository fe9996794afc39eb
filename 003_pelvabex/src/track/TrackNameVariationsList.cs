/*
 * Implicit list offering three track name proposals built from the first geocoded location: the
 * address, the default name plus the address, and the default name alone. It shows itself over the
 * current displayable and restores that one on any command. On selection it makes the name unique
 * against the files in the tracks directory before passing it to the subclass's
 * onTrackNameSelected.
 */
using onyx.microedition.lcdui;

using java.lang;

using pelvabex.util;
using pelvabex.lang;
using pelvabex.io;
using pelvabex.apps.common;
using pelvabex.location;
using pelvabex.gui;

using System;
using javax.microedition.lcdui;

namespace pelvabex.track
{
public abstract class TrackNameVariationsList : RichList, javax.microedition.lcdui.CommandListener
{
public abstract void onTrackNameSelected(string trackName);

public javax.microedition.lcdui.Displayable mPreviousDisplayable;

public TrackNameVariationsList(INamedLocation[] namedLocations) : base(StringTable.mTrackNameAutoTitle, javax.microedition.lcdui.List.IMPLICIT)
{
setVisualisationModeEx(onyx.microedition.lcdui.VisualisationMode.TransparentOverlay);
this.setCommandListener(this);
// Reads element 0, so the array must not be empty; the caller only opens the list for a non-empty
// result.
appendTrackNameVariation(normalizeTrackName(namedLocations[0].getName()), StringTable.mTrackNameInfoAddress);
appendTrackNameVariation(TrackUtil.getDefaultTrackName() + " " + normalizeTrackName(namedLocations[0].getName()), StringTable.mTrackNameInfoAddressWithDate);
appendTrackNameVariation(TrackUtil.getDefaultTrackName(), StringTable.mTrackNameInfoDefault);
}
public virtual void appendTrackNameVariation(string trackname, string description)
{
appendEx(new onyx.microedition.lcdui.ListItem(trackname, pelvabex.util.Icons.getIcon("track.png"), description));
}
public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d)
{
if (c == javax.microedition.lcdui.List.SELECT_COMMAND)
{
try
{
int thisItem = getSelectedIndex();
string trackName = getString(thisItem);
onTrackNameSelected(createNotExistingTrackFileName(trackName));
}
catch (System.Exception ex)
{
Log.logError(StringTable.mError_0175, ex);
}
}
// Runs for every command, including after a failed selection.
hide();
}
public static string normalizeTrackName(string trackName)
{
// Two passes, because one pass judges each character by its neighbours in the input. In "a -, b"
// the dash is dropped only after the space was kept, giving "a , b"; the second pass removes that
// space before the comma.
return normalizeTrackNameOnePass(normalizeTrackNameOnePass(trackName));
}
public static string normalizeTrackNameOnePass(string trackName)
{
java.lang.StringBuffer s = new java.lang.StringBuffer();
int len = StringEx.Length(trackName);
char prev = 'Z';
char next = 'Z';
for (int i = 0; i < len; i++)
{
char c = StringEx.charAt(trackName, i);
// Digits are always kept. Dashes and slashes are removed. Other characters are kept only if they
// are umlauts or have codes 20 to 126, and then only when they are not a space before a comma or a
// space, or a second comma in a row.
if ('0' > c || c > '9')
{
switch (c)
{
case '-':
case '/':
continue;
}
if (StringTableFix.isUmlaut(c) || (c < 127 && c >= 20))
{
if (i + 1 < len)
{
next = StringEx.charAt(trackName, i + 1);
}

if (c == ' ' && next == ',')
{
continue;
}
if (c == ' ' && next == ' ')
{
continue;
}

if (c == ',' && prev == ',')
{
continue;
}
s.append(c);
prev = c;
}
}
else
{
s.append(c);
prev = c;
}
}
return s.ToString();
}
/// <summary>
/// Tries the name, then name(1), name(2) and so on. If 9999 candidates all exist, it returns
/// name(9999) without checking it.
/// </summary>
public static string createNotExistingTrackFileName(string filename)
{
string ret = filename;
string tracksDir = Application.getInstance().getDirectory("tracks");
for (int i = 0; i < 9999; i++)
{
string path = FileIo.combinePath(tracksDir, ret + ".trk");
if (!FileIo.exists(path))
{
break;
}
ret = filename + "(" + (i + 1) + ")";
}
return ret;
}

public virtual void showDisplayable()
{
// Remembered for hide; calling hide before this would set the current displayable to null.
mPreviousDisplayable = GuiMaster.getDefaultDisplay().getCurrent();
GuiMaster.getDefaultDisplay().setCurrent(this);
}
public virtual void hide()
{
GuiMaster.getDefaultDisplay().setCurrent(mPreviousDisplayable);
}
}
}
