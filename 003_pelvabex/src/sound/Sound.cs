/*
 * Holds one configurable notification sound: whether it plays, whether it vibrates, and which
 * source it uses. The source is one of three built-in alert names, the "none" name, or a file
 * path. fillFromHashtable loads the settings from a table, and toSerializedString writes them back
 * as key=value pairs with matching keys. play hands the chosen source to the platform sound
 * service and keeps a player for the last file used.
 */
using System;
using pelvabex.util;
using pelvabex.lang;
using pelvabex.gui;
using java.io;
using java.lang;
using onyx.services;
using javax.microedition.lcdui;

namespace pelvabex.sound
{
	/** Ton */
	public class Sound : ObjectJava
	{
		public const string NoSoundSource = "Keine";
		public const string DefaultSoundInfo = "Standard";
		public const string DefaultSoundAlarm = "Alarm";
		public const string DefaultSoundError = "Wichtig";
		
		public static bool SoundEnabled = true;
		public static bool SoundDisabled = false;
		
		public static bool VibrateEnabled = true;
		public static bool VibrateDisabled = false;
		
		/** Sound Id. */
		public int mId;
		
		/** Sound name */
		public string mName;
		
		/** Information Description */
		public string mInfoDescription;
		
		/** Enabled */
		public bool mEnabled;
		
		/** Default Sound Filename */
		public string mDefaultSoundFile;
		
		/** Sound Filename */
		public string mSoundFile;
		
		/** Vibrate */
		public bool mVibrate;
		
		/** Sound player */
		public ISoundPlayer mPlayer;
		public string mPlayerFile;
		
		/** Constructr */
		public Sound(VectorNS soundCollection, string name, string description, bool enabled, string defaultSoundFile, bool vibrate)
		{
			mName = name;
			mInfoDescription = description;
			mEnabled = enabled;
			mDefaultSoundFile = defaultSoundFile;
			mSoundFile = defaultSoundFile;
			mVibrate = vibrate;
			if (soundCollection != null)
			{
				// The id is the sound's position in the collection, so the fourth sound added gets
				// 3; without a collection the id stays 0.
				mId = soundCollection.size();
				soundCollection.addElement(this);
			}
		}
		
		/** From HashTable */
		public virtual void fillFromHashtable(MyHashtable props)
		{
			mEnabled = props.getInt("enabled") > 0;
			mVibrate = props.getInt("vibrate") > 0;
			string file = props.getString("soundfile");
			// An empty soundfile value keeps the current file.
			if (StringEx.Length(file) > 0)
				mSoundFile = file;
		}
		
		/* To Serialized */
		public virtual string toSerializedString()
		{
			StringBuffer sb = new StringBuffer();
			sb.append("id=").append(StringJava.valueOf(mId));
			sb.append(";enabled=").append(mEnabled ? "1" : "0");
			sb.append(";vibrate=").append(mVibrate ? "1" : "0");
			// soundfile is written only when it differs from the default, giving for example
			// "id=3;enabled=1;vibrate=0".
			if (!mSoundFile.Equals(mDefaultSoundFile))
				sb.append(";soundfile=").append(mSoundFile);
			return sb.ToString();
		}
		
		/** Play */
		public virtual void play()
		{
			try
			{
				// A disabled sound also skips vibration, because playSound is never reached.
				if (!mEnabled)
					return ;
				
				playSound(mSoundFile);
			}
			catch (Exception err)
			{
				Log.logErrorNoUi("Sound.play() fehlgeschlagen! \"" + mSoundFile + "\"", err);
			}
		}
		
		/** Play sound. */
		public virtual void playSound(string file)
		{
			ISoundService soundService = ServiceManager.me().getSoundService();
			if (soundService != null)
			{
				if (!file.Equals(NoSoundSource))
				{
					if (file.Equals(DefaultSoundInfo))
					{
						soundService.playSound(AlertType.INFO);
					}
					else if (file.Equals(DefaultSoundAlarm))
					{
						soundService.playSound(AlertType.ALARM);
					}
					else if (file.Equals(DefaultSoundError))
					{
						soundService.playSound(AlertType.ERROR);
					}
					else
					{
						try
						{
							// A cached player for a different file is disposed before a new one is
							// made, so each sound holds at most one player.
							if (mPlayer != null && !file.Equals(mPlayerFile))
							{
								mPlayer.dispose();
								mPlayer = null;
							}
							if (mPlayer == null)
							{
								mPlayer = soundService.createPlayerForFile(file);
								mPlayerFile = file;
							}
							if (mPlayer != null)
								mPlayer.play();
						}
						catch (Exception err)
						{
							Log.logErrorNoUi("play \"" + this + "\" E: " + err.ToString());
						}
					}
				}
				// Vibration runs after the sound, even when the source is the none name, but not
				// when there is no sound service.
				if (mVibrate)
					soundService.playVibration();
			}
		}
		
		/** Dispose */
		public virtual void dispose()
		{
			if (mPlayer != null)
			{
				mPlayer.dispose();
				mPlayer = null;
			}
		}
		
	}
}
