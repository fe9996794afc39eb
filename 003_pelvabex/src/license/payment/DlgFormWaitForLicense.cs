/*
 * Waits for a license after a purchase and installs it when it arrives. show handles a license
 * that is already in the hash, or else starts polling. requestMoreDataDelayed schedules a timer
 * task that finishes the dialog with code 2 and the result hash, so the caller can pass fresh data
 * back through onMoreData. onMoreData ends the wait with code 0 when LicenseManager accepts the
 * license. It ends with code 1 on an error entry or a rejected license, and otherwise schedules
 * the next poll.
 */
using System;
using pelvabex.gui;
using pelvabex.util;
using javax.microedition.lcdui;
using java.util;
using java.lang;

#nullable disable
#pragma warning disable 162
namespace pelvabex.license.payment
{
	public class DlgFormWaitForLicense : DlgForm, RunnableWithParams
	{
		public new const int GuiThread = 1;
		public new const int WorkerThread = 2;
		public const int OperationTryGetLicense = 1;
		public const int OperationAskUser = 2;
		public const int OperationShowError = 3;

		/// <summary>
		/// Both values are in seconds. mWaitTimeout caps the wait: it defaults to 60 and the
		/// constructor's timeout string can override it. mTestIntervall is the poll delay and is
		/// multiplied by 1000 for the timer.
		/// </summary>
		public int mWaitTimeout;
		public int mTestIntervall;
		public int mCurrentExecState;
		public long mStartTime;
		public string mErrorText;
		public Timer mTimer;
		public AddLicenseResultInfo mAddLicenseResultInfo;

		public override string getInfo()
		{
			string text = base.getInfo();
			// Appends the activated-plugins text from the last addLicense call, on its own line
			// after the base info.
			if (mAddLicenseResultInfo != null && mAddLicenseResultInfo.mPluginsActivatedInfo != null)
			{
				if (text != null && text.Length > 0)
				{
					text += "\n";
				}
				text = text + mAddLicenseResultInfo.mPluginsActivatedInfo;
			}
			return text;
		}

		private void initMembers()
		{
			mWaitTimeout = 60;
			mTestIntervall = 5;
			mCurrentExecState = 1;
			mTimer = new Timer();
		}

		public DlgFormWaitForLicense(string id, string title, string timeout)
			: base(id, title)
		{
			initMembers();
			if (timeout != null && timeout.Length > 0)
			{
				mWaitTimeout = java.lang.IntegerJava.parseInt(timeout);
			}
			setTicker(new Ticker("Warte auf Lizenz..."));
			append("Es kann bis zu " + mWaitTimeout + "s dauern, bis das Bezahlsytem Ihre Bestellung verarbeitet hat.");
		}

		public override void show(IDialogFinished finishedCallback, MyHashtable hash)
		{
			// The start time is taken before polling begins, because run compares the elapsed time
			// against mWaitTimeout.
			mStartTime = SystemJava.currentTimeMillis();
			base.show(finishedCallback, hash);
			if (hash.get("license") != null)
			{
				onMoreData(hash);
			}
			else
			{
				requestMoreDataDelayed();
			}
		}

		public override void hide()
		{
			base.hide();
			try
			{
				mTimer.cancel();
			}
			catch (Exception)
			{
			}
		}

		public override void onMoreData(MyHashtable props)
		{
			if (props.get("error") != null)
			{
				hide();
				sendFinish(1, null);
				return;
			}
			if (props.get("license") != null)
			{
				try
				{
					mAddLicenseResultInfo = new AddLicenseResultInfo();
					string text = LicenseManager.me().addLicense(StringHelper.hex2bytes((string)props.get("license")), mAddLicenseResultInfo);
					// A null result from addLicense is turned into an exception, so it takes the
					// same hide-and-finish-with-1 path as a failed install.
					if (text == null)
					{
						throw new Exception("Ungültige Lizenz.");
					}
					hide();
					sendFinish(0, null);
				}
				catch (Exception t)
				{
					Log.logError("Fehler beim Einspielen der Lizenz!", t);
					hide();
					sendFinish(1, null);
				}
			}
			else
			{
				requestMoreDataDelayed();
			}
		}

		public virtual void requestMoreDataDelayed()
		{
			DlgFormWaitForLicense _this = this;
			java.util.TimerTask task = new RequestDataTimerTask(mResultHash, _this);
			// With the default interval of 5, the task fires 5000 ms after this call.
			mTimer.schedule(task, mTestIntervall * 1000);
		}

		public virtual void execOperation(int execMode, int operation, int delay)
		{
			if (execMode == 1)
			{
				if (delay > 0)
				{
					throw new Exception("Delay not supported for executionMode==GuiThread!");
				}
				GuiMaster.callSerially(new Runnable2RunnableWithParams(this, new Integer(operation)));
			}
			else if (execMode == 2)
			{
				Executor.exec(new Runnable2RunnableWithParams(this, new Integer(operation)));
			}
		}

		public virtual void run(object param)
		{
			try
			{
				int num = ((Integer)param).intValue();
				switch (num)
				{
					case 1:
					{
						// Elapsed time in whole seconds since show. For example, 61000 ms gives
						// 61, which is not below the default 60, so no further operation is
						// queued.
						long num2 = (SystemJava.currentTimeMillis() - mStartTime) / 1000;
						if (num2 < mWaitTimeout)
						{
							execOperation(2, 1, mTestIntervall * 1000);
						}
						break;
					}
					case 3:
					{
						Log.logError(mErrorText);
						break;
					}
				}
			}
			catch (Exception t)
			{
				// Failures are kept in mErrorText, which operation 3 logs.
				mErrorText = ExceptionEx.getMessage(t);
			}
		}

		public class RequestDataTimerTask : TimerTask
		{
			private MyHashtable mResultHash;
			private DlgFormWaitForLicense mDialog;
			public int count;

			public RequestDataTimerTask(MyHashtable mResultHash, DlgFormWaitForLicense dialog)
			{
				this.mResultHash = mResultHash;
				this.mDialog = dialog;
				initMembers();
			}

			private void initMembers()
			{
				count = 0;
			}

			public override void run()
			{
				// The first run comes from the timer and only re-queues this task on the GUI
				// thread. The second run, with count now 1, calls sendFinish there, so the dialog
				// finishes on the GUI thread.
				if (count == 0)
				{
					GuiMaster.callSerially(this);
				}
				else
				{
					mDialog.sendFinish(2, mResultHash);
				}
				count++;
			}
		}
	}
}
#pragma warning restore 162
