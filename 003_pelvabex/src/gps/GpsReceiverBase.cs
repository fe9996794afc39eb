/*
 * Runs a background reader thread that pulls GPS records through a protocol handler and reports
 * them to location listeners. connect builds the handler and reader through overridable factories
 * under a lock on this, then startWithReader launches run on a new thread. run keeps
 * mLastGpsInformation current and passes fresh RMC or GGA records to an
 * AsyncGpsInformationNotifier, which delivers them from its own thread at a fixed interval. Read
 * failures set mState to 3 and notify listeners with null. Past error thresholds, the reader is
 * closed and reopened a limited number of times before the loop ends. stopImpl sets mStopRunning
 * and joins the thread, which closes the reader on its way out.
 */
namespace pelvabex.gps;

using pelvabex.util;
using pelvabex.lang;
using pelvabex.protocol;
using pelvabex.location;

using System;
using System.Threading;

public abstract class GpsReceiverBase : LocationProvider, IGpsReceiver, IDbgComponent, java.lang.Runnable {

  /// <summary>
  /// Zero means the first IOException already asks for a reconnect, since errors becomes 1 and 1
  /// &gt; 0.
  /// </summary>
  public const int MAX_ERRORS_BEFORE_STOP = 0;
  /// <summary>
  /// A reconnect is requested on the 11th parser error in a row; any successful read resets the
  /// count.
  /// </summary>
  public const int MAX_PARSER_ERRORS_BEFORE_STOP = 10;
  /// <summary>
  /// mReconnectCount runs 1 to 4 across reopen attempts; once it is 4, the next failure ends the
  /// loop. A successful read resets it, so the limit counts consecutive failures only.
  /// </summary>
  public const int MAX_RECONNECT_TRIALS = 4;

  public IGpsReader mReader;
  public IGpsProtocolHandler mProtocolHandler;
  public bool mStopRunning;
  public IGpsInformation mLastGpsInformation;
  public java.lang.Thread mThread;
  public int mReconnectCount;
  public int mMode;

  public int mState;
  public AsyncGpsInformationNotifier mAsyncInformationNotifier;

  public GpsReceiverBase() {
    initMembers();
  }

  private void initMembers() {
    mReader = null;
    mProtocolHandler = null;
    mStopRunning = false;
    mLastGpsInformation = null;
    mThread = null;
    mReconnectCount = 0;
    mMode = 0;

    mState = 3;
  }

  public abstract void dbgSetProperty(string key, object value);

  /// <summary>
  /// The lock on this keeps connect from interleaving with the reconnect block in run, which locks
  /// the same object. On any exception, the state returns to 3 and listeners get a null location
  /// before the exception is rethrown.
  /// </summary>
  public virtual void connect(int mode) {
    try {
      mMode = mode;
      IGpsReader reader;
      lock (this) {
        if (isRunning()) {
          Log.logError(StringTable.mError_0026);
          return;
        }
        // The handler is set before the reader is created, because createReaderInternal only hands
        // the reader to a non-null mProtocolHandler.
        setGpsProtocolHandler(createProtocolHandler());

        reader = createReaderInternal(mode);

        if (reader != null) {
          // State 2 and a null notification go out before the thread starts; run switches to 1
          // after its first good read.
          mState = 2;
          notifyLocationListeners((ILocation)null);
          startWithReader(reader);
        }
        else {
          mState = 3;
          notifyLocationListeners((ILocation)null);
        }
      }
    }
    catch (Exception t) {
      mState = 3;
      notifyLocationListeners((ILocation)null);

      Log.logErrorNoUi("Open Reader failed!", t);
      throw t;
    }
  }

  public override int getStateImpl() {
    return mState;
  }

  public override void reset() {
  }

  public override void startImpl(int mode) {
    if (!isRunning()) {
      connect(mode);
    }
  }

  public virtual void disconnect() {
    stop();
  }

  /// <summary>
  /// Locks on the class object rather than this, and returns null until run has stored a first
  /// record.
  /// </summary>
  public override ILocation getLastKnownLocation() {
    ILocation lastGpsInformation;
    java.lang.Class classThis;
    Monitor.Enter(classThis = getClass());
    try {
      lastGpsInformation = mLastGpsInformation;
    }
    finally {
      Monitor.Exit(classThis);
    }
    return lastGpsInformation;
  }

  public virtual bool isConnected() {
    return isRunning();
  }

  /// <summary>
  /// Both factories throw here, so a subclass must override createProtocolHandler and createReader
  /// for connect to work.
  /// </summary>
  public virtual IGpsProtocolHandler createProtocolHandler() {
    throw new WmException(StringTable.mError_0027);
  }

  public virtual IGpsReader createReader(int mode) {
    throw new WmException(StringTable.mError_0027);
  }

  /// <summary>
  /// If attaching the reader to the handler fails, the reader is closed before the exception
  /// propagates, so it is not left open.
  /// </summary>
  public virtual IGpsReader createReaderInternal(int mode) {
    IGpsReader reader = createReader(mode);

    try {
      if (reader != null && mProtocolHandler != null) {
        mProtocolHandler.setReader(reader);
      }
    }
    catch (Exception t) {
      Log.logErrorNoUi("createReaderInternal", t);
      if (reader != null) {
        reader.close();
      }
      throw t;
    }
    return reader;
  }

  /// <summary>
  /// Clears mStopRunning so a stopped receiver can loop again. A null reader or handler only logs
  /// and returns without starting anything, and an already live thread makes this throw.
  /// </summary>
  public virtual void startWithReader(IGpsReader reader) {
    mStopRunning = false;
    if (reader == null) {
      Log.logErrorNoUi("start reader==0");
      return;
    }

    if (mProtocolHandler == null) {
      Log.logErrorNoUi("mProtocolHandler==0");
      return;
    }

    if (!isRunning()) {
      setGpsReader(reader);

      mThread = new java.lang.Thread(this, "GpsReceiverBase");
      mThread.start();
    }
    else {
      Log.logErrorNoUi("start - Thread was already started!");
      throw new java.lang.RuntimeException(StringTable.mError_0028);
    }
  }

  /// <summary>
  /// Close errors are logged and swallowed; mReader is nulled either way, so run treats the reader
  /// as missing.
  /// </summary>
  public virtual void closeReader() {
    if (mReader != null) {
      try {
        mReader.close();
      }
      catch (Exception t) {
        Log.logErrorNoUi("Closing Reader failed!", t);
      }

      mReader = null;
    }
  }

  /// <summary>
  /// mStopRunning guards re-entry, so a second call does nothing, and once run has given up by
  /// setting the flag itself, this clean-up is skipped too. The notifier is stopped first; then the
  /// flag is set and the reader thread is joined, letting that thread close the reader.
  /// </summary>
  public override void stopImpl() {
    if (!mStopRunning) {
      try {
        if (mAsyncInformationNotifier != null) {
          mAsyncInformationNotifier.stopRunning();
        }
        // m_reader.close() will be called also from the thread
        // this ensures that the thread is stopped beore "useless" methods
        // are called...
        mStopRunning = true;
        if (isRunning()) {
          mThread.join();
        }
      }
      catch (Exception ex) {
        Log.logErrorNoUi("Close Reader failed!", ex);
      }

      mProtocolHandler = null;
      mThread = null;

      mState = 3;

      try {
        notifyLocationListeners((ILocation)null);
      }
      catch (Exception ex) {
        Log.logErrorNoUi("Close Reader failed!", ex);
      }
    }
  }

  /// <summary>
  /// Thread liveness decides this, not mStopRunning, so a thread that ended on its own counts as
  /// not running.
  /// </summary>
  public virtual bool isRunning() {
    return (mThread != null && mThread.isAlive());
  }

  public virtual void run() {
    int errors = 0, parserErrors = 0;
    bool reconnect = false;

    IGpsInformation gpsinformation = null;
    // A new notifier with an 800 ms interval is created each time the thread runs.
    mAsyncInformationNotifier = new AsyncGpsInformationNotifier(800, this);
    mAsyncInformationNotifier.start();

    /**
     * while not stopping the thread
     */
    while (!mStopRunning) {
      try {
        // am I opened? otherwise retry reconnect after a while
        if (mReader != null) {
          gpsinformation = mProtocolHandler.readGpsInformation();

          mState = 1;

          // reset error values, cause communication was successfull
          mReconnectCount = 0;
          errors = 0;
          parserErrors = 0;
          reconnect = false;

          // Only records flagged as new RMC or GGA reach listeners; other records just update
          // mLastGpsInformation.
          if (gpsinformation.isNewGpRmc() || gpsinformation.isNewGpGga()) {
            mAsyncInformationNotifier.requestNotifyInformationListeners(gpsinformation);
          }

          mLastGpsInformation = gpsinformation;
          LocationProvider.colorSwitch();
        }
        else {
          // Falls through to the reconnect check, where a null mReader starts another reopen
          // attempt.
          Log.logErrorNoUi("We do not have a reader! reconnect: " +reconnect);
        }
      }
      catch (java.io.IOException ex) {
        // reset values
        mState = 3;

        notifyLocationListeners((ILocation)null);

        Log.logErrorNoUi("IO failed!", ex);
        errors++;

        if (errors > MAX_ERRORS_BEFORE_STOP) {
          reconnect = true;
        }
      }
      catch (ProtocolLightWeightException ex) {
        Log.logErrorNoUi("readGpsInformation failed (parser error)!", ex);

        // reset values
        mState = 3;
        notifyLocationListeners((ILocation)null);

        parserErrors++;

        if (parserErrors > MAX_PARSER_ERRORS_BEFORE_STOP) {
          reconnect = true;
        }
      }
      catch (Exception ex) {
        // reset values
        mState = 3;
        notifyLocationListeners((ILocation)null);

        Log.logErrorNoUi("readGpsInformation failed!", ex);
        // Any other exception asks for a reconnect at once, with no threshold.
        reconnect = true;
      }

      // Reached after a failure past its threshold or while mReader is null, so a failed reopen
      // leads to another attempt on the next pass.
      if (reconnect || mReader == null) {
        closeReader();
        if (mReconnectCount < GpsReceiverBase.MAX_RECONNECT_TRIALS) {
          try {
            // Waits one second before each reopen; an interrupted sleep is ignored.
            java.lang.Thread.sleep(1000L);
          }
          catch (Exception) {
          }

          lock (this) {
            mReconnectCount++;

            Log.logInfo("Before reconnect, trial: " +mReconnectCount, 30);
            try {
              // Reopening always passes mode 1 rather than the mMode given to connect.
              mReader = createReaderInternal(1);
            }
            catch (Exception ex) {
              Log.logErrorNoUi(
                StringHelper.replaceVariables(StringTable.mError_0029,
                                              new string[] {"" + mReconnectCount}) +
                "\n\nException:\n", ex);
            }
            Log.logInfo("After reconnect, trial: " +mReconnectCount, 30);
          }
        }
        else {
          // After MAX_RECONNECT_TRIALS consecutive failed reopens, the loop ends and the error
          // goes through logError instead of logErrorNoUi.
          mStopRunning = true;
          Log.logError(
            StringHelper.replaceVariables(StringTable.mError_0029,
                                          new string[] {"" + mReconnectCount}));
        }
      }
    }

    // Common exit path for stopImpl and for exhausted reconnects: the notifier is stopped,
    // listeners get a null location, and the reader is closed.
    mAsyncInformationNotifier.stopRunning();
    mState = 3;
    notifyLocationListeners((ILocation)null);

    mStopRunning = true;
    closeReader();
    mProtocolHandler = null;
    Log.logInfo("GpsReceiverBase - Left Thread!", 30);
  }

  public virtual void setGpsReader(IGpsReader reader) {
    mReader = reader;
  }

  public virtual void setGpsProtocolHandler(IGpsProtocolHandler handler) {
    mProtocolHandler = handler;
  }

  /// <summary>
  /// Acts as a one-slot mailbox between the reader thread and the listeners: run deposits a record,
  /// and this thread picks it up on its next poll, so listener code runs off the reader thread.
  /// </summary>
  public class AsyncGpsInformationNotifier : java.lang.Thread {
    private GpsReceiverBase mReceiver;
    public int mTestIntervallMs;

    public bool mNewGpsInformationAvailable;
    public IGpsInformation mNewGpsInformation;
    public int mReason;

    public bool mStopRunning;

    private void initMembers() {
      mNewGpsInformationAvailable = false;
      mNewGpsInformation = null;
      mStopRunning = false;
    }

    public AsyncGpsInformationNotifier(int test_intervall, GpsReceiverBase receiver) {
      initMembers();
      this.mReceiver = receiver;
      mTestIntervallMs = test_intervall;
    }

    /// <summary>
    /// While a record is pending, newer ones are dropped, not queued.
    /// </summary>
    public virtual void requestNotifyInformationListeners(IGpsInformation gps_information) {
      if (mNewGpsInformationAvailable) {
        return;
      }

      mNewGpsInformation = gps_information;
      mNewGpsInformationAvailable = true;
    }

    public virtual bool canAcceptNewGpsInformation() {
      return !mNewGpsInformationAvailable;
    }

    /// <summary>
    /// Waits for the polling thread to finish, which can take up to one sleep interval; does
    /// nothing if the thread never started or has already ended.
    /// </summary>
    public virtual void stopRunning() {
      if (isAlive()) {
        mStopRunning = true;
        try {
          join();
        }
        catch (Exception) {
        }
      }
    }

    /// <summary>
    /// Polls every mTestIntervallMs, so at most one record is delivered per interval, and delivery
    /// lags by up to that interval.
    /// </summary>
    public override void run() {
      while (!mStopRunning) {
        try {
          java.lang.Thread.sleep(mTestIntervallMs);
        }
        catch (Exception) {
        }

        if (mNewGpsInformationAvailable) {
          try {
            // evaluate Compass-Heading on GpRmc
            if (mNewGpsInformation.isNewGpRmc()) {
              Compass.evalCompass(mNewGpsInformation);
            }
            mReceiver.adjustAltitude(mNewGpsInformation);

            mReceiver.notifyLocationListeners(mNewGpsInformation);
          }
          catch (Exception) {
          }
          // The slot is freed even when compass, altitude or listener code threw, so a failing
          // record does not block later ones.
          mNewGpsInformationAvailable = false;
        }
      }
    }
  } // end class AsyncGpsInformationNotifier
} // end class GpsReceiverBase
