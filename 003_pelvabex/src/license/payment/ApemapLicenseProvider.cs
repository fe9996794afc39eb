/*
 * Runs a license request as a chain of network steps. Each start method records a content id or a
 * short group id and hands the task to Executor. init builds a "lic.create.step" request from the
 * fields that are set plus the last response's properties, then sends it. show parses the reply
 * and either shows its dialogs or passes its properties to a pending response. onDialogFinished
 * then decides whether another step is sent, so one request can loop through several dialogs.
 */
using java.util;
using pelvabex.license;
using pelvabex.gui;
using pelvabex.util;
using pelvabex.lang;
using pelvabex.apps.common;
using pelvabex.license.paymentapp;
using java.io;
using java.lang;
using System;

namespace pelvabex.license.payment
{
	public class ApemapLicenseProvider : pelvabex.util.UITask, IDialogFinished
	{
		public TransportLayer mTransport;
		public string mContentId;
		public string mGroupIdShort;
		public AppPaymentResult mInAppPaymentResult;
		public string mTransactionId;
		public string mResponseData;
		public ApemapLicenseResponse mResponse;
		public ApemapLicenseResponse mResponsePending;
		public string mMagic;

		private void initMembers() {
			mTransport = new TransportLayer();
			mMagic = null;
		}

		public ApemapLicenseProvider()
		{
			this.initMembers();
		}

		public virtual void startGetLicense(string contentid)
		{
			this.startGetLicense(contentid, (AppPaymentResult)null);
		}

		public virtual void startGetLicense(string contentid, AppPaymentResult paymentResult)
		{
			this.reset();
			this.mContentId = contentid;
			this.mGroupIdShort = null;
			this.mInAppPaymentResult = paymentResult;
			Executor.exec(this, 124);
		}

		public virtual void startGetLicenseForGroupidshort(string groupIdShort)
		{
			this.reset();
			this.mContentId = null;
			this.mGroupIdShort = groupIdShort;
			Executor.exec(this, 124);
		}

		/// <summary>
		/// Only posts the search ticker text to the display through GuiMaster.callSerially; the
		/// request is built and sent in init.
		/// </summary>
		public override void create()
		{
			GuiMaster.callSerially(new LicenseTickerRunnable());
		}

		public override void init()
		{
			ApemapLicenseRequest apemapLicenseRequest = new ApemapLicenseRequest("lic.create.step");
			if (this.mMagic != null)
			{
				apemapLicenseRequest.setMagic(this.mMagic);
			}
			if (this.mContentId != null)
			{
				apemapLicenseRequest.setContentId(this.mContentId);
			}
			if (this.mGroupIdShort != null)
			{
				apemapLicenseRequest.setGroupidshort(this.mGroupIdShort);
			}
			if (this.mInAppPaymentResult != null)
			{
				apemapLicenseRequest.setInAppPaymentResult(this.mInAppPaymentResult);
			}
			if (this.mTransactionId != null)
			{
				apemapLicenseRequest.setTransactionId(this.mTransactionId);
			}
			// Passing false keeps fields the request already has, so properties from the last
			// response only fill gaps.
			if (this.mResponse != null)
			{
				this.transferProperties(this.mResponse.mProperties, apemapLicenseRequest.getProperties(), false);
			}
			StringBuffer stringBuffer = new StringBuffer();
			apemapLicenseRequest.toXml(stringBuffer);
			// Fails with an IOException before any data is sent when no network is reported.
			if (!Application.hasNet())
			{
				throw new IOException("Bitte prüfe deine Internetverbindung es konnte keine Lizenz geladen werden.");
			}
			this.mResponseData = this.mTransport.sendData(stringBuffer.ToString());
		}

		public virtual ApemapLicenseResponse getResponse()
		{
			if (this.mResponseData != null)
			{
				ByteArrayInputStream bis = new ByteArrayInputStream(StringEx.getBytes(this.mResponseData));
				return new ApemapLicenseResponse(bis);
			}
			return null;
		}

		public override void show()
		{
			try
			{
				GuiMaster.getDefaultDisplay().setCurrent(null);
				if (this.mErr != null)
				{
					throw this.mErr;
				}
				ApemapLicenseResponse response = this.getResponse();
				// A transaction id is set only from a reply that arrives while none is held, and
				// init then includes it in the following requests.
				if (this.mTransactionId == null)
				{
					this.mTransactionId = response.getTransactionId();
				}
				// A reply with dialogs replaces the current response and cancels any pending one.
				// A reply without dialogs only feeds more data to the pending response, if there
				// is one.
				if (response.getDialogCount() > 0)
				{
					this.mResponse = response;
					if (this.mResponsePending != null)
					{
						this.mResponsePending.cancel();
						this.mResponsePending = null;
					}
					this.mResponse.show(this, this.mResponse.mProperties);
				}
				else if (this.mResponsePending != null)
				{
					this.mResponsePending.onMoreData(response.getProperties());
				}
			}
			catch (System.Exception e)
			{
				Log.logError(StringTable.mError_0164, e);
			}
		}

		public virtual void onDialogFinished(int finished_state, MyHashtable result)
		{
			if (result != null)
			{
				if (result.get("error") != null)
				{
					Log.logError(StringTable.mLicenseProvider_Canceled);
					return;
				}
				if (this.mResponse.isLast())
				{
					return;
				}
			}
			// State 0 runs a fresh step. State 2 runs a step while keeping the current response as
			// pending, so later dialog-free replies reach it. State 1, or any other value, sends
			// nothing.
			switch (finished_state)
			{
			case 0:
				this.mResponsePending = null;
				this.reset();
				Executor.exec(this, 124);
				break;
			case 1:
				break;
			case 2:
				this.mResponsePending = this.mResponse;
				this.reset();
				Executor.exec(this, 124);
				break;
			default:
				return;
			}
		}

		/// <summary>
		/// Copies every key of src into dst, and keys already in dst keep their value unless
		/// overwrite is true, e.g. src {a:1,b:2} into dst {a:9} gives {a:9,b:2} without overwrite.
		/// </summary>
		public virtual void transferProperties(MyHashtable src, MyHashtable dst, bool overwrite)
		{
			Enumeration enumeration = src.keys();
			while (enumeration.hasMoreElements())
			{
				object obj = enumeration.nextElement();
				object value = src.get(obj);
				if (dst.get(obj) != null)
				{
					if (overwrite)
					{
						dst.remove(obj);
						dst.put(obj, value);
					}
				}
				else
				{
					dst.put(obj, value);
				}
			}
		}

		public class LicenseTickerRunnable : Runnable
		{
			public LicenseTickerRunnable()
			{
			}

			public virtual void run()
			{
					GuiMaster.getDefaultDisplay().setTicker("Suche Lizenzen...");
			}
		}
	}
}
