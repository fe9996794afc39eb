/*
 * Base for menu commands that carry help info, an optional tag and a visibility that can change,
 * while the visibility given at construction is kept as a default. Subclasses supply execute, and
 * canExecute defaults to true. The shared CommandMenuCallback links menu selection to commands:
 * the selected item's context object is expected to be the command itself, which is then executed
 * with itself as the argument.
 */
using pelvabex.util;

namespace pelvabex.apps.common
{
    public abstract class AppCommand : java.lang.ObjectJava, IAppCommand
    {
        public HelpInfo mHelpInfo;
        public object mTag;
        public AppCommandVisibility mVisibility;
        public AppCommandVisibility mDefaultVisibility;

        public abstract object execute(IAppCommand cmd);

        /// <summary>
        /// Fields are assigned before validation. A null helpInfo, or a helpInfo whose icon name is
        /// null, aborts construction with a RuntimeException, so a constructed command always had
        /// an icon name at construction.
        /// </summary>
        public AppCommand(HelpInfo helpInfo, AppCommandVisibility visibility)
        {
            mHelpInfo = helpInfo;
            mVisibility = visibility;
            if (mHelpInfo == null)
            {
                throw new java.lang.RuntimeException("helpInfo must not be null!");
            }
            if (mHelpInfo.getIconName() == null)
            {
                throw new java.lang.RuntimeException("iconName must not be null!");
            }
            // Recorded only here; setVisibility changes just mVisibility, so getDefaultVisibility
            // keeps returning the constructor value.
            mDefaultVisibility = visibility;
        }

        public virtual object getTag()
        {
            return mTag;
        }

        public virtual void setTag(object tag)
        {
            mTag = tag;
        }

        public virtual AppCommandVisibility getDefaultVisibility()
        {
            return mDefaultVisibility;
        }

        public virtual AppCommandVisibility getVisibility()
        {
            return mVisibility;
        }

        public virtual void setVisibility(AppCommandVisibility visibility)
        {
            mVisibility = visibility;
        }

        public virtual HelpInfo getHelpInfo()
        {
            return mHelpInfo;
        }

        public virtual bool canExecute()
        {
            return true;
        }

        public static IMenuCallback MenuCallbackToCommand = new CommandMenuCallback();

        public class CommandMenuCallback : IMenuCallback
        {
            public virtual void onMenuItemSelected(object context)
            {
                // Any exception thrown by the command is logged and swallowed, so a failing
                // command does not propagate out of menu selection.
                try
                {
                    if (context is IAppCommand)
                    {
                        IAppCommand cmd = (IAppCommand)context;
                        cmd.execute(cmd);
                    }
                    else
                    {
                        Log.logErrorNoUi("#IMenuCallback.ToCommand - not an instance of IAppCommand " + context);
                    }
                }
                catch (System.Exception e)
                {
                    Log.logErrorNoUi("#IMenuCallback.ToCommand", e);
                }
            }
        }
    }
}
