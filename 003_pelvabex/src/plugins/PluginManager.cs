/*
 * Registers the application's plugins at startup and clears them again. init stores the
 * application in the shared static mApp, then builds one initializer object per plugin, some gated
 * by support bits from the application. Each initializer's base constructor decides, from a stored
 * on/off property and an optional license, whether to call its overridden init, which forwards
 * mApp to the plugin's static init. initStatic calls uninit on seven of the plugins and then
 * clears mApp. mApp must be set before any initializer is built, because the overrides read it.
 */
using System;
using pelvabex.apps.common;
using pelvabex.license;
using pelvabex.util;
using java.lang;
using java.util;
using javax.microedition.lcdui;

namespace pelvabex.plugins
{
	public class PluginManager : java.lang.ObjectJava
	{
		/// <summary>
		/// Single-bit flags tested with a bitwise AND against getPluginSupport, so several can be
		/// combined. For example, a support value of 12 (4 | 8) enables track search and track
		/// statistics but not waypoints or live tracking. PLUGIN_KEYS and PLUGIN_FILESYNC are not
		/// tested in init.
		/// </summary>
		public const int PLUGIN_KEYS = 1;
		public const int PLUGIN_LIFETRACKING = 2;
		public const int PLUGIN_TRACKSEARCH = 4;
		public const int PLUGIN_TRACKSTATISTIC = 8;
		public const int PLUGIN_WAYPOINTS = 16;
		public const int PLUGIN_FILESYNC = 32;
		
		/// <summary>
		/// Shared by every initializer subclass and read inside their init overrides; it is null
		/// until init runs and again after initStatic.
		/// </summary>
		public static IApplication mApp;
		
		/// <summary>
		/// Each uninit call receives the still-set mApp, so mApp is cleared only after the last of
		/// them.
		/// </summary>
		public static void initStatic()
		{
			pelvabex.plugins.KeyAssign.KeyAssign.uninit(mApp);
			pelvabex.plugins.LifeTracking.LifeTracking.uninit(mApp);
			pelvabex.plugins.TrackSearch.TrackSearch.uninit(mApp);
			pelvabex.plugins.TrackStatistic.TrackStatistic.uninit(mApp);
			pelvabex.plugins.Waypoints.Waypoints.uninit(mApp);
			pelvabex.plugins.History.History.uninit (mApp);
			pelvabex.plugins.HeartRate.HeartRate.uninit (mApp);
			
			mApp = null;
		}
		
		/// <summary>
		/// Each initializer does its work in its constructor, so creating the object is the whole
		/// registration; the instances are not kept. Keys, file sync, history, heart rate, overlay and
		/// start navigation do not depend on the plugin-support bits.
		/// </summary>
		public static void init(IApplication app)
		{
			// Stored first because the initializers created below call their init overrides from
			// the base constructor, and those overrides pass mApp on.
			mApp = app;
			int pluginSupports = app.getPluginSupport();
			
			// Keys
			new PluginInitializerMyClassKeys(KeyAssign.KeyAssign.getPluginName(), true, false);
			
			// Treckersuche
			if(0 != (pluginSupports & PLUGIN_TRACKSEARCH))
			{
				// The touch-screen result only matters when deactivatable is true; with false, as
				// here, the plugin initializes whenever the support bit is set.
				new PluginInitializerMyClassTrackSearch(TrackSearch.TrackSearch.getPluginName(), Application.isTouchSrceen(), false);
			}
			
			// Datenstatistiken
			if(0 != (pluginSupports & PLUGIN_TRACKSTATISTIC))
			{
				new PluginInitializerMyClassTrackStatistic(TrackStatistic.TrackStatistic.getPluginName(), true, false);
			}
			
			// Wegpunkte
			if(0 != (pluginSupports & PLUGIN_WAYPOINTS))
			{
				new PluginInitializerMyClassWaypoints (Waypoints.Waypoints.getPluginName(), true, false);
			}
			
			// Datenaustausch
			new PluginInitializerMyClassFileSync (FileSyncFtp.FileSyncFtp.getPluginName(), PhoneInfo.isVendor(9), false);
			
			// Live Tracking
			if(0 != (pluginSupports & PLUGIN_LIFETRACKING))
			{
				new PluginInitializerMyClassLifeTracking(LifeTracking.LifeTracking.getPluginName(), true, false);
			}
			
			// Historie
			new PluginInitializerMyClassHistory(History.History.getPluginName(), true, false);
			
			// Herzfrequenz
			new PluginInitializerMyClassHeartRate(HeartRate.HeartRate.getPluginName(), true, false);
            
			// Steuerung
			new PluginInitializerMyClassOverlay(Overlay.Overlay.getPluginName(), true, false, ILicenseManagerImpl.PluginOverlay);

			// Startnavi
			new PluginInitializerMyClassStartNavigation(StartNavigation.StartNavigation.getPluginName(), PhoneInfo.isVendor(9), false, ILicenseManagerImpl.PluginOverlay);
		}
		
		/// <summary>
		/// Base for the per-plugin initializers. Its constructor runs the whole on/off, license and
		/// init sequence, and subclasses only override init to forward mApp to one plugin.
		/// </summary>
		public class PluginInitializer : java.lang.ObjectJava, IPluginInitializer
		{
			public String mName;
			
			/// <summary>
			/// mDeactivated is true only when the plugin is switchable and its stored property is
			/// not "true"; mInitialized is set only after init returns without throwing.
			/// </summary>
			public bool mDeactivated;
			public bool mInitialized;

			public virtual String getName()
			{
				return mName;
			}
			
			public  PluginInitializer (String name, bool enabled, bool deactivatable) : this (name, enabled, deactivatable, null)
			{
			}
			
			/// <summary>
			/// Builds the property key by prefixing the name, so "Start-Navigation" becomes
			/// "ext.Start-Navigation". The enabled flag is used only as the default value when the
			/// property is registered, so it has an effect only when deactivatable is true.
			/// </summary>
			public PluginInitializer (String name, bool enabled, bool deactivatable, ContentIdAndStatus boundToLiceseForContent)
			{
				String fullName = "ext." + name;
				try
				{
					mName = name;
					string v = "";
					if(deactivatable)
					{
						// Registers the property with enabled as its default, then reads back the
						// value the property manager now holds for that key.
						PropertyManagerMe.getInstance().setPropertyTypeInfo (fullName, enabled ? "true" : "false", new PropertyTypeInfo (128, 2, 10, fullName, "Plugin ein- ausschalten"));
						v = PropertyManagerMe.getInstance().getProperty(fullName);
					}
					// Short-circuit: when deactivatable is false, v stays empty and is never
					// examined, so such a plugin is never deactivated.
					mDeactivated = deactivatable && !v.Equals("true");
					
					bool licenseAccepted = true;
					if(boundToLiceseForContent != null)
					{
						// The content object receives this initializer before the license check.
						// When the license is missing, init is skipped and mInitialized stays
						// false, which leaves requestInitPlugin able to run it later.
						boundToLiceseForContent.addPluginInitilizer(this);
						licenseAccepted = LicenseManager.me().hasLicenseForContent(boundToLiceseForContent);
					}
					
					if(licenseAccepted && !mDeactivated)
					{
						// init is virtual and runs during base construction, before any subclass
						// constructor body; the overrides shown read only the static mApp, so
						// nothing they need is still unset.
						init();
						mInitialized = true;
					}
				}
				catch(System.Exception exc)
				{
					Log.logError("Fehler beim Initialisieren des Plugins \"" + name + "\"\nPlugin wurde deaktiviert!", exc);
					try
					{
						// Storing "false" makes a switchable plugin start deactivated next time,
						// since the check above accepts only "true". A failure while writing the
						// property is swallowed, so the constructor does not throw.
						PropertyManagerMe.getInstance().setProperty (fullName, "false");
					}
					catch(System.Exception)
					{
					}
				}
			}
			
			/// <summary>
			/// Runs init on demand for a plugin skipped at construction. It logs and returns when
			/// the plugin is switched off or already initialized. If init throws, the error is
			/// logged without UI and mInitialized stays false, so another request retries.
			/// </summary>
			public virtual void requestInitPlugin ()
			{
				try
				{
					if(mDeactivated)
					{
						Log.logErrorNoUi("#Plugin " + mName + ": requestInitPlugin() - deactivated.");
						return;
					}
					else if(mInitialized)
					{
						Log.logErrorNoUi("#Plugin " + mName + ": requestInitPlugin() - already initialized.");
						return;
					}

					init ();
					mInitialized = true;
				}
				catch(System.Exception e)
				{
					Log.logErrorNoUi("#Plugin " + mName + ": requestInitPlugin()", e);
				}
			}
			
			/// <summary>
			/// Empty by default; each subclass overrides it to call its plugin's static init with
			/// mApp.
			/// </summary>
			public virtual void init ()
			{
			}
		}
		
		public class PluginInitializerMyClassKeys : PluginInitializer {
			public PluginInitializerMyClassKeys (String name, bool enabled, bool deactivatable) : base (name, enabled, deactivatable)
			{
			}
			
			public PluginInitializerMyClassKeys (String name, bool enabled, bool deactivatable, ContentIdAndStatus boundToLiceseForContent) : base (name, enabled, deactivatable, boundToLiceseForContent)
			{
			}
			
			public override void init()
			{
				KeyAssign.KeyAssign.init(mApp);
			}
		}
		
		public class PluginInitializerMyClassTrackSearch : PluginInitializer {
			public PluginInitializerMyClassTrackSearch (String name, bool enabled, bool deactivatable) : base (name, enabled, deactivatable)
			{
			}
			
			public PluginInitializerMyClassTrackSearch (String name, bool enabled, bool deactivatable, ContentIdAndStatus boundToLiceseForContent) : base (name, enabled, deactivatable, boundToLiceseForContent)
			{
			}
			
			public override void init()
			{
				TrackSearch.TrackSearch.init(mApp);
			}
		}
		
		public class PluginInitializerMyClassTrackStatistic : PluginInitializer {		
			public PluginInitializerMyClassTrackStatistic (String name, bool enabled, bool deactivatable) : base (name, enabled, deactivatable)
			{
			}
			
			public PluginInitializerMyClassTrackStatistic (String name, bool enabled, bool deactivatable, ContentIdAndStatus boundToLiceseForContent) : base (name, enabled, deactivatable, boundToLiceseForContent)
			{
			}
			
			public override void init()
			{
				TrackStatistic.TrackStatistic.init(mApp);
			}
		}
		
		public class PluginInitializerMyClassWaypoints : PluginInitializer {		
			public PluginInitializerMyClassWaypoints (String name, bool enabled, bool deactivatable) : base (name, enabled, deactivatable)
			{
			}
			
			public PluginInitializerMyClassWaypoints (String name, bool enabled, bool deactivatable, ContentIdAndStatus boundToLiceseForContent) : base (name, enabled, deactivatable, boundToLiceseForContent)
			{
			}
			
			public override void init()
			{
				Waypoints.Waypoints.init(mApp);
			}
		}
		
		public class PluginInitializerMyClassFileSync : PluginInitializer {	
			public PluginInitializerMyClassFileSync (String name, bool enabled, bool deactivatable) : base (name, enabled, deactivatable)
			{
			}
			
			public PluginInitializerMyClassFileSync (String name, bool enabled, bool deactivatable, ContentIdAndStatus boundToLiceseForContent) : base (name, enabled, deactivatable, boundToLiceseForContent)
			{
			}
			
			public override void init()
			{
				FileSyncFtp.FileSyncFtp.init(mApp);
			}
		}
		
		public class PluginInitializerMyClassHistory : PluginInitializer {		
			public PluginInitializerMyClassHistory (String name, bool enabled, bool deactivatable) : base (name, enabled, deactivatable)
			{
			}
			
			public PluginInitializerMyClassHistory (String name, bool enabled, bool deactivatable, ContentIdAndStatus boundToLiceseForContent) : base (name, enabled, deactivatable, boundToLiceseForContent)
			{
			}
			
			public override void init()
			{
				History.History.init(mApp);
			}
		}
		
		/// <summary>
		/// Has only the three-argument constructor, so this plugin cannot be bound to a license;
		/// the heart-rate initializer below is the same.
		/// </summary>
		public class PluginInitializerMyClassLifeTracking : PluginInitializer {
			public PluginInitializerMyClassLifeTracking (String name, bool enabled, bool deactivatable) : base (name, enabled, deactivatable)
			{
			}
			
			public override void init()
			{
				LifeTracking.LifeTracking.init(mApp);
			}
		}
		
		public class PluginInitializerMyClassHeartRate : PluginInitializer {
			public PluginInitializerMyClassHeartRate (String name, bool enabled, bool deactivatable) : base (name, enabled, deactivatable)
			{
			}
			
			public override void init()
			{
				HeartRate.HeartRate.init(mApp);
			}
		}
		
		public class PluginInitializerMyClassOverlay : PluginInitializer {		
			public PluginInitializerMyClassOverlay (String name, bool enabled, bool deactivatable) : base (name, enabled, deactivatable)
			{
			}
			
			public PluginInitializerMyClassOverlay (String name, bool enabled, bool deactivatable, ContentIdAndStatus boundToLiceseForContent) : base (name, enabled, deactivatable, boundToLiceseForContent)
			{
			}
			
			public override void init()
			{
				Overlay.Overlay.init(mApp);
			}
		}
		
		public class PluginInitializerMyClassStartNavigation : PluginInitializer {		
			public PluginInitializerMyClassStartNavigation (String name, bool enabled, bool deactivatable) : base (name, enabled, deactivatable)
			{
			}
			
			public PluginInitializerMyClassStartNavigation (String name, bool enabled, bool deactivatable, ContentIdAndStatus boundToLiceseForContent) : base (name, enabled, deactivatable, boundToLiceseForContent)
			{
			}
			
			public override void init()
			{
				StartNavigation.StartNavigation.init(mApp);
			}
		}
	}
}
