/*
 * Holds a name and two doubles, radius and eccsq, all set by the constructor; ToString returns
 * null instead of text.
 */
using System;
using java.lang;
using pelvabex.location;

namespace pelvabex.location
{
    public class Ellipsoid : ObjectJava
    {
        public String name;
        public double radius;
        public double eccsq;

        public Ellipsoid(String s, double d, double d1)
        {
            name = s;
            radius = d;
            eccsq = d1;
        }

        public override String ToString()
        {
            return null;
        }
    }
}
