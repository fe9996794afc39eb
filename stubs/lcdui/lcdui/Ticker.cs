// Stands in for javax.microedition.lcdui.Ticker (Java ME): a line of text shown above the current screen.
namespace javax.microedition.lcdui
{
    public class Ticker : java.lang.ObjectJava
    {
        private string mText;

        public Ticker(string str)
        {
            if (str == null)
                throw new java.lang.NullPointerException();
            mText = str;
        }

        public virtual string getString()
        {
            return mText;
        }

        public virtual void setString(string str)
        {
            if (str == null)
                throw new java.lang.NullPointerException();
            mText = str;
            DisplayWindow.tickerChanged(this);
        }
    }
}
