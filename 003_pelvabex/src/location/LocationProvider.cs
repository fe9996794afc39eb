using System;
using System.Runtime.CompilerServices;
using pelvabex.apps.common;
using pelvabex.gps;
using pelvabex.lang;
using pelvabex.map;
using pelvabex.sound;
using pelvabex.statistic.filter;
using pelvabex.util;
using java.lang;
using java.util;
using java.io;

#nullable disable

namespace pelvabex.location;

/// <summary>gps provider class. the provider handles the gps source and the altitude values
/// used in combination with the gps position</summary>
public abstract class LocationProvider : ObjectJava, IPropertyListener, IProvider
{
	/// <summary>property for allowing assisted gps</summary>
	public const string PROPERTY_AGPS_ALLOWED = "agps";

	/// <summary>property for gps provider type (neotype, bluetooth, internal)</summary>
	public const string PROPERTY_GPS_SOURCE = "gps source";

	/// <summary>gps property for switching of compass functions</summary>
	public const string PROPERTY_USE_ORIENATION = "use orientation";

	/// <summary>property for the used coordinate format</summary>
	public const string PROPERTY_COORDINATE_FORMAT = "coordinate format";

	/// <summary>property for altitude adjustment</summary>
	public const string PROPERTY_GPS_ALT_ADJ = "alt_adjustment";

	/// <summary>property for the used gps altitude values</summary>
	public const string PROPERTY_ALT_VALUES = "alt_values";

	/// <summary>property for the filtering of altitude values</summary>
	public const string PROPERTY_ALT_FILTER = "alt_filter";

	/// <summary>type of the current provider</summary>
	public static int type = 0;

	/// <summary>altitude adjustment value</summary>
	public static int altAdjustment = 0;

	/// <summary>current instance of this provider</summary>
	public static LocationProvider This = null;

	/// <summary>no override state</summary>
	public const int STATE_NO_OVERRIDE = -1;

	/// <summary>gps state available</summary>
	public const int AVAILABLE = 1;

	/// <summary>gps state network available</summary>
	public const int NET_AVAILABLE = 4;

	/// <summary>gps state temporarily unavailable</summary>
	public const int TEMPORARILY_UNAVAILABLE = 2;

	/// <summary>gps state out of service</summary>
	public const int OUT_OF_SERVICE = 3;

	/// <summary>The provider states as the satellite icon shows them: a fix, or still starting.</summary>
	public const int STATUS_AVAILABLE = AVAILABLE;
	public const int STATUS_CONNECTING = TEMPORARILY_UNAVAILABLE;

	/// <summary>gps state started</summary>
	public const int GPS_STARTED = 5;

	/// <summary>gps state started from start application</summary>
	public const int GPS_STARTED_FROM_START_APP = 6;

	/// <summary>gps state stopped</summary>
	public const int GPS_STOPPED = 7;

	/// <summary>altitude source gps</summary>
	public const int ALT_GPS = 0;

	/// <summary>altitude source barometric</summary>
	public const int ALT_BAR = 1;

	/// <summary>altitude source model</summary>
	public const int ALT_MOD = 2;

	/// <summary>no filter is used for the altitude values</summary>
	public const int ALT_FILER_NO = 0;

	/// <summary>weak filter is used for the altitude values</summary>
	public const int ALT_FILER_LIGHT = 1;

	/// <summary>strong filter is used for the altitude values</summary>
	public const int ALT_FILER_STRONG = 2;

	/// <summary>very strong filter is used for the altitude values</summary>
	public const int ALT_FILER_VERY_STRONG = 3;

	/// <summary>
	/// provider type constants below are the values stored in the static type field; UNKNOWN leaves
	/// getInstance without an instance.
	/// </summary>
	public const int UNKNOWN = 0;

	/// <summary>constant for a bluetooth gps device</summary>
	public const int BLUETOOTH = 1;

	/// <summary>constant for a jsr179 compliant provider</summary>
	public const int JSR179 = 2;

	/// <summary>constant for the simulator</summary>
	public const int SIMULATOR = 3;

	/// <summary>
	/// this type is built as a receiver on a fixed serial port at 9600 baud.
	/// </summary>
	public const int HGE = 4;

	/// <summary>listener for location updates</summary>
	public Vector mListeners;

	/// <summary>
	/// static flag shared by init and getInstance; while false, init re-reads the gps source
	/// property and recomputes the type.
	/// </summary>
	public static bool mPropertiesInitialized;

	public bool mPause;

	/// <summary>
	/// time of the last color switch in milliseconds, used to throttle colorSwitch to one toggle
	/// per 500 ms.
	/// </summary>
	public static long mTime = 0;

	/// <summary>
	/// last state seen by signal; static so a new provider instance keeps the previous state and
	/// does not replay a sound.
	/// </summary>
	public static long mLastState = 0;

	/// <summary>
	/// when not -1 (STATE_NO_OVERRIDE), getState returns this value instead of asking the concrete
	/// provider.
	/// </summary>
	public int mOverrideState;

	public bool mStarted;

	/// <summary>
	/// altitude source from the alt_values property: 0 gps, 1 barometric, 2 height model.
	/// </summary>
	public int mAltValues;

	/// <summary>listener for gps timers</summary>
	public Vector mScheduledTimers;

	/// <summary>filter to smoothen altitude values</summary>
	public WeightedAverageFilter mWeightedAverageFilter;

	public const int EXE_ID = 123;

	/// <summary>starts reading from gps device in the specified mode
	/// after this operations the gps provider listeners will get notified in
	/// a second whether the gps state is TEMPORARILY_UNAVAILABLE or AVAILABLE.</summary>
	/// <param name="mode">enumerated in subclasses.</param>
	public abstract void startImpl(int mode);

	/// <summary>stops reading data from gps device.</summary>
	public abstract void stopImpl();

	/// <summary>get the current state of the gps provider</summary>
	/// <returns>equals one of the following field values: AVAILABLE, TEMPORARILY_UNAVAILABLE, OUT_OF_SERVICE.
	/// Subclasses may define additional states.</returns>
	public abstract int getStateImpl();

	public abstract ILocation getLastKnownLocation();

	public abstract void reset();

	/// <summary>
	/// listeners, override state and timers must exist before any property or start call, so the
	/// constructor runs this first.
	/// </summary>
	private void initMembers()
	{
		mListeners = new Vector();
		mOverrideState = -1;
		mScheduledTimers = new Vector();
	}

	/// <summary>method can be overwritten from device specific gps provider to show location provider status alerts</summary>
	public virtual void ShowLocationProviderStatusAltertsChecked()
	{
	}

	/// <summary>stops reading from gps device.
	/// after this operations the gps provider listeners will get notified in
	/// a second whether the gps state stopped possible subsequent calls get notified directly.
	///  i.e. you can't suppress the stop state message. </summary>
	public virtual void stop()
	{
		// stop is idempotent; a second call neither stops the device again nor sends another
		// stopped state.
		if (!mStarted)
		{
			return;
		}
		mStarted = false;
		stopImpl();
		try
		{
			// listeners read the state through getState during notification, so GPS_STOPPED is
			// reported only for this call and reset afterwards even if a listener throws.
			mOverrideState = 7;
			notifyLocationListeners(this);
		}
		finally
		{
			mOverrideState = -1;
		}
	}

	/// <summary>starts reading from gps device in the specified mode.
	/// after this operations the gps provider listeners will get notified in
	/// a second whether the gps state is TEMPORARILY_UNAVAILABLE or AVAILABLE.</summary>
	/// <param name="mode">enumerated in subclasses.</param>
	public virtual void start(int mode, int notificationState)
	{
		if (mStarted)
		{
			return;
		}
		try
		{
			// the start state is announced before startImpl, so listeners see it before any real
			// state from the device.
			mOverrideState = notificationState;
			notifyLocationListeners(this);
		}
		finally
		{
			mOverrideState = -1;
		}
		startImpl(mode);
		// set only after startImpl returns; if startImpl throws, the provider stays stopped and a
		// later start retries.
		mStarted = true;
		ApemapAnalytics.values().mConnectGPSCount++;
	}

	public virtual void start(int mode)
	{
		// 5 is GPS_STARTED.
		start(mode, 5);
	}

	/// <summary>get the current state of the gps provider</summary>
	/// <returns>equals one of the following field values: AVAILABLE, TEMPORARILY_UNAVAILABLE, OUT_OF_SERVICE.
	/// Subclasses may define additional states.</returns>
	public virtual int getState()
	{
		if (mOverrideState != -1)
		{
			return mOverrideState;
		}
		return getStateImpl();
	}

	/// <summary>determines whether this gps receiver can provide orientation information
	/// </summary>
	public virtual bool hasOrientation()
	{
		return false;
	}

	/// <summary>test if pressure sensor is usable (can be enabled)</summary>
	public virtual bool hasPressure()
	{
		return false;
	}

	/// <summary>test if compass is available and active</summary>
	public virtual bool isActive()
	{
		return false;
	}

	/// <summary>turn the magnetic sensor on or off.
	/// if this feature is not supported by the gps device, it returns false
	/// </summary>
	public virtual bool enableMagnetic(bool en)
	{
		return false;
	}

	/// <summary>enable or disable pressure sensoring</summary>
	public virtual bool enablePressure(bool en)
	{
		return false;
	}

	/// <summary>enable or disable pause of this provider
	/// </summary>
	public virtual void pause(bool p)
	{
		mPause = p;
	}

	/// <summary>
	/// resets the static provider; listeners are removed so a later getInstance starts with an
	/// empty list.
	/// </summary>
	public static void initStatic()
	{
		mPropertiesInitialized = false;
		if (This != null)
		{
			This.stop();
			if (This.mListeners != null)
			{
				This.mListeners.removeAllElements();
			}
			This = null;
		}
	}

	/// <summary>gets the instance of the gps provider; the first call to getInstance()
	/// will force the instanciation of the assigned provider type</summary>
	public static LocationProvider getInstance()
	{
		init();
		return getInstance(type);
	}

	/// <summary>returns the provider for the requested type.
	/// if there is an instance, we return this instance; otherwise the appropriate
	/// provider is instanciated.
	/// </summary>
	public static LocationProvider getInstance(int providerType)
	{
		Vector vector = null;
		// switching to another type stops the old provider but carries its listeners over to the
		// new one.
		if (This != null && type != providerType)
		{
			This.stop();
			vector = This.mListeners;
			This = null;
		}
		if (This == null)
		{
			type = providerType;
			mPropertiesInitialized = true;
			switch (type)
			{
				case 2:
				{
					// the internal provider is loaded by name so the class is only needed when
					// this type is selected.
					Class cls = Class.forName("pelvabex.location.LocationProviderInternal");
					This = (LocationProvider)cls.newInstance();
					type = 2;
					break;
				}
				case 1:
					This = new GpsReceiver();
					type = 1;
					break;
				case 4:
					This = new GpsReceiver("comm:AT5;baudrate=9600", true);
					break;
			}
			if (This != null)
			{
				// the old listener list replaces the new one only when the new provider has not
				// registered any itself.
				if (vector != null && This.mListeners.size() == 0)
				{
					This.mListeners = vector;
				}
				// each property is registered with this provider as listener and then applied
				// once, so static values such as altAdjustment are set before the first fix.
				PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_GPS_ALT_ADJ, string.Concat(PhoneInfo.getPhone().getDefaultGpsHeightCorrection()), new PropertyTypeInfo(72, 3, 2, StringTable.mPropAltAdjustment, StringTable.mPropAltAdjustmentInfo, null, This));
				This.propertyChanged(PROPERTY_GPS_ALT_ADJ);
				PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_AGPS_ALLOWED, "true", new PropertyTypeInfo(8, 2, 162, StringTable.mPropAGpsAllowed, StringTable.mPropAGpsAllowedInfo));
				PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_USE_ORIENATION, "true", new PropertyTypeInfo(8, 2, 2, StringTable.mPropUseCompass, StringTable.mPropUseCompassInfo));
				PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_COORDINATE_FORMAT, "0", new PropertyTypeInfo(8, 1, 2, StringTable.mPropCoordinateFormat, StringTable.mPropCoordinateFormatInfo, new PropertyValidatorChoice(Coordinate.COORDINATE_FORMATS), This));
				This.propertyChanged(PROPERTY_COORDINATE_FORMAT);
				// the barometric choice exists only when the phone can use pressure; on the
				// two-entry list index 1 is the height model, which propertyChanged maps to ALT_MOD.
				string[] choices = ((!PhoneInfo.getPhone().PropertyCanUsePressure) ? new string[2] { "GPS", "Höhenmodell" } : new string[3] { "GPS", "Luftdruck", "Höhenmodell" });
				PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_ALT_VALUES, "0", new PropertyTypeInfo(8, 3, 2, StringTable.mPropAltitudeSource, StringTable.mPropAltitudeSourceInfo, new PropertyValidatorChoice(choices), This));
				This.propertyChanged(PROPERTY_ALT_VALUES);
				PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_ALT_FILTER, "1", new PropertyTypeInfo(8, 3, 2, StringTable.mPropAltitudeFilter, StringTable.mPropAltitudeFilterInfo, new PropertyValidatorChoice(new string[4] { "Kein Filter", "Leichter Filter", "Starker Filter", "Sehr starker Filter" }), This));
				This.propertyChanged(PROPERTY_ALT_FILTER);
			}
		}
		return This;
	}

	public static int getType()
	{
		return type;
	}

	/// <summary>
	/// toggles the map color at most every 500 ms and only after the map has shown the previous
	/// color.
	/// </summary>
	public static void colorSwitch()
	{
		long num = SystemJava.currentTimeMillis();
		if (num - mTime > 500 && MapComponentAdapter.mIsShown)
		{
			MapComponentAdapter.mColorSwitch = !MapComponentAdapter.mColorSwitch;
			MapComponentAdapter.mIsShown = false;
			mTime = num;
		}
	}

	/// <summary>registers a class to listen for location updates.
	/// the list of listeners is kept sorted by priority: a new listener is inserted
	/// before the first listener whose priority is not greater than its own.</summary>
	public virtual void addLocationListener(ILocationListener listener)
	{
		object obj = mListeners;
		ILocationListener locationListener;
		lock (obj)
		{
			if (mListeners.contains(listener))
			{
				return;
			}
			int i;
			for (i = 0; i < mListeners.size(); i++)
			{
				locationListener = (ILocationListener)mListeners.elementAt(i);
				// insertion stops at the first listener with priority not greater, so higher
				// priorities come first and equal priorities keep the newest in front, e.g.
				// inserting 5 into 9,5,1 gives 9,5(new),5,1.
				if (locationListener != null && locationListener.getPriority() <= listener.getPriority())
				{
					break;
				}
			}
			mListeners.insertElementAt(listener, i);
		}
	}

	/// <summary>unregisters a class for location updates</summary>
	public virtual void removeLocationListener(ILocationListener listener)
	{
		object obj = mListeners;
		lock (obj)
		{
			mListeners.removeElement(listener);
		}
	}

	/// <summary>returns true if the listener is contained in the list of location listeners</summary>
	public virtual bool containsLocationListener(ILocationListener listener)
	{
		object obj = mListeners;
		bool result;
		lock (obj)
		{
			result = mListeners.contains(listener);
		}
		return result;
	}

	/// <summary>registers a gpstimer for periodic updates</summary>
	public virtual void addGpsTimer(GpsTimer timer)
	{
		object obj = mScheduledTimers;
		lock (obj)
		{
			if (!mScheduledTimers.contains(timer))
			{
				mScheduledTimers.addElement(timer);
			}
		}
	}

	/// <summary>deregisters a gpstimer for periodic updates</summary>
	public virtual void removeGpsTimer(GpsTimer timer)
	{
		object obj = mScheduledTimers;
		lock (obj)
		{
			mScheduledTimers.removeElement(timer);
		}
	}

	/// <summary>takes the altitude from the height model if the altitude
	/// of the location is not positive or the height difference is below 40
	/// @return true, if the altitude was taken from the height model
	/// </summary>
	public virtual bool takeAltitudeFromHeightModel(ILocation loc)
	{
		IMap map = Application.getInstance().getMap();
		Coordinate location = loc.getLocation();
		if (map != null && location != null)
		{
			int[] altitudeAndHeightDiff = map.getAltitudeAndHeightDiff(location);
			int num = altitudeAndHeightDiff[0];
			int num2 = altitudeAndHeightDiff[1];
			// the model value is used when gps gives no positive altitude or the height difference
			// is under 40.
			if (location.getAltitude() <= 0f || num2 < 40)
			{
				location.setAltitude(num);
				return true;
			}
		}
		return false;
	}

	/// <summary>smoothens the altitude value with the altitude filter weighted by the vertical precision,
	/// clamps it to zero and adds the given offset
	/// </summary>
	public virtual void filterAltitude(ILocation loc, float offset)
	{
		if (loc != null && loc.hasLocation())
		{
			Coordinate location = loc.getLocation();
			int num = (int)location.getAltitude();
			int num2 = (int)loc.getPrecisionVertical();
			// the weight is inversely proportional to vertical precision: 10 gives weight 10, 50
			// gives 2, over 100 gives 0 by integer division; 0 or negative gives 1.
			num2 = ((num2 <= 0) ? 1 : (100 / num2));
			num = ((mWeightedAverageFilter != null) ? mWeightedAverageFilter.filterValue(num, num2) : num);
			// negative filtered altitudes are clamped to 0 before the offset, so the stored value
			// can still be below zero with a negative adjustment.
			num = ((num >= 0) ? num : 0);
			location.setAltitude((float)num + offset);
		}
	}

	/// <summary>adjust th altitude value, the properties for altitude and filter sources are used</summary>
	public virtual void adjustAltitude(ILocation loc)
	{
		// with the height-model source the filter and adjustment are skipped when the model value
		// was used.
		if (mAltValues == 2 && takeAltitudeFromHeightModel(loc))
		{
			return;
		}
		filterAltitude(loc, altAdjustment);
	}

	/// <summary>
	/// resends the last known location to all listeners; errors are logged so the caller is not
	/// interrupted.
	/// </summary>
	public static void fireLocation()
	{
		if (This == null)
		{
			return;
		}
		try
		{
			This.notifyLocationListeners(This.getLastKnownLocation());
		}
		catch (Exception t)
		{
			ExceptionEx.printStackTrace(t);
		}
	}

	public virtual void signal()
	{
		int state = getState();
		switch (state)
		{
			// NET_AVAILABLE leaves speed, sounds and the last state untouched.
			case 4:
				return;
			case 1:
				break;
			default:
				// any state other than available marks the compass as having no speed.
				Compass.mHasSpeed = 0;
				break;
		}
		if (mLastState != state)
		{
			if (state == 1)
			{
				SoundManager.me.GpsSignalAvailable.play();
			}
			else if (mLastState == 1)
			{
				// the lost sound plays only on a change from available to temporarily unavailable
				// or out of service.
				if (state == 2 || state == 3)
				{
					SoundManager.me.GpsSignalLost.play();
				}
			}
		}
		mLastState = state;
	}

	public virtual void processGpsTimers()
	{
		for (int i = 0; i < mScheduledTimers.size(); i++)
		{
			GpsTimer gpsTimer = (GpsTimer)mScheduledTimers.elementAt(i);
			gpsTimer.checkTimer();
		}
	}

	/// <summary>notifies all location listeners. should be called by
	/// concrete instances of the gps provider
	/// </summary>
	public virtual void notifyLocationListeners(ILocation l)
	{
		notifyLocationListeners(this, l);
	}

	/// <summary>same as above, only that the source position may be different
	/// </summary>
	public virtual void notifyLocationListeners(LocationProvider p)
	{
		notifyLocationListeners(p, null);
	}

	/// <summary>same as above, only this time the loaction may be directly provided</summary>
	public virtual void notifyLocationListeners(LocationProvider p, ILocation l)
	{
		// every notification also updates the signal sound state and runs the gps timers, before
		// the listeners.
		signal();
		processGpsTimers();
		ILocationListener locationListener = null;
		for (int i = 0; i < mListeners.size(); i++)
		{
			// one failing listener is logged and the rest are still notified.
			try
			{
				locationListener = (ILocationListener)mListeners.elementAt(i);
				if (locationListener != null)
				{
					locationListener.locationUpdated(p, l);
				}
			}
			catch (Exception e)
			{
				ExceptionEx.printStackTrace(e);
				Log.logErrorNoUi("Notify LocationListener failed! " + locationListener, e);
			}
		}
	}

	/// <summary>called by propertymanager, when a property was changed</summary>
	public virtual void propertyChanged(string name)
	{
		object obj = this;
		lock (obj)
		{
			if (name.Equals(PROPERTY_GPS_ALT_ADJ))
			{
				int propertyInt = PropertyManagerMe.getInstance().getPropertyInt(PROPERTY_GPS_ALT_ADJ);
				// only adjustments strictly between -100 and 100 are taken; others keep the
				// previous value.
				if (propertyInt < 100 && propertyInt > -100)
				{
					altAdjustment = propertyInt;
				}
			}
			else if (name.Equals(PROPERTY_COORDINATE_FORMAT))
			{
				string property = PropertyManagerMe.getInstance().getProperty(PROPERTY_COORDINATE_FORMAT);
				Coordinate.STD_COORDINATE_FORMAT = Coordinate.str2format(property);
			}
			else if (name.Equals(PROPERTY_ALT_VALUES))
			{
				mAltValues = PropertyManagerMe.getInstance().getPropertyInt(PROPERTY_ALT_VALUES);
				if (mAltValues == 1 && !PhoneInfo.getPhone().PropertyCanUsePressure)
				{
					mAltValues = 2;
				}
				switch (mAltValues)
				{
					case 0:
						enablePressure(en: false);
						return;
					case 1:
						if (PhoneInfo.getPhone().PropertyCanUsePressure)
						{
							enablePressure(en: true);
							return;
						}
						enablePressure(en: false);
						return;
					case 2:
						enablePressure(en: false);
						return;
				}
			}
			else if (name.Equals(PROPERTY_ALT_FILTER))
			{
				int propertyInt2 = PropertyManagerMe.getInstance().getPropertyInt(PROPERTY_ALT_FILTER);
				switch (propertyInt2)
				{
					case 0:
						mWeightedAverageFilter = null;
						break;
					case 1:
						// higher filter levels use a larger filter size: 10, 30 and 100; unknown
						// values keep the current filter.
						mWeightedAverageFilter = new WeightedAverageFilter(10);
						break;
					case 2:
						mWeightedAverageFilter = new WeightedAverageFilter(30);
						break;
					case 3:
						mWeightedAverageFilter = new WeightedAverageFilter(100);
						break;
				}
			}
		}
	}

	/// <summary>returns true if gps provider is in an invalid state</summary>
	public static bool isStoppedState(int state)
	{
		return state == 3 || state == 7;
	}

	public virtual string getSearchGpsString()
	{
		return StringTable.mInfoNoSat;
	}

	/// <summary>registers the gps source property and determines the provider type
	/// from the property or from the available platform apis
	/// </summary>
	public static void init()
	{
		if (!mPropertiesInitialized)
		{
			type = 0;
			try
			{
				// the choice list depends on whether this system property is present.
				PropertyValidatorChoice propertyValidator = new PropertyValidatorChoice((SystemJava.getProperty("com.sonyericsson.imei") == null) ? StringTable.mPropGpsSourceValues : StringTable.mPropGpsSourceValues2);
				PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_GPS_SOURCE, "0", new PropertyTypeInfo(72, 3, 2 | PhoneInfo.getPhone().PropertyHideFlag_GpsSource, StringTable.mPropGpsSource, StringTable.mPropGpsSourceInfo, propertyValidator, PropertyManagerMe.EXIT_REQUESTED));
				int propertyInt = PropertyManagerMe.getInstance().getPropertyInt(PROPERTY_GPS_SOURCE);
				// on this vendor without the Bluetooth property the source always falls back to
				// automatic detection.
				if (PhoneInfo.isVendor(5) && Application.getInstance().getMidletProperty("Bluetooth") == null)
				{
					propertyInt = 0;
				}
				if (propertyInt == 1)
				{
					type = 1;
					return;
				}
				if (propertyInt == 2)
				{
					type = 4;
					return;
				}
				if (type == 0)
				{
					try
					{
						// the platform location api is preferred; bluetooth is used only if that
						// class is missing, else the type stays UNKNOWN.
						Class.forName("javax.microedition.location.LocationProvider");
						type = 2;
					}
					catch (Exception)
					{
						try
						{
							Class.forName("javax.bluetooth.DiscoveryAgent");
							type = 1;
						}
						catch (Exception)
						{
							type = 0;
						}
					}
				}
				// not reached for sources 1 and 2 because of the early returns, so init runs again
				// on the next call.
				mPropertiesInitialized = true;
			}
			catch (Exception t)
			{
				Log.logErrorNoUi("LocationProvider init", t);
			}
		}
	}

	public override string ToString()
	{
		return "LocationProvider";
	}

	/// <summary>
	/// equality is by ToString, so any two providers compare equal.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		return ToString().Equals(obj.ToString());
	}

	public LocationProvider()
	{
		initMembers();
	}
}
