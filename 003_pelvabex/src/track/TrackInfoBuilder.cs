/*
 * Factory that supplies a GraphLayer built on the given track as its TrackInfo.
 */
using pelvabex.lang;

namespace pelvabex.track
{
    using java.lang;

public class TrackInfoBuilder : ObjectJava
{
    public static TrackInfo createInstance(Track track)
    {
        return new GraphLayer(track);
    }
}

}
