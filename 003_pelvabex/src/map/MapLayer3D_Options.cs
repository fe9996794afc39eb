/*
 * Offers four display-mode commands for a 3D map layer and applies the chosen mode through setMode
 * calls on the layer. Each command calls its switch method and then records itself as
 * mLastCommand, which its canExecute uses to block re-selecting the active mode. Shadow mode also
 * shows a sun time widget, created on first use, whose date and time changes are passed to the
 * layer as UTC. The other modes hide that widget if it exists.
 */
using pelvabex.apps.common;
using pelvabex.gui.widget;

namespace pelvabex.map
{
    public class MapLayer3D_Options : java.lang.ObjectJava, IMapLayerOptions
    {
        /// <summary>
        /// These are the first arguments of setMode. The remaining constants are values passed with
        /// them: TILE_LAYER and PEAK_FINDER go with MODE_NORMAL, and the RAISED_LAYER values go
        /// with MODE_RAISED_LAYER.
        /// </summary>
        private const int MODE_NORMAL = 1;
        private const int MODE_RAISED_LAYER = 1000;
        private const int TILE_LAYER = 0;
        private const int PEAK_FINDER = 2;
        private const int RAISED_LAYER_NONE = 0;
        private const int RAISED_LAYER_SLOPE = 1;
        private const int RAISED_LAYER_SHADOW = 2;

        public MapLayer3D mMapLayer;
        public SunTimeChoice mSunTimeChoice = null;
        public AppCommand mLastCommand = null;

        public AppCommand CmdSwitchToNormal;
        public AppCommand CmdSwitchToSlope;
        public AppCommand CmdSwitchToShadow;
        public AppCommand CmdSwitchToPeakFinder;

        public MapLayer3D_Options(MapLayer3D mapLayer)
        {
            // Every command starts Hidden. The commands only keep the owner reference, so creating
            // them before mMapLayer is assigned does not touch the layer.
            CmdSwitchToNormal = new SwitchToNormalCommand(HelpInfo.Help3dOperations_SwitchToNormal, AppCommandVisibility.Hidden, this);
            CmdSwitchToSlope = new SwitchToSlopeCommand(HelpInfo.Help3dOperations_SwitchToSlope,
                    AppCommandVisibility.Hidden, this);
            CmdSwitchToShadow = new SwitchToShadowCommand(HelpInfo.Help3dOperations_SwitchToShadow,
                    AppCommandVisibility.Hidden, this);
            CmdSwitchToPeakFinder = new SwitchToPeakFinderCommand(HelpInfo.Help3dOperations_SwitchToPeakFinder,
                    AppCommandVisibility.Hidden, this);
            mMapLayer = mapLayer;
        }

        public virtual IAppCommand[] getOperations()
        {
            // Builds a new array on each call, in the fixed order normal, slope, shadow, peak
            // finder.
            return new IAppCommand[] { CmdSwitchToNormal, CmdSwitchToSlope, CmdSwitchToShadow, CmdSwitchToPeakFinder };
        }

        public virtual void switchToNormal()
        {
            hideSunTimeChoice();
            mMapLayer.setMode(MODE_NORMAL, TILE_LAYER);
            // Both settings are written, so a raised layer left over from slope or shadow mode is
            // cleared.
            mMapLayer.setMode(MODE_RAISED_LAYER, RAISED_LAYER_NONE);
        }

        public virtual void switchToSlope()
        {
            hideSunTimeChoice();
            mMapLayer.setMode(MODE_NORMAL, TILE_LAYER);
            mMapLayer.setMode(MODE_RAISED_LAYER, RAISED_LAYER_SLOPE);
        }

        public virtual void switchToShadow()
        {
            showSunTimeChoice();
            mMapLayer.setMode(MODE_NORMAL, TILE_LAYER);
            mMapLayer.setMode(MODE_RAISED_LAYER, RAISED_LAYER_SHADOW);
        }

        public virtual void switchToPeakFinder()
        {
            hideSunTimeChoice();
            // Only the MODE_NORMAL setting changes here; the raised layer setting keeps whatever
            // value the previous mode left.
            mMapLayer.setMode(MODE_NORMAL, PEAK_FINDER);
        }

        public virtual SunTimeChoice getSunTimeChoice()
        {
            // Created on the first request and reused afterwards, so later show and hide calls act
            // on the same widget.
            if (mSunTimeChoice == null)
            {
                mSunTimeChoice = new MapSunTimeChoice(this);
            }
            return mSunTimeChoice;
        }

        public virtual void showSunTimeChoice()
        {
            // Each switch to shadow mode adds the widget again before showing it.
            getSunTimeChoice().addWidget();
            getSunTimeChoice().showWidget();
        }

        public virtual void hideSunTimeChoice()
        {
            // Before shadow mode has ever been used there is no widget, so hiding is skipped
            // rather than creating one.
            if (mSunTimeChoice != null)
            {
                mSunTimeChoice.hideWidget();
            }
        }

        public class SwitchToNormalCommand : AppCommand
        {
            private MapLayer3D_Options mOwner;

            public SwitchToNormalCommand(HelpInfo helpInfo, AppCommandVisibility visibility, MapLayer3D_Options owner)
                : base(helpInfo, visibility)
            {
                mOwner = owner;
            }

            public override object execute(IAppCommand cmd)
            {
                mOwner.switchToNormal();
                mOwner.mLastCommand = this;
                return null;
            }

            public override bool canExecute()
            {
                // Unlike the other commands, this one also needs a non-null mLastCommand. Before
                // any mode command has run, normal mode is treated as already active: it cannot
                // execute, while slope, shadow and peak finder can.
                return mOwner.mLastCommand != null && mOwner.mLastCommand != this;
            }
        }

        public class SwitchToSlopeCommand : AppCommand
        {
            private MapLayer3D_Options mOwner;

            public SwitchToSlopeCommand(HelpInfo helpInfo, AppCommandVisibility visibility, MapLayer3D_Options owner)
                : base(helpInfo, visibility)
            {
                mOwner = owner;
            }

            public override object execute(IAppCommand cmd)
            {
                mOwner.switchToSlope();
                mOwner.mLastCommand = this;
                return null;
            }

            public override bool canExecute()
            {
                // False only while slope is the last executed mode.
                return mOwner.mLastCommand != this;
            }
        }

        public class SwitchToShadowCommand : AppCommand
        {
            private MapLayer3D_Options mOwner;

            public SwitchToShadowCommand(HelpInfo helpInfo, AppCommandVisibility visibility, MapLayer3D_Options owner)
                : base(helpInfo, visibility)
            {
                mOwner = owner;
            }

            public override object execute(IAppCommand cmd)
            {
                mOwner.switchToShadow();
                mOwner.mLastCommand = this;
                return null;
            }

            public override bool canExecute()
            {
                return mOwner.mLastCommand != this;
            }
        }

        public class SwitchToPeakFinderCommand : AppCommand
        {
            private MapLayer3D_Options mOwner;

            public SwitchToPeakFinderCommand(HelpInfo helpInfo, AppCommandVisibility visibility, MapLayer3D_Options owner)
                : base(helpInfo, visibility)
            {
                mOwner = owner;
            }

            public override object execute(IAppCommand cmd)
            {
                mOwner.switchToPeakFinder();
                mOwner.mLastCommand = this;
                return null;
            }

            public override bool canExecute()
            {
                return mOwner.mLastCommand != this;
            }
        }

        public class MapSunTimeChoice : SunTimeChoice
        {
            private MapLayer3D_Options mOwner;

            public MapSunTimeChoice(MapLayer3D_Options owner)
            {
                mOwner = owner;
            }

            public override void processDateTimeEvent(int year, int month, int day, int hour, int minute)
            {
                // Forwards the chosen date and time unchanged to the layer's UTC setter.
                mOwner.mMapLayer.setDateTimeUTC(year, month, day, hour, minute);
            }
        }
    }
}
