// Stands in for the Java ME Sprite (javax.microedition.lcdui.game.Sprite): only its transform constants are used, and
// the code names the class in javax.microedition.lcdui, so it lives there.
namespace javax.microedition.lcdui
{
    public class Sprite
    {
        public const int TRANS_NONE = 0;
        public const int TRANS_MIRROR_ROT180 = 1;
        public const int TRANS_MIRROR = 2;
        public const int TRANS_ROT180 = 3;
        public const int TRANS_MIRROR_ROT270 = 4;
        public const int TRANS_ROT90 = 5;
        public const int TRANS_ROT270 = 6;
        public const int TRANS_MIRROR_ROT90 = 7;
    }
}

namespace javax.microedition.lcdui.game
{
    /// <summary>Keeps the namespace javax.microedition.lcdui.game, which the code imports, in existence.</summary>
    internal static class NamespaceMarker
    {
    }
}
