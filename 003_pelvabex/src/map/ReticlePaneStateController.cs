namespace pelvabex.map {
  using SystemJava = System.SystemJava;
  using SetLocationReason = pelvabex.apps.common.SetLocationReason;
  using GpsTimer = pelvabex.location.GpsTimer;
  using ILocation = pelvabex.location.ILocation;

  /// <summary>
  /// Turns the position crosshair on and off from GPS state, user input and timers; the external*
  /// hooks read and set the real view.
  /// </summary>
  public abstract class ReticlePaneStateController : java.lang.ObjectJava {
        public const int AutoEnableReticleTimeoutSeconds = 16;
        public const int AutoEnableReticleTimeoutLongSeconds = 32;
        /* How long do we wait until we start simulating a * touch action to enable the reticle? */
        public const int UserInterActionTimeoutSeconds = 16;

        /* Reticlestate */
        public const int RETICLE_STATE_UDEFINED = -1;
        public const int RETICLE_STATE_DISABLED = 0;
        public const int RETICLE_STATE_ENABLED = 1;

        public long mLastUserInterAction;
        public DelayedEnableReticleTimer mDelayedEnableReticleTimer;
        public AutoEnableReticleTimer mAutoEnableReticleTimer;

        public bool mPreviousRecticleCouldBeVisible;
        public bool mPreviusEnabledState = false;
        public int mReticleStateWhenGpsVanished = -1;
        public int mGpsStartCount;
        public bool mEnforceReticleActivationOnce = true;
        public int mPreviousGpsState = -1;

        public bool mMapWasRotating;

        public abstract bool externalIsMapRotating();

        public abstract void externalSetMapRotating(bool f);

        public abstract bool externalIsReticleEnabled();

        public abstract void externalSetReticleEnabled(bool f);

        public abstract void externalSetReticleScale(int scale);

        public abstract void externalSetReticleNavStyle(bool f);

      public abstract bool externalIsTrackEditing();

        public abstract void externalSignalGspAvailable();

        public abstract void externalAddGpsTimer(pelvabex.location.GpsTimer timer);

        public abstract void externalRemoveGpsTimer(pelvabex.location.GpsTimer timer);

      public abstract bool externalHasValidLocation();

      public abstract bool externalIsMapLayerVisible();

      public abstract void externalAddCurrentPositionToHistory();

        private void initMembers() {
            ReticlePaneStateController This = this;
            mDelayedEnableReticleTimer = new DelayedEnableReticleTimer(AutoEnableReticleTimeoutSeconds, This);
            mAutoEnableReticleTimer = new AutoEnableReticleTimer(This);
        }

        /// <summary>
        /// Calls abstract externalAddGpsTimer from the constructor, before any subclass constructor
        /// body runs.
        /// </summary>
        public ReticlePaneStateController() {
            initMembers();
            externalAddGpsTimer(mDelayedEnableReticleTimer);
        }

        public virtual void configure(bool autoEnableReticle) {
            if (autoEnableReticle) {
                externalAddGpsTimer(mAutoEnableReticleTimer);
                mAutoEnableReticleTimer.start();
            }
            else {
                externalRemoveGpsTimer(mAutoEnableReticleTimer);
            }
        }


        /// <summary>
        /// Pointer presses count as interaction only while the reticle is off.
        /// </summary>
        public virtual bool onPointerPressed(int x, int y) {
            if (!externalIsReticleEnabled()) {
                onUserInteraction();
            }
            return false;
        }

        public virtual bool onKeyPressed(int key, int keyCode) {
            onUserInteraction();
            // Key codes 2, 3, 4 and 8 turn the reticle off; the activation-once flag is kept.
            if ((key == 3) || (key == 2) || (key == 4) || (key == 8)) {
                // Disable the reticle if the user selects another point.
                setEnabledAndUpdateExternalStates(false);
            }

            return false;
        }

        public virtual void onSetLocationWithReason(SetLocationReason reason) {
            setEnabled(false);
        }
        public virtual void onOpenMap(bool internal2) {
            if (!internal2) {
                resetAutoEnableReticleTimerLong();
            }
        }

        public virtual void onCloseMap(bool internal2) {
        }

        public virtual void onTrackOpened() {
      }

        public virtual void onTrackEditableChanged(bool editable) {
            if (editable) {
                // Disable the reticle if the camera panned and a track is opened.
                setEnabled(false);
            }
        }

        /// <summary>
        /// States 2, 6 and 7 are ignored, as is state 1 without location data; only states 1 and 4
        /// with a valid location allow a visible reticle.
        /// </summary>
        public virtual void onLocationUpdated(int providerState, bool validLocation, ILocation gps_information) {
            if (providerState == 7 || providerState == 6 || providerState == 2) {
                return;
            }
            if (providerState == 1 && gps_information == null) {
                return; 
            }
            bool currentRecticleCouldBeVisible = (providerState == 1 || providerState == 4) ? validLocation : false;

            // Does the provider provides valid locations.
            if (providerState == 5) {
                // Every state-5 report after the first resets the states.
                if (mGpsStartCount > 0) {
                    /* we have to reset the states, so that the reticle gets enabled, even if we moved,
                                         * because otherwise the starting action logic may interfere with tthe 
                                         * actual state of the software
                                         */
                    resetStates();
                }
                mGpsStartCount++;
            }
            else {
                if (providerState == 1 && mPreviousGpsState != providerState) {
                    externalSignalGspAvailable();
                }
                // Stores the state only outside state 5, so the available signal fires once per
                // change into state 1.
                mPreviousGpsState = providerState;

                if (currentRecticleCouldBeVisible != mPreviousRecticleCouldBeVisible) {
                    // Changed in the valid/invalid state of the location provider.
                    if (!currentRecticleCouldBeVisible) {
                        // The Gps module becomes invalid, so disable the reticle.

                        // We save the previous enable state of the reticle because the reticle
                        // gets automatically enabled when the Gps module becomes valid again.
                        mReticleStateWhenGpsVanished = externalIsReticleEnabled() ? RETICLE_STATE_ENABLED : RETICLE_STATE_DISABLED;
                    }
                    mPreviousRecticleCouldBeVisible = currentRecticleCouldBeVisible;
                    if (currentRecticleCouldBeVisible) {

                        // The Gps module becomes valid, try to reset the state of the Reticle.
                        if (mReticleStateWhenGpsVanished != RETICLE_STATE_DISABLED) {
                            // The first reactivation after a reset is immediate; later ones wait
                            // 16 seconds after the last user interaction.
                            setEnableReticleDelayed(mEnforceReticleActivationOnce ? 0 : AutoEnableReticleTimeoutSeconds, currentRecticleCouldBeVisible);
                        }

                        // we always have to set the state to invalid because we check against it when the state is set
                        mReticleStateWhenGpsVanished = RETICLE_STATE_UDEFINED;
                    }
                }

                // Check if the gps module is no longer valid.
                // This can happen while not changing the state of mPreviousStateController.
                if (!currentRecticleCouldBeVisible) {

                    // Remove the animation from the reticle because the gps module
                    //  is no longer valid.
                    setEnableReticleDelayed(0, currentRecticleCouldBeVisible);
                }

                // Now use two items (speed und direction) to decide how to draw the cross:
                if (gps_information != null) {
                    // Getting information from GpsConnection about GPS mode
                    bool isGPS = gps_information != null && gps_information.getLocationMethod() == 131072;
                    // The navigation style reticle should be shown unless we are using real GPS
                    externalSetReticleNavStyle(!isGPS);
                }
            }
        }

        public virtual void onSetScale(int scale) {
            externalSetReticleScale(scale);
        }

        /// <summary>
        /// Enabling is refused during track editing. Every call, either value, clears the
        /// activation-once flag.
        /// </summary>
        public virtual void setEnabled(bool f) {
            if (f && externalIsTrackEditing()) {
                ((java.io.PrintStream)SystemJava.out2).println("Editing we do not activate the reticle!");
                return;
            }
                if (f) {
                    mLastUserInterAction = 0;
                }
            

            // reset the flag here, so it could be used by #setEnableReticleDelayed.
            mEnforceReticleActivationOnce = false;

            // Adds a history entry only on an off-to-on change.
            if (f && !mPreviusEnabledState) {
                // Add current Gps position to map history if reticle is willed to be enabled.
                externalAddCurrentPositionToHistory();
            }
            mPreviusEnabledState = f;
            externalSetReticleEnabled(f);
        }

        /// <summary>
        /// Like setEnabled but keeps the activation-once flag.
        /// </summary>
        public virtual void setEnabledAndUpdateExternalStates(bool f) {
            bool enforceReticleActivationOnce = mEnforceReticleActivationOnce;
            setEnabled(f);
            mEnforceReticleActivationOnce = enforceReticleActivationOnce;
        }

        public virtual bool isReticleEnabled() {
            return externalIsReticleEnabled();
        }

        /// <summary>
        /// Cancels a pending delayed enable and restarts the auto-enable countdown.
        /// </summary>
        public virtual void onUserInteraction() {
            mLastUserInterAction = SystemJava.currentTimeMillis();

            mDelayedEnableReticleTimer.stop();
            mAutoEnableReticleTimer.start();
        }

        public virtual void resetStates() {
            mLastUserInterAction = 0;
            mReticleStateWhenGpsVanished = RETICLE_STATE_UDEFINED;

            mAutoEnableReticleTimer.start();

            mPreviousRecticleCouldBeVisible = false;
            mEnforceReticleActivationOnce = true;
            mPreviousGpsState = -1;
        }

        public virtual void resetAutoEnableReticleTimerLong() {
            mAutoEnableReticleTimer.setDuration(AutoEnableReticleTimeoutLongSeconds);
            mAutoEnableReticleTimer.start();
        }

        /// <summary>
        /// Disabling records whether the map was rotating; enabling restores it. Returns early when
        /// already in the wanted state.
        /// </summary>
        public virtual void setEnableReticleDelayed(int minimalDelayAfterLastUserInteraction, bool f) {
            if (!f) {
                if (externalIsReticleEnabled()) {
                    mMapWasRotating = externalIsMapRotating();
                }
            }
            else {
                externalSetMapRotating(mMapWasRotating);
            }
            if (externalIsReticleEnabled() == f) {
                return;
            }

            // Seconds become ms here; a zero delay or a disable applies at once.
            minimalDelayAfterLastUserInteraction *= 1000;
            // See if we have to show the reticle delayed.
            if (!f || minimalDelayAfterLastUserInteraction <= 0) {
                setEnabled(f);
                return;
            }
            long timeSinceLastUserInterAction = SystemJava.currentTimeMillis() - mLastUserInterAction;
            if (timeSinceLastUserInterAction > minimalDelayAfterLastUserInteraction) {
                setEnabled(f);
                return;
            }

            // Rounds the wait up by a second. Example: 16000 delay, 4500 elapsed gives
            // 11500/1000+1 = 12 seconds.
            int remaining = (int)(minimalDelayAfterLastUserInteraction - timeSinceLastUserInterAction) / 1000 + 1;

            // A running timer keeps its earlier duration.
            if (!mDelayedEnableReticleTimer.isRunning()) {
                    mDelayedEnableReticleTimer.stop();
                    mDelayedEnableReticleTimer.setDuration(remaining);
                    mDelayedEnableReticleTimer.start();
            }

        }

        public class DelayedEnableReticleTimer : GpsTimer {
            ReticlePaneStateController This;

            public DelayedEnableReticleTimer(int timeout, ReticlePaneStateController This) : base(timeout) {
                this.This = This;
            }

            /// <summary>
            /// Fires once, then stops.
            /// </summary>
            public override void timerFired() {
                This.setEnabled(true);
                stop();
            }
        }

        public class AutoEnableReticleTimer : GpsTimer {
            ReticlePaneStateController This;

            public AutoEnableReticleTimer(ReticlePaneStateController This) : base(AutoEnableReticleTimeoutSeconds) {
                this.This = This;
            }

            /// <summary>
            /// Keeps retrying while a valid location exists but the map layer is hidden; otherwise
            /// stops and returns to the 16-second duration, undoing
            /// resetAutoEnableReticleTimerLong.
            /// </summary>
            public override void timerFired() {
                if (!This.isReticleEnabled() && This.externalHasValidLocation()) {
                    if (This.externalIsMapLayerVisible()) {
                        /** enable even if the gsp device is not yet available */
                        This.setEnabled(true);
                    }
                    else {
                        return;
                    }
                }

                stop();
                setDuration(AutoEnableReticleTimeoutSeconds);
            }
        }
  }
}
