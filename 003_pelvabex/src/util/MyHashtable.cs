using System;
using java.io;
using java.lang;
using pelvabex.lang;


namespace pelvabex.util
{
	/// <summary> extension od class Hashtable with access methods, operates on Strings
	/// 
	/// 2004-04-06
	/// 
	/// </summary>
	public class MyHashtable : java.util.Hashtable
	{
		public MyHashtable(int init_capacity) : base(init_capacity)
		{
		}

        public MyHashtable()
        {
        }


        /// <summary>Constructor for Hashtable</summary>
        public MyHashtable(System.String str, int sep)
        {
            // Entries are always split on ';' with a limit of 999. Example: "a=1; ;b=2" stores a
            // and b, skipping the blank piece; a piece without '=' throws from setValueString.
            var varr = StringHelper.split(str, ';', 999);
		
            for (var i = 0; i < varr.Length; i++)
            {
                if (System.StringEx.Length(System.StringEx.trim(varr[i])) > 0)
                {
                    setValueString(varr[i]);
                }
            }
        }

        /// <summary>access methods value=... must be in form: var1=val1;var2=val2; </summary>
        /// <return>  string value
        /// </return>
		/// <throws>  RuntimeException </throws>
		/// <summary> if value is null
		/// </summary>
        public virtual System.String getThrow(System.String name)
        {
            // A missing key throws a RuntimeException naming the key.
            var obj = this.@get(name);
            if (obj == null)
            {
                throw new java.lang.RuntimeException(StringTable.mProperty + " \"" + name + "\" " + StringTable.mNotFound + "!");
			}
            return obj.ToString();
		}

        /// <summary>access methods value=... must be in form: var1=val1;var2=val2; </summary>
        /// <return>  string value
        /// </return>
        public virtual System.String getString(System.String name)
        {
            var obj = this.@get(name);
            // A missing key gives "" rather than null, so callers treat missing and empty values
            // alike.
            if (obj == null)
                return "";
            return obj.ToString();
        }

        /// <summary> does hashtable contain this key </summary>
        public virtual bool contains(System.String name)
        {
            var obj = this.@get(name);
            if (obj != null) return true;
            return false;
        }

        /// <summary>access methods value=... must be in form: var1=val1;var2=val2; </summary>
        /// <return>  int value
        /// </return>
		/// <throws>  RuntimeException </throws>
		/// <summary> if value is null or NaN
		/// </summary>
		public virtual int getIntThrow(System.String name)
		{
			// Missing and unparsable values both throw; a parse failure is reported as not a whole
			// number.
			System.String val = getThrow(name);
			try
			{
				return IntegerJava.parseInt(val);
			}
			catch (System.Exception e)
			{
				throw new java.lang.RuntimeException(StringTable.mProperty + " \"" + name + "\" " + StringTable.mNotAWholeNumber + "!");
			}
		}

        /// <summary>access methods value=... must be in form: var1=val1;var2=val2; </summary>
        /// <return>  int value
        /// </return>
        public virtual int getInt(System.String name)
        {
            return getInt(name, 0);
        }


        /// <summary>access methods value=... must be in form: var1=val1;var2=val2; </summary>
        /// <return>  int value
        /// </return>
        public virtual int getInt(System.String name, int defaultValue)
        {
            System.String val = getString(name);
            // Missing, empty or unparsable values give defaultValue; for example "12a" returns the
            // default.
            if (val == null || System.StringEx.Length(val) == 0) return defaultValue;
            try
            {
                return IntegerJava.parseInt(val);
            }
            catch (System.Exception e)
            {
                return defaultValue;
            }
        }
		
        /// <summary>access methods value=... must be in form: var1=val1;var2=val2; </summary>
        /// <return>  boolean value
        /// </return>
        public virtual bool getBool(System.String name)
        {
            System.String val = getString(name);
            if (val == null) return false;
            if (System.StringEx.Length(val) == 0)
                return false;

            // Only "true" in any letter case counts; "1" or "yes" give false.
            return System.StringEx.toLowerCase(val).Equals("true");
        }
		
		
        /// <summary>access methods value=... must be in form: var1=val1;var2=val2; </summary>
        /// <return>  long value
        /// </return>
		/// <throws>  RuntimeException </throws>
		/// <summary> if value is null or NaN
		/// </summary>
		public virtual long getLongThrow(System.String name)
		{
			System.String val = getThrow(name);
			try
			{
				return Long.parseLong(val);
			}
			catch (System.Exception e)
			{
				throw new java.lang.RuntimeException(StringTable.mProperty + " \"" + name + "\" " + StringTable.mNotAWholeNumber + "!");
			}
		}

        /// <summary>access methods value=... must be in form: var1=val1;var2=val2; </summary>
        /// <return>  long value
        /// </return>
        public virtual long getLong(System.String name)
        {
            System.String val = getString(name);
            // A missing, empty or unparsable value gives 0.
            if (val == null) return 0;
            if (System.StringEx.Length(val) == 0) return 0;

            try
            {
                return Long.parseLong(val);
            }
            catch (System.Exception e)
            {
                return 0;
            }
        }
		
        /// <summary>access methods value=... must be in form: var1=val1;var2=val2; </summary>
        /// <return>  float value
        /// </return>
		/// <throws>  RuntimeException </throws>
		/// <summary> if anything
		/// </summary>
		public virtual float getFloatThrow(System.String name)
		{
			System.String val = getThrow(name);
			try
			{
				return FloatJava.parseFloat(val);
			}
			catch (System.Exception e)
			{
				throw new java.lang.RuntimeException(StringTable.mProperty + " \"" + name + "\" " + StringTable.mNotANumber);
			}
		}

        /// <summary>access methods value=... must be in form: var1=val1;var2=val2; </summary>
        /// <return>  double value
        /// </return>
        /// <throws>  RuntimeException </throws>
        public virtual double getDoubleThrow(System.String name)
        {
            // Missing and unparsable values both throw RuntimeException.
            var val = getThrow(name);
            try
            {
                return DoubleJava.parseDouble(val);
            }
            catch (System.Exception e)
            {
                throw new java.lang.RuntimeException(StringTable.mProperty + " \"" + name + "\" " + StringTable.mNotANumber);
            }
        }

        public virtual double getDouble(System.String name, double defaultValue)
        {
            var val = getString(name);
            if (val == null || System.StringEx.Length(val) == 0)
                return defaultValue;
            try
            {
                return DoubleJava.parseDouble(val);
            }
            catch (System.Exception e)
            {
                return defaultValue;
            }
        }

        /// <summary>access methods value=... must be in form: var1=#aarrggbb hex string of color </summary>
        /// <return>  color
        /// </return>
		/// <throws>  RuntimeException </throws>
		/// <summary> if value is null or NaN
		/// </summary>
		public virtual int getColorValueThrow(System.String name)
		{
			System.String val = getThrow(name);
			return StringHelper.hexColor2int(val);
		}

        /// <summary> input paramter must be "name=value" string, </summary>
        public virtual void setValueString(System.String key_and_value)
        {
            // Exactly one key and one value are required. The key is trimmed but the value is not:
            // " a = 1" stores "a" with " 1".
            var varr = StringHelper.split2(key_and_value, '=');
            if (varr.Length != 2)
                throw new java.lang.IllegalArgumentException(
                    "MyHashtable.setValueString(\"" + key_and_value + "\") missing \"=\"?");
            this.put(System.StringEx.trim(varr[0]), varr[1]);
        }

        /// <summary> save methods </summary>
        /// <param name="pstream">
        /// </param>
		/// <throws>  IOException </throws>
		public virtual void  save(PrintStream pstream)
		{
			// Order follows Hashtable enumeration, not insertion.
			var i = this.keys();
			while (i.hasMoreElements())
			{
				System.Object key = i.nextElement();
				pstream.println(""+key+"="+this.@get(key));
				// PrintStream reports errors only through checkError, so it is checked after each
				// line and writing stops at the first failure.
				if (pstream.checkError())
				{
					throw new java.io.IOException("Hash writing error!");
				}
			}
		}

        /// <summary> ToString </summary>
        public override System.String ToString()
        {
            var s = new java.lang.StringBuffer();
            var i = this.keys();
            while (i.hasMoreElements())
            {
                System.Object key = i.nextElement();
                // Each entry ends with ';', so the text can be read back by the (String, int)
                // constructor; a value that holds ';' would be split apart there.
                s.append("" + key + "=" + this.@get(key) + ";");
            }
            return s.ToString();
        }

        /// <summary> save to file. Save methods for "belastete" filestreams </summary>
        /// <param name="writer">  writer to save to
        /// </param>
		/// <throws>  IOException </throws>
		public virtual void  save(java.io.OutputStreamWriter writer)
		{
			var it = this.keys();
            while (it.hasMoreElements())
            {
                System.Object key = it.nextElement();
                System.String s = "" + key + "=" + this.@get(key);
                writer.write(s, 0, System.StringEx.Length(s));
                // CRLF after every entry; write errors come from the writer itself.
                writer.write("\r\n", 0, 2);
            }
        }

        /// <summary> load from file. Load methods for "belastete" filestreams </summary>
        /// <param name="dis">  input stream to load from
        /// </param>
		/// <throws>  IOException </throws>
		public virtual void  load(java.io.InputStream dis)
		{
			var bufferedReader = new pelvabex.io.BufferedReader2(dis);
			// Pairs are added until readProperty returns null. Keys already present but absent
			// from the stream remain, and a repeated key keeps its last value.
			var job = bufferedReader.readProperty();
			while (job != null)
			{
				this.put(job[0], job[1]);
				job = bufferedReader.readProperty();
			}
		}
	}
}
