/*
 * Draws a GPS status icon in the bottom-right corner, with a red REC or PAU label above it while
 * recording. stateUpdated turns a location-provider status into a state value, draw swaps the icon
 * only when the pending state differs from the drawn one, and setEnabled switches between the last
 * reported state and a disabled icon or none. State 3 means no icon.
 */
using javax.microedition.lcdui;
using pelvabex.gui;
using pelvabex.location;
using pelvabex.util;

namespace pelvabex.map
{
	public class Satellite : MapComponentAdapter
	{
		/// <summary>
		/// Used when a valid location is available but validMap is false; draw shows its own icon
		/// for it.
		/// </summary>
		public const int NO_VALID_MAP = 99;

		/// <summary>
		/// The icon is loaded here only to measure its height for draw; it is replaced on the first
		/// draw, since mState starts at 0 and mNewState at 3, which clears it.
		/// </summary>
		public Satellite(IMapComponentHost mapComponentHost) : base(mapComponentHost)
		{
			this.mImage = Icons.getIcon("d_sat.png");
			if (mImage != null)
			{
				this.mImageHeight = mImage.getHeight();
			}
			this.mNewState = 3;
			this.mLastState = mNewState;
			this.setEnabled(true);
		}

		public override bool setDrawingScale(float scale)
		{
			return false;
		}

		/// <summary>
		/// Every reported state lands in mLastState, but becomes pending for draw only while
		/// enabled, except state 3, which always takes effect.
		/// </summary>
		public virtual void stateUpdated(int state, ILocation gps_information, bool validMap)
		{
			// do only a color update if the current state is recording
			// and the rest of the information is valid
			if (state == LocationProvider.STATUS_AVAILABLE)
			{
				// Available is shown as connecting while there is no valid location, and as
				// NO_VALID_MAP when the location is valid but validMap is false.
				if (gps_information == null || !gps_information.getLocation().isValid())
				{
					state = LocationProvider.STATUS_CONNECTING;
				}
				else if (!validMap)
				{
					state = NO_VALID_MAP;
				}
			}

			mLastState = state;

			if (mEnabled || state == 3)
			{
				this.mNewState = state;
			}

		}

		public override bool draw(Graphics g)
		{
			// Icons are looked up only when the state changes; state 3 clears the icon and unknown
			// values keep the previous one.
			if (mState != mNewState)
			{
				mState = mNewState;
				switch (mState)
				{
					case 0:
					{
						mImage = Icons.getIcon("d_sat.png");
						break;
					}
					case LocationProvider.STATUS_AVAILABLE:
					{
						mImage = Icons.getIcon("ae_sat.png");
						break;
					}
					case LocationProvider.STATUS_CONNECTING:
					{
						mImage = Icons.getIcon("e_sat.png");
						break;
					}
					case 3:
					{
						mImage = null;
						break;
					}
					case NO_VALID_MAP:
					{
						mImage = Icons.getIcon("ad_sat.png");
						break;
					}
					default:
					{
						break;
					}
				}
			}
			// With no icon nothing is drawn, the REC/PAU label included. A 20-pixel icon on
			// 240x320 lands at (220, 295).
			if (mImage != null)
			{
				int xSat = MapComponentAdapter.mWidth - mImageHeight;
				int ySat = MapComponentAdapter.mHeight - mImageHeight - 5;

				g.drawImage(mImage, xSat, ySat, Graphics.TOP | Graphics.LEFT);

				// paint REC and PAUSE
				if (mRecording)
				{
					g.setColor(0xFF0000);
					g.setFont(GuiMaster.FONT_SMALL_BOLD);
					// The label is right-aligned 2 pixels from the right edge with its baseline on
					// the icon's top, so it sits just above the icon.
					if (mPause)
					{
						g.drawString("PAU", MapComponentAdapter.mWidth - 2, ySat, Graphics.BASELINE | Graphics.RIGHT);
					}
					else
					{
						g.drawString("REC", MapComponentAdapter.mWidth - 2, ySat, Graphics.BASELINE | Graphics.RIGHT);
					}
				}

			}
			return true;
		}

		/// <summary>
		/// Enabling asks the provider to fire a location and restores the last reported state;
		/// disabling shows the d_sat icon (state 0) after available, connecting or NO_VALID_MAP,
		/// and no icon otherwise.
		/// </summary>
		public override void setEnabled(bool en)
		{
			base.setEnabled(en);
			if (en)
			{
				// update GPS pos
				LocationProvider.fireLocation();
				mNewState = mLastState;
				return;
			}
			if (mLastState == LocationProvider.STATUS_AVAILABLE || mLastState == LocationProvider.STATUS_CONNECTING)
			{
				mNewState = 0;
				return;
			}
			if (mLastState == NO_VALID_MAP)
			{
				mNewState = 0;
				return;
			}
			mNewState = 3;
		}

		/// <summary>
		/// Does nothing; useMapAnchor is false, so anchorChanged skips this component anyway.
		/// </summary>
		public override void initAnchor()
		{
		}

		public override int keyAction(int key, int key_code)
		{
			return 0;
		}

		public override string getTxt()
		{
			return null;
		}

		public override string ToString()
		{
			return "Satellite";
		}

		public override bool useMapAnchor()
		{
			return false;
		}

		public Image mImage;

		public int mImageHeight = 0;

		public int mState;

		/// <summary>
		/// Pending state, applied by the next draw.
		/// </summary>
		public int mNewState;

		/// <summary>
		/// Last state given to stateUpdated, restored when enabled.
		/// </summary>
		public int mLastState;

		public bool mRecording = false;

		public bool mPause = false;

	}
}
