/*
 * Tests the offline tour search, which finds tours only by the names of files under data/touren in
 * a temporary JAVAME_ROOT. The constructor sets that root and installs an application instance;
 * Dispose clears both and deletes the folder. Dispose also clears the static last search. The test
 * writes empty files whose names encode each tour's values, then searches by position, type,
 * difficulty, duration and distance, sorted by height metres. It then searches again with the
 * barrier-free type.
 */
using System;
using System.IO;
using pelvabex.apps.common;
using pelvabex.location;
using pelvabex.plugins.TrackSearch;
using pelvabex.track.tour;
using Xunit;

namespace Tests.Plugins
{
    /// <summary>The offline tour search over the tour files in the touren folder.</summary>
    public class TrackSearchRequestTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each run's files apart.
        /// </summary>
        private readonly string mRoot = Path.Combine(Path.GetTempPath(), "toursearch-tests-" + Guid.NewGuid().ToString("N"));

        public TrackSearchRequestTests()
        {
            Environment.SetEnvironmentVariable("JAVAME_ROOT", mRoot);
            Application.setInstance(new PluginTestApp());
        }

        public void Dispose()
        {
            Application.setInstance(null);
            // mLastSearch is static, so it is cleared to stop one test's results reaching the
            // next.
            TrackSearchRequest.mLastSearch = null;
            Environment.SetEnvironmentVariable("JAVAME_ROOT", null);
            try { Directory.Delete(mRoot, true); } catch (Exception) { }
        }

        [Fact]
        public void OfflineSearchFindsFiltersAndSortsTheStoredTours()
        {
            // name_type_difficulty_experience_alt_length_duration(min)_ddmmssdddmmss_flags
            string dir = Path.Combine(mRoot, "files", "root1", "data", "touren");
            Directory.CreateDirectory(dir);
            foreach (string f in new string[] {
                "Alpha_1_2_3_800_12_180_471609112414_0.trk",   // found
                "Beta_1_2_4_1200_10_120_471700112500_0.pk",    // found, higher
                "Gamma_2_2_1_500_30_90_471600112400_0.trk",    // bike tour
                "Delta_1_3_1_900_9_100_471600112400_0.trk",    // hard
                "Eps_1_2_2_1500_8_600_471600112400_0.trk",     // 10 h
                "Far_1_2_2_1000_8_100_480000100000_0.trk",     // about 130 km away
                "Steig_11_2_2_900_5_100_471600112400_0.trk", // via ferrata
                "Rolli_12_2_2_100_5_100_471600112400_0.trk", // barrier-free
                "Broken_x_2.trk", "notes.txt" })
            {
                // The files are empty, so everything the search uses must come from the name.
                File.WriteAllText(Path.Combine(dir, f), "");
            }

            TrackSearchRequest search = new TrackSearchRequest();
            search.mSearchMode = TrackDB.SEARCH_MODE_POS;
            // Alpha's 471609112414 is 47°16'09" and 11°24'14", about 47.2692 and 11.4039, only
            // metres from this point. Beta's 47°17'00" and 11°25'00" are about 1.9 km away, well
            // inside the 50 km limit; Far is not.
            search.mSearchLocation = new Coordinate(47.2692, 11.4041, 0).ToString(Coordinate.DD);
            search.mSearchType = TrackDB.TYPE_WANDERN;
            search.mSearchDifficulty = TrackDB.DIFFICULTY_MEDIUM;
            // With a limit of 4, Eps's 600 minutes are too long, while Alpha's 180 and Beta's 120
            // are within it.
            search.mSearchDuration = 4;
            search.mSearchDistance = 50;
            // Beta's 1200 height metres put it ahead of Alpha's 800.
            search.mSearchSort = TrackDB.SORT_BY_HOEHENMETER;
            search.searchOffline();

            Assert.False(search.wasLastSearchOnline());
            // Of the ten files, only Alpha and Beta pass every filter. Broken_x_2.trk and
            // notes.txt do not match the name pattern.
            Assert.Equal(2, search.size());
            Assert.Equal("Beta", search.getItem(0).mName);
            // mUrl keeps the full file name, and a .pk tour is found just as a .trk one is.
            Assert.Equal("Beta_1_2_4_1200_10_120_471700112500_0.pk", search.getItem(0).mUrl);
            Assert.Equal("Alpha", search.getItem(1).mName);
            // An index past the end gives null rather than an exception.
            Assert.Null(search.getItem(2));

            // the barrier-free type is a bit of its own: it does not take in the via ferrata
            search.mSearchType = TrackDB.TYPE_BARRIEREFREI;
            // Searching again with the same request replaces the earlier results.
            search.searchOffline();
            Assert.Equal(1, search.size());
            Assert.Equal("Rolli", search.getItem(0).mName);
        }
    }
}
