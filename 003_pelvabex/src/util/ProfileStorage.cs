/*
 * ProfileStorage writes and reads a line-based profile file that has two sections, each opened by
 * a header line. The template section holds one NMS template per line, and the properties section
 * holds key=value lines. store hands the section bit mask to FileIo__3, whose process override
 * writes the selected sections. load uses FileIo__1, whose override reads whatever sections appear
 * in the file. Reading a template section first deletes every stored template. A property is
 * applied only when its value differs from the current one and its type info has a nonzero group
 * id.
 */
using System;
using PrintStream = java.io.PrintStream;

using NMS = pelvabex.nms.NMS;
using FileIo = pelvabex.io.FileIo;

namespace pelvabex.util
{
    /// <summary> Provides file interface to Hashtable.
    /// </summary>
    public class ProfileStorage : java.lang.ObjectJava
    {
        /// <summary> Loads hashtable from file, overwriting all current values.
        /// </summary>
        /// <exception cref=""> java.io.IOException thrown on IO problem.
        /// </exception>
        public static void  load(System.String src_file_name)
        {
            // FLAG_PROPERTIES goes only to the FileIo base constructor. The parser below does not
            // consult it and imports both sections whenever their headers appear.
            new FileIo__1(src_file_name, FLAG_PROPERTIES).process();
        }

        /// <summary> Stores hashtable to file, overwriting file content.
        /// </summary>
        /// <exception cref=""> java.io.IOException thrown on IO problem.
        /// </exception>
        public static void  store(System.String dst_file_name, int flags)
        {
            // FLAG_ALL goes to the base constructor, while flags chooses the sections written. For
            // example, flags = FLAG_PROPERTIES (1) writes only the properties section.
            new FileIo__3(dst_file_name, FLAG_ALL, flags).process();
        }

        /// <summary>
        /// Headers must equal a whole line exactly. These fields are static but not readonly, and
        /// both reading and writing compare against their current values.
        /// </summary>
        public static System.String SECTION_PROPERTIES = "---properties---";
        public static System.String SECTION_NMS_TPL = "---nms-tpl---";

        /// <summary>
        /// Bit values, so FLAG_ALL is 3 and a section is selected by testing its bit.
        /// </summary>
        public const int FLAG_PROPERTIES = 0x1;
        public const int FLAG_NMS_TPL = 0x2;
        public const int FLAG_ALL = FLAG_PROPERTIES | FLAG_NMS_TPL;

        /// <summary>
        /// Reads the profile format; the constructors only forward their arguments to FileIo.
        /// </summary>
        public class FileIo__1 : FileIo
        {
            public FileIo__1(System.String p0) : 
                base(p0)
            {
            }

            public FileIo__1(System.String p0, int p1) : 
                base(p0, p1)
            {
            }

            public FileIo__1(System.String p0, int p1, int p2) : 
                base(p0, p1, p2)
            {
            }

            public FileIo__1(System.String p0, int p1, System.Object p2) : 
                base(p0, p1, p2)
            {
            }

            public override void  process(java.io.InputStream istream, java.io.OutputStream ostream, System.Object context)
            {
                var br = new pelvabex.io.BufferedReader2(istream);

                // Section 0 means no header has been seen yet. The switch has no case for 0, so
                // lines before the first header are ignored.
                var section = 0;
                while (true)
                {
                    var line = br.readLine();
                    if (line == null)
                    {
                        break;
                    }

                    // Entering the template section deletes all stored templates, so the file
                    // replaces them rather than merging. A second template header would delete the
                    // templates saved after the first one.
                    if (line.Equals(SECTION_NMS_TPL))
                    {
                        section = FLAG_NMS_TPL;
                        pelvabex.nms.NMS.deleteAll(NMS.TYPE_TEMPLATE);
                        continue;
                    }

                    if (line.Equals(SECTION_PROPERTIES))
                    {
                        section = FLAG_PROPERTIES;
                        continue;
                    }

                    switch (section)
                    {
                        case FLAG_NMS_TPL:
                            // An exception from the NMS constructor is not caught here and ends
                            // processing. A failing save is only printed, and reading continues
                            // with the next line.
                            pelvabex.nms.NMS nms = new NMS(line);
                            try
                            {
                                nms.save();
                            }
                            catch (System.Exception ex)
                            {
                                System.ExceptionEx.printStackTrace(ex);
                            }

                            break;
                        case FLAG_PROPERTIES:
                            // Lines that yield null or anything other than exactly two parts are
                            // skipped silently.
                            var kv = pelvabex.util.StringHelper.split(line, '=', 2);

                            if (kv == null) break; // continue while(...)
                            if (kv.Length != 2) break; // continue while(...)

                            // Values equal to the current property are skipped, so no write is
                            // issued for them.
                            System.String val = PropertyManagerMe.getInstance().getProperty(kv[0]);
                            if (val != null)
                            {
                                if (val.Equals(kv[1]))
                                    break; // continue while(...)
                            }

                            // Keys without type info, or whose group id is 0, are never set from
                            // the file.
                            PropertyTypeInfo pti = PropertyManagerMe.getInstance().getPropertyTypeInfo(kv[0]);
                            if (pti == null)
                                break; // continue while(...)
                            if (pti.mGroupId == 0)
                                break; // continue while(...)

                            PropertyManagerMe.getInstance().setProperty(kv[0], kv[1]);

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Parses the same format with exactly the same section and property rules as FileIo__1.
        /// </summary>
        public class FileIo__2 : FileIo
        {
            public FileIo__2(System.String p0) : 
                base(p0)
            {
            }

            public FileIo__2(System.String p0, int p1) : 
                base(p0, p1)
            {
            }

            public FileIo__2(System.String p0, int p1, int p2) : 
                base(p0, p1, p2)
            {
            }

            public FileIo__2(System.String p0, int p1, System.Object p2) : 
                base(p0, p1, p2)
            {
            }

            public override void  process(java.io.InputStream istream, java.io.OutputStream ostream, System.Object context)
            {
                var br = new pelvabex.io.BufferedReader2(istream);

                var section = 0;
                while (true)
                {
                    var line = br.readLine();
                    if (line == null)
                    {
                        break;
                    }

                    if (line.Equals(SECTION_NMS_TPL))
                    {
                        section = FLAG_NMS_TPL;
                        pelvabex.nms.NMS.deleteAll(NMS.TYPE_TEMPLATE);
                        continue;
                    }

                    if (line.Equals(SECTION_PROPERTIES))
                    {
                        section = FLAG_PROPERTIES;
                        continue;
                    }

                    switch (section)
                    {
                        case FLAG_NMS_TPL:
                            pelvabex.nms.NMS nms = new NMS(line);
                            try
                            {
                                nms.save();
                            }
                            catch (System.Exception ex)
                            {
                                System.ExceptionEx.printStackTrace(ex);
                            }

                            break;
                        case FLAG_PROPERTIES:
                            var kv = pelvabex.util.StringHelper.split(line, '=', 2);

                            if (kv == null) break; // continue while(...)
                            if (kv.Length != 2) break; // continue while(...)

                            System.String val = PropertyManagerMe.getInstance().getProperty(kv[0]);
                            if (val != null)
                            {
                                if (val.Equals(kv[1]))
                                    break; // continue while(...)
                            }

                            PropertyTypeInfo pti = PropertyManagerMe.getInstance().getPropertyTypeInfo(kv[0]);
                            if (pti == null)
                                break; // continue while(...)
                            if (pti.mGroupId == 0)
                                break; // continue while(...)

                            PropertyManagerMe.getInstance().setProperty(kv[0], kv[1]);

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the profile format. The flags field selects which sections are emitted and is
        /// separate from the arguments passed to FileIo.
        /// </summary>
        public class FileIo__3 : FileIo
        {
            private int flags;

            /// <summary>
            /// The trailing flags parameter is kept here; the other arguments go unchanged to the
            /// base constructor.
            /// </summary>
            public FileIo__3(System.String p0, int flags) : base(p0)
            {
                this.flags = flags;
            }

            public FileIo__3(System.String p0, int p1, int flags) : base(p0, p1)
            {
                this.flags = flags;
            }

            public FileIo__3(System.String p0, int p1, int p2, int flags) : base(p0, p1, p2)
            {
                this.flags = flags;
            }

            public FileIo__3(System.String p0, int p1, System.Object p2, int flags) : base(p0, p1, p2)
            {
                this.flags = flags;
            }

            public override void  process(java.io.InputStream istream, java.io.OutputStream ostream, System.Object context)
            {
                // The template section is written before the properties section. The parser
                // accepts either order, since each header simply switches the current section.
                PrintStream pw = new PrintStream(ostream);

                if ((flags & FLAG_NMS_TPL) > 0)
                {
                    pw.println(SECTION_NMS_TPL);
                    NMS[] nmss = NMS.load();
                    int i;
                    for (i = 0; i < nmss.Length; i++)
                    {
                        // Only template entries are written, in the string form that the NMS
                        // string constructor must accept when the file is loaded.
                        if (nmss[i].isTemplate())
                        {
                            pw.println(nmss[i].ToString(true, false));
                        }
                    }
                }

                if ((flags & FLAG_PROPERTIES) > 0)
                {
                    // If no enumeration is returned, not even the properties header is written.
                    // Keys whose value is null are skipped. On load, keys with group id 0 are
                    // ignored, so not every written line is restored.
                    var e = PropertyManagerMe.getInstance().getProperties(0xFFFFFF);
                    if (e != null)
                    {
                        pw.println(SECTION_PROPERTIES);
                        while (e.hasMoreElements())
                        {
                            System.String key = (System.String) e.nextElement();
                            System.String val = PropertyManagerMe.getInstance().getProperty(key);
                            if (val != null)
                            {
                                pw.println(key + "=" + val);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the same output as FileIo__3 for the same flags.
        /// </summary>
        public class FileIo__4 : FileIo
        {
            private int flags;

            public FileIo__4(System.String p0, int flags) : base(p0)
            {
                this.flags = flags;
            }

            public FileIo__4(System.String p0, int p1, int flags) : base(p0, p1)
            {
                this.flags = flags;
            }

            public FileIo__4(System.String p0, int p1, int p2, int flags) : base(p0, p1, p2)
            {
                this.flags = flags;
            }

            public FileIo__4(System.String p0, int p1, System.Object p2, int flags) : base(p0, p1, p2)
            {
                this.flags = flags;
            }

            public override void  process(java.io.InputStream istream, java.io.OutputStream ostream, System.Object context)
            {
                PrintStream pw = new PrintStream(ostream);

                if ((flags & FLAG_NMS_TPL) > 0)
                {
                    pw.println(SECTION_NMS_TPL);
                    NMS[] nmss = NMS.load();
                    int i;
                    for (i = 0; i < nmss.Length; i++)
                    {
                        if (nmss[i].isTemplate())
                        {
                            pw.println(nmss[i].ToString(true, false));
                        }
                    }
                }

                if ((flags & FLAG_PROPERTIES) > 0)
                {
                    var e = PropertyManagerMe.getInstance().getProperties(0xFFFFFF);
                    if (e != null)
                    {
                        pw.println(SECTION_PROPERTIES);
                        while (e.hasMoreElements())
                        {
                            System.String key = (System.String) e.nextElement();
                            System.String val = PropertyManagerMe.getInstance().getProperty(key);
                            if (val != null)
                            {
                                pw.println(key + "=" + val);
                            }
                        }
                    }
                }
            }
        }
    }
}
