namespace pelvabex.gps
{
    /// <summary>
    /// The search modes are distinct values, not bit flags: MODE_FORCE_SEARCH equals MODE_NO_SEARCH
    /// | MODE_SEARCH, so test them by equality.
    /// </summary>
    public class IGpsReceiverImpl
    {
        /// <summary>
        /// We don't need GPS now. So turn it on if needed.
        /// </summary>
        public const int MODE_NO_SEARCH = 0x01;

        /// <summary>
        /// We search for the position.
        /// </summary>
        public const int MODE_SEARCH = 0x02;

        /// <summary>
        /// Force the search. This will restart driver before searching.
        /// </summary>
        public const int MODE_FORCE_SEARCH = 0x03;
    }
}
