/*
 * Treats two licenses as equal when their content ids match up to the first license's id length
 * and their bounding boxes are either both absent or equal field by field.
 */
using System;
using pelvabex.location;
using pelvabex.util;
using java.lang;

namespace pelvabex.license
{
	public class LicenseComparePolicy : ObjectJava
	{
		public static bool areLicensesEqual(ILicense lic1, ILicense lic2)
		{
			if (!StringHelper.Equals(lic1.getContentId(), lic2.getContentId(), lic1.getContentId().Length))
			{
				return false;
			}
			if (lic1.getBoundingBox() != null && lic2.getBoundingBox() != null)
			{
				if (!lic1.getBoundingBox().equalsBox(lic2.getBoundingBox()))
				{
					return false;
				}
			}
			else
			{
				if (lic1.getBoundingBox() != null)
				{
					return false;
				}
				if (lic2.getBoundingBox() != null)
				{
					return false;
				}
			}
			return true;
		}
	}
}
