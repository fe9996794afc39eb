/*
 * Polled interval timer. start stamps the current time, and each checkTimer call compares the
 * elapsed time with the duration. When the duration has passed, it restarts the interval and calls
 * the subclass's timerFired. A start time of zero means stopped.
 */
namespace pelvabex.location {
  using SystemJava = System.SystemJava;

  public abstract class GpsTimer : java.lang.ObjectJava {
    public static int DbgSpeedUpFactor = 1;
    public int mTimerDurationSeconds;
    public GpsTimer(int durationSeconds) {
      setDuration(durationSeconds);
    }
    /// <summary>
    /// Stores milliseconds despite the field name. DbgSpeedUpFactor shortens the time, e.g. 16 s
    /// with factor 4 gives 4000 ms.
    /// </summary>
    public virtual void setDuration(int durationSeconds) {
      if (DbgSpeedUpFactor == 1) {
        mTimerDurationSeconds = durationSeconds * 1000;
      }
      else {
        mTimerDurationSeconds = (durationSeconds * 1000) / DbgSpeedUpFactor;
      }
    }

    public virtual int getDurationMs() {
      return mTimerDurationSeconds;
    }

    public virtual bool isRunning() {
      return mStartTime != 0;
    }

    public long mStartTime;
    public virtual void stop() {
      mStartTime = 0;
    }
    public virtual void start() {
      mStartTime = SystemJava.currentTimeMillis();
    }

    public abstract void timerFired();

    /**
     * @return {@link true} if the timer has fired.
     */
    public virtual bool checkTimer() {
      if (mStartTime != 0) {
        long currentTime = SystemJava.currentTimeMillis();
        long elapsedMs = currentTime - mStartTime;
        if (elapsedMs >= mTimerDurationSeconds) {
          // Restarting before timerFired lets a subclass call stop() inside it and stay stopped.
          start();
          timerFired();
          return true;
        }
      }
      return false;
    }
  }
}
