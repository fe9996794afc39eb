/*
 * Sends a message through the NmsManager singleton to a phone number, first replacing {name}
 * placeholders in both from the base class's mHash, and uses the base class's help text for
 * errors.
 */
using System;
using pelvabex.nms;
using pelvabex.util;
using pelvabex.lang;

namespace pelvabex.license.payment
{

	public class DlgActionSendSms:DlgActionBase
	{
		public String mMessage;
		public String mPhoneNr;
		
		public DlgActionSendSms(String title, String msg, String phonenr)
		{
			mTitle = title;
			mMessage = msg;
			mPhoneNr = phonenr;
			mErrorHelpString = StringTable.mError_0166;
		}
		
        // Dies darf eigentlich nur geprueft getriggert werden.. (UI-Event looping)
		public override void  runThrow()
		{
            NmsManager.getInstance().sendMessage(replaceVariables(mMessage), replaceVariables(mPhoneNr), false);
		}
	}
}
