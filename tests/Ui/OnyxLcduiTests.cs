/*
 * Tests for the onyx layer over the Java ME lcdui classes. They cover a grouper that places two
 * buttons into a Form as one row, a rich list filled through its extended methods, and a speed
 * calculator fed by a canvas's pointer events. The button and canvas subclasses are minimal ones
 * defined here: one counts clicks, the other paints nothing.
 */
using System.Threading;
using javax.microedition.lcdui;
using onyx.microedition.lcdui;
using pelvabex.gui;
using Xunit;

namespace Tests.Ui
{
    /// The maker's layer over the Java ME user interface: buttons in a grouped row of a Form,
    /// rich lists and the pointer speed of a canvas.
    public class OnyxLcduiTests
    {
        /// <summary>
        /// Counts onClick calls, so the test can see which commands reach the button.
        /// </summary>
        class CountingButton : SimpleButton
        {
            public int mClicks;

            public CountingButton(string text) : base(text)
            {
            }

            public override void onClick()
            {
                mClicks++;
            }
        }

        /// <summary>
        /// paint has an empty body because only the pointer events matter here.
        /// </summary>
        class SpeedCanvas : CanvasEx
        {
            public override void paint(Graphics g)
            {
            }
        }

        [Fact]
        public void GroupedButtonsJoinTheFormAsOneRowAndOnlyTheirSelectCommandClicks()
        {
            var form = new Form("row");
            var undo = new CountingButton("Undo");
            var save = new CountingButton("Save");
            // The items are appended in order. The first gets a newline before it and the last a
            // newline after it, which keeps the pair on a row of its own.
            HorizontalGrouper.create(new Item[] { undo, save }).appendToForm(form);

            Assert.Equal(2, form.size());
            Assert.Same(undo, form.get(0));
            Assert.Same(save, form.get(1));
            Assert.True((undo.getLayout() & Item.LAYOUT_NEWLINE_BEFORE) != 0);
            Assert.True((save.getLayout() & Item.LAYOUT_NEWLINE_AFTER) != 0);

            // The button is its own item command listener, as the form calls it.
            ItemCommandListener listener = save;
            // Only SELECT_COMMAND reaches onClick. The ITEM command on the next line leaves the
            // count alone, so save ends at 1 and undo at 0.
            listener.commandAction(List.SELECT_COMMAND, save);
            listener.commandAction(new Command("Info", Command.ITEM, 1), save);
            Assert.Equal(1, save.mClicks);
            Assert.Equal(0, undo.mClicks);
        }

        [Fact]
        public void RichListRowsGoThroughTheExtendedListAndAreFoundByName()
        {
            var list = new RichList("maps", List.IMPLICIT);
            var delete = new Command("Delete", Command.ITEM, 1);
            var group = new ListItem("Alps", null, "3 maps");
            group.mCommands = new Command[] { delete, null };

            // appendEx returns the index of the new row: 0 for the first, then 1.
            Assert.Equal(0, list.appendEx(group));
            Assert.Equal(1, list.appendEx(new ListItem("Tyrol", null, "1 map")));
            Assert.Equal(1, list.getItemIdByItemNameExt("Tyrol"));
            // A name that no row has gives -1.
            Assert.Equal(-1, list.getItemIdByItemNameExt("Dolomites"));

            // In transparent overlay mode the list does not report full widget mode.
            list.setVisualisationModeEx(VisualisationMode.TransparentOverlay);
            Assert.False(list.isWidgetModeFull());
        }

        [Fact]
        public void PointerSpeedFollowsTheDragAndIsZeroAfterARest()
        {
            var canvas = new SpeedCanvas();
            var speed = new TouchSpeedCalculator(canvas);

            // The press at (10,60) and the drag to (110,10) at least 50 ms later give 100 px in 50
            // ms, or 2 px per ms, as the top of the x range. Slower measured speeds also pass. y
            // falls, so its speed is negative.
            canvas.pointerPressed(10, 60);
            Thread.Sleep(50);
            canvas.pointerDragged(110, 10);
            // 100 pixels right and 50 up in at least 50 ms.
            Assert.InRange(speed.pointerXSpeed(), 0.01f, 2.05f);
            Assert.InRange(speed.pointerYSpeed(), -1.05f, -0.005f);

            Thread.Sleep(30);
            // When the release follows a 30 ms rest, both speeds read 0.
            canvas.pointerReleased(110, 10);
            Assert.Equal(0f, speed.pointerXSpeed());
            Assert.Equal(0f, speed.pointerYSpeed());
        }
    }
}
