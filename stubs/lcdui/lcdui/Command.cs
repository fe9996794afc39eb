// Stands in for javax.microedition.lcdui.Command (Java ME): a labelled action shown in the window's menu.
namespace javax.microedition.lcdui
{
    /// <summary>
    /// Holds a command's labels, type and priority unchanged. Unlike Java ME, which throws
    /// IllegalArgumentException for an invalid type, this stub accepts any commandType.
    /// </summary>
    public class Command : java.lang.ObjectJava
    {
        public const int SCREEN = 1;
        public const int BACK = 2;
        public const int CANCEL = 3;
        public const int OK = 4;
        public const int HELP = 5;
        public const int STOP = 6;
        public const int EXIT = 7;
        public const int ITEM = 8;

        private readonly string mLabel, mLongLabel;
        private readonly int mType, mPriority;

        public Command(string label, int commandType, int priority)
            : this(label, null, commandType, priority)
        {
        }

        public Command(string shortLabel, string longLabel, int commandType, int priority)
        {
            if (shortLabel == null)
                throw new java.lang.NullPointerException();
            mLabel = shortLabel;
            mLongLabel = longLabel;
            mType = commandType;
            mPriority = priority;
        }

        public virtual string getLabel()
        {
            return mLabel;
        }

        public virtual string getLongLabel()
        {
            return mLongLabel;
        }

        public virtual int getCommandType()
        {
            return mType;
        }

        public virtual int getPriority()
        {
            return mPriority;
        }
    }

    public interface CommandListener
    {
        void commandAction(Command c, Displayable d);
    }

    public interface ItemCommandListener
    {
        void commandAction(Command c, Item item);
    }

    public interface ItemStateListener
    {
        void itemStateChanged(Item item);
    }
}
