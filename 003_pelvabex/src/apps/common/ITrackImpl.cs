/*
 * Defines three integer constants for recording states, numbered one to three: stopped, paused and
 * started.
 */
using pelvabex;
using java.lang;
using pelvabex.gui;
using java.io;
using javax.microedition.location;

namespace pelvabex.apps.common
{
    public class ITrackImpl
    {

        public const int RecordingStopped = 1;
        public const int RecordingPaused = 2;
        public const int RecordingStarted = 3;
	}
}
