/*
 * Base for dialog actions that run through Runnable: run() calls the subclass's runThrow() and
 * turns any exception into a RuntimeException. Its text joins a table error string, the quoted
 * action title, mErrorHelpString and the original message. Subclass constructors run after
 * initMembers, so they can replace the empty help string.
 */
using System;
using java.lang;
using pelvabex.nms;
using pelvabex.util;
using pelvabex.lang;

namespace pelvabex.license.payment
{
	public abstract class DlgActionBase:StringHelper , java.lang.Runnable
	{
        public DlgForm mDlg;
        public MyHashtable mHash;
        public String mTitle;
        public String mErrorHelpString;

        public abstract void runThrow();

        private void initMembers()
        {			
			mErrorHelpString = "";
		}

        /// <summary>
        /// Resolves {name} placeholders for StringHelper.replaceVariables from mHash, so mHash must
        /// be assigned before an action runs.
        /// </summary>
        public override String getVariable(String name)
        {
            return mHash.getString(name);
        }

        // ******************************************************************
        // best practise, um generische RuntimeException-Fehlermeldungen mit
        // lesbarem  Inhalt (ermittelt aus der ActionTitle-Einstellung) 
        // ausgeben zu koennen... 
        // ******************************************************************
        public virtual void run()
        {
            try
            {
                runThrow();
            }
            catch (System.Exception e)
            {
                String errStr = StringTable.mError_0165 + mTitle + "\"\n" + mErrorHelpString;
            	if (ExceptionEx.getMessage(e) != null) {
            		errStr = errStr + ExceptionEx.getMessage(e);
            	}
                throw new RuntimeException(errStr);
            }
        }
    
		public DlgActionBase()
		{
			initMembers();
		}
	}
}
