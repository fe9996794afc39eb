/*
 * Usage counters for the app are kept in one shared instance, which values() creates on first use.
 * On that first call it copies the device ID and model from the MIDlet properties, but only if an
 * application instance exists. reset() drops the instance, so the next values() call starts again
 * with zeroed counters. toSend() joins the fields into one comma-separated line. send() checks a
 * flag and network access, then hands an HTTP GET that carries that line to the Executor.
 */
using System;

using java.lang;
using pelvabex.apps.common;
using java.io;
using javax.microedition.io;

namespace pelvabex.util
{
public class ApemapAnalytics : ObjectJava
{
	public string mDeviceID;
	public string mModel;
	public string mApemapVersion;
	public int mOpenMapCount;
	public int mOpenTrackCount;
	public int mOpenTourCount;
	public int mOpenStatistikCount;
	public int mOpenMap3DCount;
	public int mStartTackCount;
	public int mWayPointCount;
	public int mConnectGPSCount;
	public int mDocuCount;
	public int mHelpCount;
	public int mLicenseViewCount;
	public int mLicenseTourCount;
	public int mTermsOfUse;
	/// <summary>
	/// This is false by default in C#, so send() does nothing until setSendPossible(true) has been
	/// called.
	/// </summary>
	public bool mSendIsPossible;

	private void initMembers()
	{
		mApemapVersion = "1.5.0";
	}
	
	/// <summary>
	/// This is public, so a caller can assign or read it directly without going through the lazy
	/// creation in values().
	/// </summary>
	public static ApemapAnalytics Values;

	public static ApemapAnalytics values()
	{
		if (Values == null)
		{
			Values = new ApemapAnalytics();
			IApplication app = Application.getInstance();
			if (app != null)
			{
				Values.mDeviceID = app.getMidletProperty("DeviceID");
				Values.mModel = app.getMidletProperty("Model");
			}
		}	
		return Values;
	}
	
	public static void reset()
	{
		Values = null;
	}
	
	public virtual void setSendPossible(bool p)
	{
		mSendIsPossible = p;
	}


	public virtual string toSend()
	{
		// With no device ID the result is an empty string, and send() still issues the request
		// with an empty value.
		if (mDeviceID == null)
			return "";
		// The order is fixed: 3 strings, then 13 counters, giving 16 fields and 15 commas; with ID
		// D, model M and all counters at zero the result is D,M,1.5.0 followed by thirteen ",0".
		StringBuffer buf=new StringBuffer();
		buf.append(mDeviceID);
		buf.append(",");
		buf.append(mModel);
		buf.append(",");
		buf.append(mApemapVersion);
		buf.append(",");
		buf.append(mOpenMapCount);
		buf.append(",");
		buf.append(mOpenTrackCount);
		buf.append(",");
		buf.append(mOpenTourCount);
		buf.append(",");
		buf.append(mOpenStatistikCount);
		buf.append(",");
		buf.append(mOpenMap3DCount);
		buf.append(",");
		buf.append(mStartTackCount);
		buf.append(",");
		buf.append(mWayPointCount);
		buf.append(",");
		buf.append(mConnectGPSCount);
		buf.append(",");
		buf.append(mDocuCount);
		buf.append(",");
		buf.append(mHelpCount);
		buf.append(",");
		buf.append(mLicenseViewCount);
		buf.append(",");
		buf.append(mLicenseTourCount);
		buf.append(",");
		buf.append(mTermsOfUse);
		return buf.ToString();	
	}	
	public virtual void send()
	{
		// The runnable holds this instance and calls toSend() only when it runs, so it sends the
		// counter values at that moment, not at the time send() was called.
		ApemapAnalytics ana = this;
		if (mSendIsPossible && Application.hasNet())
		{
			Executor.exec(new pelvabex.util.ApemapAnalytics.Runnable__1(ana));
		}
	}

	public ApemapAnalytics()
	{
		initMembers();
	}
	
	public class Runnable__1:Runnable
	{
		private ApemapAnalytics outerInstance;

		public Runnable__1(ApemapAnalytics outerInstance)
		{
			this.outerInstance = outerInstance;
		}
		
		public virtual void run()
		{
			try
			{
				HttpConnection conn = null;
				InputStream @is = null;
				try
				{
					// The line from toSend() is added to the query string exactly as it is, with
					// no encoding.
					conn = (HttpConnection)Connector.open("http://stats.example/app/aset.jsp?set=" + outerInstance.toSend());
					conn.setRequestMethod(HttpConnection.GET);
					@is = conn.openInputStream();
					// The response code is read but not used, and any failure in this block is
					// swallowed.
					conn.getResponseCode();
				}
				catch (System.Exception e)
				{
				}
				finally
				{
					// The stream is closed before the connection, and each close has its own
					// guard, so a failing close on one does not skip the other.
					if (@is != null)
					{
						try
						{
							@is.close();
						}
						catch (System.Exception e)
						{
						}
					}
					if (conn != null)
					{
						try
						{
							conn.close();
						}
						catch (System.Exception e)
						{
						}
					}
				}
			}
			catch (System.Exception t)
			{
				System.ExceptionEx.printStackTrace(t);
			}
		}
	}
}
}
