using System;
using java.lang;
using pelvabex.gui;

namespace pelvabex.util
{
/** Thread wrapper, if important just use java.lang.Thread instead!
   *
   * errors that occur within run() are handled alert-based. If the constructor
   * parameter error_info is null or an empty string and the throwable is an
   * exception, then its message is used as alert message. Otherwise the
   * throwable is appended to error_info.
   */
	public class ThreadLight : ObjectJava, Runnable
	{
	/** Real java.lang.Thread
  * Only created, if do_not_use_executer is true!
  */
public Thread mThread;
/// <summary>
/// Alert text, and after a failure the combined message that the second run() pass logs.
/// </summary>
public string mErrorInfo;
	/** Autoinit is done in start()! */
public bool mHasErr;

public Runnable mThis;
private void initMembers()
{
mErrorInfo = "";
mThis = this;
}
public ThreadLight() : this(false)
{
}
public ThreadLight(bool do_not_use_executer) : this(null, do_not_use_executer)
{
}
public ThreadLight(string error_info) : this(error_info, false)
{
}
public ThreadLight(string error_info, bool do_not_use_executer)
{
initMembers();
mErrorInfo = error_info;
if (do_not_use_executer)
{
mThread = new Thread(this, "ThreadLight:" + error_info);
}
}

/// <summary>
/// Clears the error flag so a restarted wrapper runs runProtected() again instead of only logging.
/// </summary>
public virtual void start()
{
mHasErr = false;
// Without a real thread the work goes to the shared Executor, so isAlive() and join() then throw.
if (mThread == null)
{
Executor.exec(this);
return;
}
mThread.start();
}

public virtual bool isAlive()
{
if (mThread == null)
{
throw new RuntimeException("ThreadLight is started with executor! isAlive is not supported!");
}
return mThread.isAlive();
}
public virtual void join()
{
if (mThread == null)
{
throw new RuntimeException("ThreadLight is started with executor! join is not supported!");
}
mThread.join();
}

/// <summary>
/// Called twice on failure: first on the worker, where mHasErr is false, then through
/// GuiMaster.callSerially with mHasErr true, so the alert is logged on the UI thread.
/// </summary>
public virtual void run()
{
if (mHasErr)
{
Log.logError(mErrorInfo);
}
else
{
try
{
runProtected();
}
catch (System.Exception e)
{
ExceptionEx.printStackTrace(e);
mHasErr = true;
// Uses the bare exception message only when no error_info was given and the text contains
// ".Exception"; otherwise the text becomes "info: exception".
if ((mErrorInfo == null || mErrorInfo.Equals("")) && StringEx.indexOf(e.ToString(), ".Exception") != -1)
{
mErrorInfo = ExceptionEx.getMessage(e);
}
else
{
mErrorInfo = mErrorInfo + ": " + e.ToString();
}
// Must follow setting mHasErr, or the queued pass would run runProtected() again instead of
// logging.
GuiMaster.callSerially(this);
doError();
}
finally
{
// Runs after both success and failure, but not on the error-logging pass.
doFinally();
}
}
}
public virtual void runProtected()
{
}
public virtual void doFinally()
{
}
public virtual void doError()
{
}
}
}
