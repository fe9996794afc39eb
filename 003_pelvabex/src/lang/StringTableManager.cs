/*
 * Loads a language string table by instantiating a class named from the uppercased language code,
 * falling back to English if that fails. The nested loader does this on construction for the
 * platform's current language and logs how long it took.
 */
namespace pelvabex.lang {
	using onyx.platform;
	using pelvabex.util;
	using System;
	
	public class StringTableManager : java.lang.ObjectJava {
		
		public static bool switchLanguage(string lang) {
			// This check compares the argument before it is uppercased.
			if (pelvabex.lang.StringTable.mLanguage.Equals(lang)) {
				return true;
			}
			lang = StringEx.toUpperCase(lang);
			string tableClassName = "pelvabex.lang.StringTableImpl_" + lang;
			try {
				long st_time = SystemJava.currentTimeMillis();
				java.lang.Class.forName(tableClassName).newInstance();
				Log.println("Duration-Load: " + (SystemJava.currentTimeMillis() - st_time));
				return true;
			} catch (System.Exception e) {
				Log.logErrorNoUi("switchLanguage failed \"" + tableClassName + "\"!", e);
				// This guard ends the fallback: if English itself fails, false is returned instead
				// of recursing again.
				if (!lang.Equals("EN")) {
					return switchLanguage("EN");
				}
				return false;
			}
		}

		public class LoadStrings : java.lang.ObjectJava {
			public LoadStrings() {
				long st_time = SystemJava.currentTimeMillis();
				pelvabex.lang.StringTableManager.switchLanguage(onyx.platform.Platform.getCurrentLanguage());
				long duration = SystemJava.currentTimeMillis() - st_time;
				Log.println("duration: " + duration);
			}
		}
	}
}
