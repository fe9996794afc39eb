/*
 * Text field for a track name with a command that proposes names from the current map location.
 * The listener checks the network and the location, then autoGenerateTrackName hands a geocoding
 * lookup to Executor while a progress ticker shows. The results are queued with
 * GuiMaster.callSerially to open a TrackNameVariationsList, and the chosen name is written back
 * into the field.
 */
using onyx.microedition.lcdui;

using pelvabex.util;
using pelvabex.lang;
using pelvabex.apps.common;
using pelvabex.location;

using System;
using java.lang;

using onyx.services;

using pelvabex.gui;

namespace pelvabex.track
{
public class TrackNameTextField : javax.microedition.lcdui.TextField
{
public javax.microedition.lcdui.Command AutoGenerateTrackNameCommand;
private void initMembers()
{
AutoGenerateTrackNameCommand = new ItemButtonCommand(StringTable.mTrackNameTextField_Automatic);
}
/// <summary>
/// Allows up to 100 characters with no input restriction.
/// </summary>
public TrackNameTextField(string title, string defaultName) : base(title, defaultName, 100, javax.microedition.lcdui.TextField.ANY)
{
TrackNameTextField textField;
textField = this;
initMembers();
this.addCommand(AutoGenerateTrackNameCommand);
// The listener does not check which command fired, so every item command on this field starts the
// lookup.
this.setItemCommandListener(new ItemCommandListener__1(textField));
}

public virtual void autoGenerateTrackName(Coordinate coordinate)
{
TrackNameTextField textField;
textField = this;
Executor.exec(new Runnable__1(coordinate, textField), 981);
}

public class ItemCommandListener__1 : javax.microedition.lcdui.ItemCommandListener
{
private TrackNameTextField mTextField;
public ItemCommandListener__1(TrackNameTextField textField)
{
this.mTextField = textField;
}
public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Item item)
{
// Without a network, or without a map location, only an error is logged.
if (!Application.hasNet())
{
Log.logError(StringTable.mError_0171);
}
else
{
Coordinate coordinate = Application.getInstance().getMap().getLocation();
if (coordinate != null)
{
mTextField.autoGenerateTrackName(coordinate);
}
else
{
Log.logError(StringTable.mError_0172);
}
}
}
}

public class Runnable__1 : java.lang.Runnable
{
private pelvabex.location.Coordinate coordinate;
private TrackNameTextField mTextField;
public Runnable__1(pelvabex.location.Coordinate coordinate, TrackNameTextField textField)
{
this.coordinate = coordinate;
this.mTextField = textField;
}
public virtual void run()
{
pelvabex.location.IGeocodingService geocodingService = onyx.services.ServiceManager.me().getGeocodingService();
// With no geocoding service, nothing happens and no ticker is shown.
if (geocodingService != null)
{
GuiMaster.startProgressAnimationTicker(true, StringTable.mAutoTrackName);
try
{
pelvabex.location.INamedLocation[] localtions = geocodingService.searchByLocation(coordinate);
// A null or empty result opens no list; the finally block still stops the ticker.
if (localtions != null && localtions.Length > 0)
{
GuiMaster.callSerially(new Runnable__1.Runnable__2(localtions, mTextField));
}
}
catch (System.Exception ex)
{
Log.logErrorNoUi("autoGenerateTrackName", ex);
}
finally
{
// Runs on success, on an empty result and on exceptions alike.
GuiMaster.startProgressAnimationTicker(false, null);
}
}
}
public class Runnable__2 : java.lang.Runnable
{
private pelvabex.location.INamedLocation[] locations;
private TrackNameTextField mTextField;
public Runnable__2(pelvabex.location.INamedLocation[] locations, TrackNameTextField textField)
{
this.locations = locations;
this.mTextField = textField;
}
public virtual void run()
{
TrackNameVariationsList trackNameVariationsList = new TrackNameVariationsList__1(locations, mTextField);
trackNameVariationsList.showDisplayable();
}
public class TrackNameVariationsList__1 : TrackNameVariationsList
{
private TrackNameTextField mTextField;
public TrackNameVariationsList__1(pelvabex.location.INamedLocation[] p0, TrackNameTextField textField) : base(p0)
{
this.mTextField = textField;
}
/// <summary>
/// The name arrives already suffixed to be unique among existing track files.
/// </summary>
public override void onTrackNameSelected(string trackName)
{
mTextField.setString(trackName);
}
}
}
}
}
}
