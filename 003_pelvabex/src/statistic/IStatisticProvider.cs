/*
 * Declares a statistics provider with owner-based start and stop, pause, reset, coordinate and
 * location updates, listener registration, and value queries by criterion or key.
 */
namespace pelvabex.statistic {
    public interface IStatisticProvider {
        bool start(object owner);
        void stop(object owner);
        void pause();
        void initTrack();
        void reset();
        void update(pelvabex.location.Coordinate coor);
        void updateInitValues(pelvabex.location.ILocation _location);
        void addListener(IStatisticListener _listener);
        void removeListener(IStatisticListener _listener);
        /// <summary>
        /// getStatistcValues and getStatistiValuesName take the same int criterion argument, while
        /// getStatistcValue takes an int key instead.
        /// </summary>
        object[] getStatistcValues(int _criterion);
        string[] getStatistiValuesName(int _criterion);
        bool[] getStatisticValuesEnabled();
        AStatisticValue getStatistcValue(int _key);
        void setTrack(pelvabex.apps.common.ITrack _track);
        int getNumberOfValue();
        bool hasNewValue();
        pelvabex.statistic.helper.IMovementType getMovementTypeInstance();
        bool isStarted();
    }
}
