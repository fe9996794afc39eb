/*
 * Static lookup tables for tour search and display. These include the search modes, parallel label
 * and value arrays for the difficulty, distance, duration and sort filters, bit-flag sport types,
 * and a label and icon table indexed by type index.
 */
using System;
using java.lang;
using pelvabex.lang;
using pelvabex.util;
using javax.microedition.lcdui;
namespace pelvabex.track.tour
{
	
	
	public class TrackDB:ObjectJava
	{
		/// <summary>
		/// Negative indices give null. Otherwise the icon is looked up by name in TYPE_EX row 1, so
		/// an index above 10 throws.
		/// </summary>
		public static Image getTypeIcon(int typeIdx)
		{
			if (typeIdx < 0)
				return null;
			return Icons.getIcon(TrackDB.TYPE_EX[1][typeIdx]);
		}
		/// <summary>
		/// Negative indices give an empty string; otherwise it returns the label in TYPE_EX row 0.
		/// </summary>
		public static System.String getTypeString(int typeIdx)
		{
			if (typeIdx < 0)
				return "";
			return TrackDB.TYPE_EX[0][typeIdx];
		}
		
		public const int SEARCH_MODE_POS = 0;
		public const int SEARCH_MODE_GPS = 1;
		public const int SEARCH_MODE_TOUR_NAME = 2;
		public const int SEARCH_MODE_ORTS_NAME = 3;
		
		public static System.String ServerSearchUrl = "http://search.example/tours/DemoTrackSearch.jsp";
		
		/// <summary>
		/// These values equal both the DIFFICULTY_VAL entries and the label positions in
		/// DIFFICULTY.
		/// </summary>
		public const int DIFFICULTY_NO = 0;
		public const int DIFFICULTY_EASY = 1;
		public const int DIFFICULTY_MEDIUM = 2;
		public const int DIFFICULTY_HARD = 3;
		public const int DISTANCE_NO = 0;
		public const int DURATION_NO = 0;
		public const int SORT_NO = 0;
		public const int SORT_BY_NAME = 1;
		public const int SORT_BY_SCHWIERIGKEIT = 2;
		public const int SORT_BY_HOEHENMETER = 3;
		public const int SORT_BY_ERLEBNIS = 4;
		/// <summary>
		/// Each sport type is a distinct power of two, so several types can be combined in one int.
		/// Example: TYPE_WANDERN | TYPE_BIKEN = 3.
		/// </summary>
		public const int TYPE_NO = 0;
		public const int TYPE_WANDERN = 1;
		public const int TYPE_BIKEN = 2;
		public const int TYPE_RADFAHREN = 4;
		public const int TYPE_SKITOUREN = 8;
		public const int TYPE_NORDIC_WALKING = 16;
		public const int TYPE_REITEN = 32;
		public const int TYPE_RODELN = 64;
		public const int TYPE_SCHNEEESCHUH = 128;
		public const int TYPE_SNOWBOARD = 256;
		public const int TYPE_KLETTERN = 512;
		public const int TYPE_KLETTERSTEIG = 1024;
		public const int TYPE_BARRIEREFREI = 2048;
		
		public static System.String[] SEARCH_MODE_STRINGS = new System.String[]{StringTable.mSearchModeAktuelleKartenPos, StringTable.mSearchModeAktuelleGpsPos, StringTable.mSearchModeTourenName, StringTable.mSearchModeOrtsName};
		/// <summary>
		/// Contains the first three search modes and omits SEARCH_MODE_ORTS_NAME.
		/// </summary>
		public static System.String[] SEARCH_MODE_STRINGS_OFFLINE = new System.String[]{SEARCH_MODE_STRINGS[0], SEARCH_MODE_STRINGS[1], SEARCH_MODE_STRINGS[2]};
		
		public static System.String[] DIFFICULTY = new System.String[]{StringTable.mDifficultyEgal, StringTable.mDifficultyLeicht, StringTable.mDifficultyMittel, StringTable.mDifficultySchwer};
		/// <summary>
		/// Each label array and its _VAL array are read at the same index. Example: DISTANCE[2] is
		/// paired with DISTANCE_VAL[2] = 20.
		/// </summary>
		public static int[] DIFFICULTY_VAL = new int[]{0, 1, 2, 3};
		
		public static System.String[] DISTANCE = new System.String[]{StringTable.mDifficultyEgal, StringTable.mDifficulty5km, StringTable.mDifficulty20km, StringTable.mDifficulty50km, StringTable.mDifficulty100km};
		public static int[] DISTANCE_VAL = new int[]{0, 5, 20, 50, 100};
		
		public static System.String[] DURATION = new System.String[]{StringTable.mDifficultyEgal, StringTable.mDifficulty1h, StringTable.mDifficulty2h, StringTable.mDifficulty4h, StringTable.mDifficulty4hmore};
		public static int[] DURATION_VAL = new int[]{0, 1, 2, 4, 1000};
		
		public static System.String[] SORT = new System.String[]{StringTable.mDifficultyEgal, StringTable.mSortName, StringTable.mSortDifficulty, StringTable.mSortHohe, StringTable.mSortErlebnis};
		public static int[] SORT_VAL = new int[]{0, 1, 2, 3, 4};
		
		/// <summary>
		/// A shorter table with four sports only: row 0 holds labels and row 1 holds icon file
		/// names.
		/// </summary>
		public static System.String[][] TYPE = new System.String[][]{new System.String[]{StringTable.mSportsWandern, StringTable.mSportsMountainbiken, StringTable.mSportsRadfahren, StringTable.mSportsSkitouren}, new System.String[]{"wandern.png", "mtb.png", "rad.png", "ski.png"}};
		/// <summary>
		/// Contains 12 flags, one more than the 11 columns of each TYPE_EX row.
		/// </summary>
		public static int[] TYPE_VAL = new int[]{TYPE_WANDERN, TYPE_BIKEN, TYPE_RADFAHREN, TYPE_SKITOUREN, TYPE_NORDIC_WALKING, TYPE_REITEN, TYPE_RODELN, TYPE_SCHNEEESCHUH, TYPE_SNOWBOARD, TYPE_KLETTERN, TYPE_KLETTERSTEIG, TYPE_BARRIEREFREI};
		/// <summary>
		/// Row 0 holds labels and row 1 holds icon file names, 11 entries each, so a valid type
		/// index is 0..10. getTypeIcon, getTypeString and HistoryList all index into this table.
		/// </summary>
		public static System.String[][] TYPE_EX = new System.String[][]{new System.String[]{StringTable.mSportsWandern, StringTable.mSportsMountainbiken, StringTable.mSportsRadfahren, StringTable.mSportsSkitouren, StringTable.mSportsNordicWalking, StringTable.mSportsReiten, StringTable.mSportsRodeln, StringTable.mSportsSchneeschuh, StringTable.mSportsSnowboard, StringTable.mSportsKlettern, StringTable.mSportsKlettersteig}, new System.String[]{"wandern.png", "mtb.png", "rad.png", "ski.png", "walking.png", "reiten.png", "rodeln.png", "sschuh.png", "board.png", "klettern.png", "klettersteig.png"}};
		
	}
}
