/*
 * Carries one string result, mPluginsActivatedInfo, from adding a license.
 */
using System;
using java.lang;

namespace pelvabex.license
{
    public class AddLicenseResultInfo : ObjectJava
    {
        public System.String mPluginsActivatedInfo;
    }
}
