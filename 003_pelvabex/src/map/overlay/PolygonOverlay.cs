/*
 * Area overlay with no members of its own beyond AArea's inherited styles.
 */
namespace pelvabex.map.overlay
{
    public class PolygonOverlay:AArea
    {
        public PolygonOverlay()
        {
        }
    }
}
