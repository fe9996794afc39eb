/*
 * Writes a placeholder-expanded value into the dialog item named mTarget; if no item has that name
 * or it is not a text field, nothing happens.
 */
using System;
using java.lang;
namespace pelvabex.license.payment
{

	public class DlgActionSetText:DlgActionBase
	{
		public String mTarget;
		public String mValue;
		
		public DlgActionSetText(String title, String target, String value)
		{
			mTitle = title;
			mTarget = target;
			mValue = value;
		}
		
		public override void  runThrow()
		{
			DlgForm.IDlgItem dItem = mDlg.findDlgItem(mTarget);
			if (dItem != null && dItem is DlgForm.DlgTextField)
			{
				((DlgForm.DlgTextField) dItem).setString(replaceVariables(mValue));
			}
		}
	}
}
