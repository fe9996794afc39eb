/*
 * Picks a platform-specific backlight controller by probing for classes by name, caches the result
 * in the static LightMode, and creates the matching subclass by reflection. If nothing matches or
 * creation fails, the plain base class is returned, which drives only Display.flashBacklight and
 * ignores the level methods. light() starts two repeating timers that keep renewing a one-second
 * flash, and noLight() cancels them and sends a zero-length flash. Flash calls from the caller and
 * both timer tasks lock on the same display.
 */
using System;
using javax.microedition.lcdui;
using java.util;
using pelvabex.util;
namespace pelvabex.util {
    public class BackLight : java.lang.ObjectJava {
        public const int DEFAULT_LIGHT = 0;
        public const int NOKIA_LIGHT = 1;
        public const int RIM_LIGHT = 2;
        public const int ANDROID_LIGHT = 3;
        public const int IPHONE_LIGHT = 4;
        /// <summary>
        /// Shared by all instances; 0 means not yet detected or detection failed, so getInstance
        /// probes again on the next call.
        /// </summary>
        public static int LightMode;
        public Display mDisplay;
        public Timer t_1;
        public Timer t_2;
        public int duration;
        public long mLastUpdateTime;
        public static BackLight getInstance(Display display) {
            // Probes run in the order RIM, Nokia, iPhone, and the first class that loads wins.
            // These probes never set ANDROID_LIGHT, so that case is reached only if LightMode was
            // set elsewhere.
            if (LightMode == 0) {
                try {
                    java.lang.Class.forName("net.rim.device.api.system.Backlight");
                    LightMode = RIM_LIGHT;
                } catch (System.Exception) {
                    LightMode = 0;
                }
            }
            if (LightMode == 0) {
                try {
                    java.lang.Class.forName("com.nokia.mid.ui.DirectUtils");
                    LightMode = NOKIA_LIGHT;
                } catch (System.Exception) {
                    LightMode = 0;
                }
            }
            if (LightMode == 0) {
                try {
                    java.lang.Class.forName("pelvabex.util.IPhoneBackLight");
                    LightMode = IPHONE_LIGHT;
                } catch (System.Exception) {
                    LightMode = 0;
                }
            }
            java.lang.Class theNokiaClass;
            BackLight theNokiaBackLight;
            java.lang.Class theRimClass;
            BackLight theRimBackLight;
            java.lang.Class theAndroidClass;
            BackLight theAndroidBackLight;
            java.lang.Class theIPhoneClass;
            BackLight theIPhoneBackLight;
            // Each case loads its subclass by name and needs a parameterless constructor; if
            // loading or creation throws, LightMode is reset to 0 and control falls through to the
            // base-class return below.
            switch (LightMode) {
            case NOKIA_LIGHT: 
                try {
                    theNokiaClass = java.lang.Class.forName("pelvabex.util.NokiaBackLight");
                    theNokiaBackLight = (BackLight)(object)theNokiaClass.newInstance();
                    theNokiaBackLight.setDisplay(display);
                    return theNokiaBackLight;
                } catch (System.Exception) {
                    LightMode = 0;
                }

                break;
            case RIM_LIGHT: 
                try {
                    theRimClass = java.lang.Class.forName("pelvabex.util.RimBackLight");
                    theRimBackLight = (BackLight)(object)theRimClass.newInstance();
                    theRimBackLight.setDisplay(display);
                    return theRimBackLight;
                } catch (System.Exception) {
                    LightMode = 0;
                }

                break;
            case ANDROID_LIGHT: 
                try {
                    theAndroidClass = java.lang.Class.forName("pelvabex.util.AndroidBackLight");
                    theAndroidBackLight = (BackLight)(object)theAndroidClass.newInstance();
                    theAndroidBackLight.setDisplay(display);
                    return theAndroidBackLight;
                } catch (System.Exception) {
                    LightMode = 0;
                }

                break;
            case IPHONE_LIGHT: 
                try {
                    theIPhoneClass = java.lang.Class.forName("pelvabex.util.IPhoneBackLight");
                    theIPhoneBackLight = (BackLight)(object)theIPhoneClass.newInstance();
                    theIPhoneBackLight.setDisplay(display);
                    return theIPhoneBackLight;
                } catch (System.Exception) {
                    LightMode = 0;
                }

                break;

            }
            // Fallback for no match or a failed load: the base class flashes the backlight, but
            // its level methods do nothing.
            return new BackLight(display);
        }
        protected BackLight() : base() {
            initMembers();
        }
        protected BackLight(Display display) : base() {
            initMembers();
            mDisplay = display;
        }
        public virtual void setDisplay(Display display) {
            mDisplay = display;
        }
        /// <summary>
        /// Base defaults for platforms without level control: no id, getLevel returns -1, and the
        /// setters ignore their input unless a subclass overrides them.
        /// </summary>
        public virtual string getId() {
            return null;
        }
        public virtual void setFullLevelTime(int time) {
        }
        public virtual void setLevel(int level) {
        }
        public virtual int getLevel() {
            return -1;
        }
        /// <summary>
        /// The base version ignores any alpha and simply sets the colour.
        /// </summary>
        public virtual void setAlphaColor(Graphics g, int c) {
            g.setColor(c);
        }
        /// <summary>
        /// Timers are created once and reused while non-null. t_1 fires at 250 ms and then every
        /// 500 ms; t_2 starts at 750 ms on the same period, so from then on both fire together,
        /// e.g. at 750, 1250 and 1750 ms, each renewing the 1000 ms flash before it runs out.
        /// </summary>
        public virtual void light() {
            BackLight self = this;
            duration = 1000;
            // With no display nothing is started, so a later noLight has nothing to cancel.
            if (mDisplay != null) {
                if (t_1 == null) {
                    t_1 = new Timer();
                    TimerTask theTask_1 = new TimerTask__1(self);
                    t_1.schedule(theTask_1, 250L, 500L);
                }
                if (t_2 == null) {
                    t_2 = new Timer();
                    TimerTask theTask_2 = new TimerTask__2(self);
                    t_2.schedule(theTask_2, 750L, 500L);
                }
                // Locking on the display serialises this flash with those made by the timer tasks.
                lock (mDisplay) {
                    mDisplay.flashBacklight(duration);
                }
            }
        }
        /// <summary>
        /// Timers are cancelled before duration drops to 0. The zero-length flash is sent only if a
        /// timer was actually running, so a second call does nothing.
        /// </summary>
        public virtual void noLight() {
            bool changed = false;
            if (t_1 != null) {
                t_1.cancel();
                t_1 = null;
                changed = true;
            }
            if (t_2 != null) {
                t_2.cancel();
                t_2 = null;
                changed = true;
            }
            if (changed && mDisplay != null) {
                duration = 0;
                lock (mDisplay) {
                    mDisplay.flashBacklight(duration);
                }
            }
        }
        private void initMembers() {
            t_1 = null;
            t_2 = null;
            duration = 0;
            mLastUpdateTime = 0L;
        }
        public class TimerTask__1 : TimerTask {
            private BackLight mOwner;
            public TimerTask__1(BackLight owner) {
                this.mOwner = owner;
            }
            /// <summary>
            /// Reads the owner's current duration on each run; exceptions are caught and logged
            /// without UI so they do not escape into the Timer thread.
            /// </summary>
            public override void run() {
                try {
                    lock (mOwner.mDisplay) {
                        mOwner.mDisplay.flashBacklight(mOwner.duration);
                    }
                } catch (System.Exception e) {
                    Log.logErrorNoUi("Backlight1 " + e.ToString());
                }
            }
        }
        public class TimerTask__2 : TimerTask {
            private BackLight mOwner;
            public TimerTask__2(BackLight owner) {
                this.mOwner = owner;
            }
            /// <summary>
            /// Same behaviour as TimerTask__1, with its own log prefix.
            /// </summary>
            public override void run() {
                try {
                    lock (mOwner.mDisplay) {
                        mOwner.mDisplay.flashBacklight(mOwner.duration);
                    }
                } catch (System.Exception e) {
                    Log.logErrorNoUi("Backlight2 " + e.ToString());
                }
            }
        }
        static BackLight() {
        }
    }
}
