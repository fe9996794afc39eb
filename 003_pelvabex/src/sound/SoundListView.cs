/*
 * Shows sounds as a form with, for each sound, an on/off checkbox, its info text and a spacer.
 * Every created item maps back to its sound in a hashtable, which item events use to find it.
 * Toggling a checkbox stores the new state through SoundManager and plays the sound when it is
 * enabled. The details command, offered only when the sound service can record, play or vibrate,
 * opens a SoundView, and Back returns to the screen passed in.
 */
using System;

using java.io;
using java.util;

using javax.microedition.lcdui;

using onyx.microedition.lcdui;
using onyx.services;

using pelvabex.gui;
using pelvabex.lang;
using pelvabex.util;

namespace pelvabex.sound {

	public class SoundListView : Form, CommandListener, ItemStateListener, ItemCommandListener {

		/// <summary>
		/// One shared item command added to each checkbox; commandAction(Command, Item) recognises
		/// it by reference.
		/// </summary>
		public static Command     CmdDetails  = new ItemButtonCommand(">", Command.OK);
		
		//---------------------------------------------------
		public Hashtable           mItem2SoundHash;
		/// <summary>
		/// Last detail view opened; it is created with this form as its previous screen.
		/// </summary>
		public SoundView           mSoundDetailView;
		public Displayable         mPreviousDisplayable;
		
		//---------------------------------------------------
		void initMembers() {
			
			// Keys are the form items; every item created for a sound (checkbox, text, spacer)
			// maps to that sound.
			mItem2SoundHash = new Hashtable();
		}
		
		//---------------------------------------------------
		public SoundListView (Displayable previous, Sound[] sounds): base(StringTable.SoundViewTitle) {
			
			initMembers();
			mPreviousDisplayable = previous;

			addCommand(GuiMaster.BACK_CMD);
			setCommandListener(this);
			
			setItemStateListener(this);
			
			ISoundService _soundService = ServiceManager.me().getSoundService();
			
			bool soundRecord    = _soundService != null && _soundService.canRecordFiles();
			bool soundPlay      = _soundService != null && _soundService.canPlayFiles();
			bool vibration      = _soundService != null && _soundService.canVibrate();
			// Any one of record, play or vibrate is enough to offer the details command; without a
			// sound service it is never added.
			bool soundDetails   = soundRecord || soundPlay || vibration;
			
			for (int i = 0; i<sounds.Length; i++) {
				
				// convert
				Item[] its = convertSound2Item(soundDetails, sounds[i]);
				for (int t = 0; t<its.Length; t++) {
					
					// add
					append(its[t]);
					
					//  store
					mItem2SoundHash.put(its[t], sounds[i]);
				}
			}
		}
		
		//-----------------------------------------------------------
		public virtual void  commandAction(Command c, Displayable disp) {
			
			if (c==GuiMaster.BACK_CMD) {
				GuiMaster.getDefaultDisplay().setCurrent(mPreviousDisplayable);
				return;
			}
		}

		
		//-----------------------------------------------------------
		public virtual void  commandAction(Command c, Item item) {
			
			if (c==CmdDetails) {
				
				// The item comes from the hashtable lookup; only checkboxes carry CmdDetails.
				Sound sound = (Sound)mItem2SoundHash.get(item);

				if (sound!=null) {
					mSoundDetailView = new SoundView(this, sound);
					GuiMaster.getDefaultDisplay().setCurrent(mSoundDetailView);
				}
				return;
			}
		}
		
		//---------------------------------------------------
		public virtual void  itemStateChanged(Item item) {
			
			// Only checkbox changes matter; other item types are ignored.
			if (item is ChoiceGroup) {
				
				ChoiceGroup choi = (ChoiceGroup)item;
				Sound sound = (Sound)mItem2SoundHash.get(item);
				if (sound!=null) {
					// The single entry at index 0 is the on/off state of this sound.
					sound.mEnabled = choi.isSelected(0);
					// The setting is saved on each toggle, before playing.
					SoundManager.me.save();
					if (sound.mEnabled) {
						// Playing only on enable gives immediate feedback; disabling stays silent.
						sound.play();
					}
				}
				return;
			}
			
		}


		//-----------------------------------------------------------
		public virtual Item[] convertSound2Item(bool soundDetailsAvailable, Sound sound) {
		
			// A MULTIPLE group with a single entry acts as an on/off checkbox for the sound. Index 0 is what
			// itemStateChanged reads.
			ChoiceGroup    checkbox = new ChoiceGroup("", ChoiceGroup.MULTIPLE, new String[] {sound.mName}, null);
			checkbox.setItemCommandListener(this);
			
			if (sound.mEnabled) {
				checkbox.setSelectedIndex(0, true);
			}
			
			StringItem       info = new StringItem("", sound.mInfoDescription);
			
			if (soundDetailsAvailable) {
				checkbox.addCommand(CmdDetails);
			}
			
			// The three items are returned in display order; the constructor appends them and maps
			// each to the sound.
			return new Item[] {
				checkbox,
				info,
				new Spacer(5, 5)
			};
		}
}

}
