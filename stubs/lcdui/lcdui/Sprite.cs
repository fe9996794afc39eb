// Stands in for the Java ME Sprite (javax.microedition.lcdui.game.Sprite): only its transform constants are used, and
// the code names the class in javax.microedition.lcdui, so it lives there.
namespace javax.microedition.lcdui
{
    public class Sprite
    {
        // The turns have the values of the platform the program was converted for, which its
        // code passes as numbers: 4 none, 7 a quarter turn clockwise, 5 a half turn, 6 three
        // quarters (Compass.NORTH and the map's orientations). The mirrored ones are never
        // passed as numbers.
        public const int TRANS_NONE = 4;
        public const int TRANS_ROT90 = 7;
        public const int TRANS_ROT180 = 5;
        public const int TRANS_ROT270 = 6;
        public const int TRANS_MIRROR = 0;
        public const int TRANS_MIRROR_ROT90 = 1;
        public const int TRANS_MIRROR_ROT180 = 2;
        public const int TRANS_MIRROR_ROT270 = 3;
    }
}

namespace javax.microedition.lcdui.game
{
    /// <summary>Keeps the namespace javax.microedition.lcdui.game, which the code imports, in existence.</summary>
    internal static class NamespaceMarker
    {
    }
}
