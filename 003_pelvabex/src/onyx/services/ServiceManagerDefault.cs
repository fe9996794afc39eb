/*
 * ServiceManagerDefault supplies services on request. It returns null for mail, navigation, sound,
 * NMS and media recording, and a new geocoding or routing object on each call. Heart-rate choices
 * are saved to and restored from PropertyManagerMe under a key derived from the service's class.
 * Registered disposable components are disposed in registration order when the manager itself is
 * disposed, and the list is then emptied.
 */
using System;
using onyx.services;
using java.lang;
using pelvabex.location;
using java.util;
using pelvabex.track;
using java.io;
using pelvabex.util;

namespace onyx.services
{

	public class ServiceManagerDefault : ObjectJava, IDisposableComponent	 
	{
		/// <summary>
		/// Prefix for heart-rate property keys. For a service whose class name is a.B, the key is
		/// "HeartRateServiceState_ a.B", with a space after the underscore, and save and restore
		/// must build it the same way.
		/// </summary>
		public const System.String HeartRateServiceStatePraefix = "HeartRateServiceState";

		public ServiceManagerDefault()
		{
			initMembers();
		}

		private void initMembers()
		{
			mDisposableComponents = new Vector();
		}

		public virtual IMailService getMailService()
		{
			return null;
		}

		public virtual INaviService getNaviService()
		{
			return null;
		}

		public virtual ISoundService getSoundService()
		{
			return null;
		}

		public virtual IGeocodingService getGeocodingService()
		{
			// A fresh instance is returned on every call; nothing is cached.
			return new GoogleGeocoding();
		}

		public virtual IRoutingService getRoutingService()
		{
			return new RoutingCloudMade();
		}

		public virtual IHeartRateService[] getHeartRateServices()
		{
			// Returns an empty array rather than null, so callers can loop over it without a null
			// check.
			return new IHeartRateService[0];
		}

		public virtual INmsService getNmsService()
		{
			return null;
		}

		public virtual IMediaRecorderService getMediaRecorderService()
		{
			return null;
		}

		////////////////////////////////////////////////////////////////////////
		//
		// storeHeartRateServiceChoice
		//
		////////////////////////////////////////////////////////////////////////

		virtual public void  storeHeartRateServiceChoice(IHeartRateService service, IHeartRateChoice choice)
		{
			System.String key = HeartRateServiceStatePraefix + "_ " + System.TypeEx.getName(ObjectEx.getClass((object) service));
			// The service serializes its own choice. If it returns null, nothing is written and
			// any earlier stored value stays.
			System.String value_Renamed = service.serializeChoice(choice);
			if (value_Renamed != null)
			{
				PropertyManagerMe propm = PropertyManagerMe.getInstance();
				propm.setProperty(key, value_Renamed);
			}
		}


		////////////////////////////////////////////////////////////////////////
		//
		// restoreHeartRateServiceChoice
		//
		////////////////////////////////////////////////////////////////////////

		virtual public IHeartRateChoice restoreHeartRateServiceChoice(IHeartRateService service)
		{
			System.String key = HeartRateServiceStatePraefix + "_ " + System.TypeEx.getName(ObjectEx.getClass((object) service));
			PropertyManagerMe propm = PropertyManagerMe.getInstance();
			System.String value_Renamed = propm.getProperty(key);
			// A missing or empty property returns null without asking the service to deserialize.
			if (value_Renamed != null && StringEx.Length(value_Renamed) > 0)
			{
				return (service.deserializeChoice(value_Renamed));
			}
			return null;
		}

		////////////////////////////////////////////////////////////////////////
		//
		// mDisposableComponent
		//
		////////////////////////////////////////////////////////////////////////

		public Vector mDisposableComponents;

		////////////////////////////////////////////////////////////////////////
		//
		// addDisposableComponent
		//
		////////////////////////////////////////////////////////////////////////

		virtual public void  addDisposableComponent(IDisposableComponent disposable)
		{
			mDisposableComponents.addElement(disposable);
		}



		////////////////////////////////////////////////////////////////////////
		//
		// disposeComponent
		//
		////////////////////////////////////////////////////////////////////////

		virtual public void  disposeComponent()
		{
			// Each component's failure is caught and logged, so the remaining components are still
			// disposed. If elementAt itself throws, the log shows "null" for the component.
			int size = mDisposableComponents.size();
			for (int i = 0; i < size; i++)
			{
				System.Object comp = null;
				try
				{
					comp = mDisposableComponents.elementAt(i);
					((IDisposableComponent) comp).disposeComponent();
				}
				catch (System.Exception e)
				{
					Log.logErrorNoUi("Disposing component[" + i + "] current: \"" + comp + "\" failed! " + e);
				}
			}
			// After clearing, a second call disposes nothing until new components are added.
			mDisposableComponents.removeAllElements();
		}
	}
}
