/*
 * Parses a dotted version string into two numbers that are compared separately. mMaster combines
 * the first two parts as first * 10 + second and mUpdate holds the third, so "2.3.7" gives 23 and
 * 7. A null string leaves both at 0, so isZero is true.
 */
using System;
using java.lang;

namespace pelvabex.util
{
    public class Version : ObjectJava
    {
        public Version(string str_version)
        {
            init(str_version);
        }

        /// <summary>
        /// With fewer than two parts mMaster keeps its value, and with fewer than three parts
        /// mUpdate does; a non-numeric part throws from valueOf.
        /// </summary>
        public virtual void init(string str_version)
        {
            if (str_version == null)
                return;
            string[] elems = StringHelper.split(str_version, '.', 4);

            if (elems.Length >= 2)
                mMaster = IntegerEx.intValue(IntegerJava.valueOf(elems[0])) * 10 + IntegerEx.intValue(IntegerJava.valueOf(elems[1]));
            if (elems.Length >= 3)
                mUpdate = IntegerEx.intValue(IntegerJava.valueOf(elems[2]));
        }

        public virtual bool isZero()
        {
            return mMaster == 0 && mUpdate == 0;
        }

        public virtual bool hasMasterChanged(Version ver)
        {
            return mMaster != ver.mMaster;
        }

        public virtual bool hasUpdateChanged(Version ver)
        {
            // Also true when only the master number differs.
            return mUpdate != ver.mUpdate || hasMasterChanged(ver);
        }

        public int mMaster;
        public int mUpdate;
    }
}
