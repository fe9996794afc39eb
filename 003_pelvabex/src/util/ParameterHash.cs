/*
 * A hashtable that converts to and from "key=value;" strings. fromString and the string
 * constructor parse text into the table, and ToString serialises the table back.
 */
using System.Collections;
using pelvabex.io;

namespace pelvabex.util
{
    public class ParameterHash : MyHashtable
    {
        public ParameterHash() 
        {
        }

        
        public ParameterHash(string params2)
        {
            fromString(params2);
        }

        public virtual void fromString(string str)
        {
            fillHashFromString(this, str);
        }

        
        public override string ToString()
        {
            return createStringFromHash(this);
        }

        /// <summary>
        /// The table is cleared before filling, but only when both arguments are non-null;
        /// otherwise nothing changes. A part that yields a single piece is stored with an empty
        /// value, and a repeated key keeps its last value.
        /// </summary>
        public static void fillHashFromString(java.util.Hashtable ht, string str)
        {
            if (ht != null && str != null)
            {
                ht.clear();
                foreach (string text in StringHelper.split(str, ';', -1))
                {
                    string[] array2 = StringHelper.split2(text, '=');
                    if (array2.Length > 0)
                    {
                        if (array2.Length < 2)
                        {
                            ht.put((object)array2[0], "");
                        }
                        else
                        {
                           ht.put(array2[0], array2[1]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keys follow the table's enumeration order, and every pair ends with ';'. For example,
        /// {a:"1"} gives "a=1;". Keys and values are cast to string, so other types throw.
        /// </summary>
        public static string createStringFromHash(java.util.Hashtable ht)
        {
            var iterator = ht.keys();
            java.lang.StringBuffer a = new java.lang.StringBuffer();
            while (iterator.hasMoreElements())
            {
                string str = (string)iterator.nextElement();
                a.append(str);
                a.append("="); 
                a.append((string)ht.get(str));
                a.append(";");
            }
            return a.ToString();
        }
    }
}
