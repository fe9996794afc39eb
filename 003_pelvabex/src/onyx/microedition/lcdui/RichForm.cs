/*
 * Form that, when the instance itself implements IFormEx, stores it in mFormEx and applies the
 * given visualisation mode; otherwise mFormEx stays null.
 */
using javax.microedition.lcdui;
using onyx.microedition.lcdui;
namespace onyx.microedition.lcdui {
    public class RichForm : Form {
        public IFormEx mFormEx;
        public RichForm(string title) : this(title, VisualisationMode.Default) {
        }
        public RichForm(string title, VisualisationMode visualisationMode) : base(title) {
            if (this is IFormEx) {
                mFormEx = (IFormEx)this;
                mFormEx.setVisualisationMode(visualisationMode);
            }
        }
    }
}
