using System;
using javax.microedition.io;
using javax.microedition.io.file;
using java.lang;
using java.io;
using java.util;
using pelvabex.util;

namespace onyx.ftp.server
{
    /// <summary>
    /// This class represents a logical file system. All paths to manipulate the
    /// file system must be using this class.
    /// </summary>
    public class VirtualDirectory : ObjectJava
    {
        /// <summary>
        /// The new line constant
        /// </summary>
        public const String NEWLINE = "\r\n";
        /// <summary>
        /// The delim constant
        /// </summary>
        public const String DELIM = " ";

        /// <summary>
        /// The directory that was shared when the FTP server start
        /// </summary>
        public String mstRoot;

        /// <summary>
        /// The current directory of this client
        /// </summary>
        public String mstCurrDir;

        /// <summary>
        /// Does this client have write permission to this directory
        /// </summary>
        public bool mbWritePerm;

        /// <summary>
        /// Safe defaults so the fields are never null before setRootDirectory runs.
        /// </summary>
        private void initMembers()
        {
            mstRoot = "/";
            mstCurrDir = "/";
            mbWritePerm = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rootDir">Directory to be used as root</param>
        public VirtualDirectory(String rootDir)
        {
            initMembers();
            // The root must be non-empty, because setRootDirectory reads its last character.
            setRootDirectory(rootDir);
        }

        /// <summary>
        /// Set the root directory
        /// </summary>
        /// <param name="root">directory path</param>
        public virtual void setRootDirectory(String root)
        {
            /*initialize the root and current directory*/
            mstRoot = normalizeSeparateChar(root);

            /*append slash if not already present*/
            if (mstRoot[mstRoot.Length - 1] != '/')
            {
                // The root always ends with '/'. The startsWith checks therefore match whole
                // directory names, and cutting at Length(mstRoot) - 1 keeps a leading slash: root
                // "/r/" with "/r/a" gives "/a".
                mstRoot = mstRoot + '/';
            }

            // Every new root starts the client at the top of the virtual tree.
            mstCurrDir = "/";
        }

        /// <summary>
        /// Find out if the last path component has write permission.
        /// </summary>
        /// <returns></returns>
        public virtual bool getWritePermission()
        {
            return true;
        }

        /// <summary>
        /// Get the current directory
        /// </summary>
        /// <returns></returns>
        public virtual String getCurrentDirectory()
        {
            return mstCurrDir;
        }

        /// <summary>
        /// Get the root directory
        /// </summary>
        /// <returns></returns>
        public virtual String getRootDirectory()
        {
            return mstRoot;
        }

        /// <summary>
        /// Get the physical pathname of the file.
        /// </summary>
        /// <param name="virtualName">virtual file name</param>
        /// <returns>physical file name</returns>
        public virtual String getPhysicalName(String virtualName)
        {
            virtualName = normalizeSeparateChar(virtualName);
            // The result is a physical path that begins with the root whenever it is at least as
            // long as the root (see replaceDots).
            return replaceDots(virtualName);
        }

        /// <summary>
        /// Get the physical pathname of the file.
        /// </summary>
        /// <param name="virtualName">virtual file name</param>
        /// <returns>physical file name</returns>
        public virtual String getAbsoluteName(String virtualName)
        {
            virtualName = normalizeSeparateChar(virtualName);
            String physicalName = replaceDots(virtualName);
            // Strips the root but keeps the leading slash: root "/r/" with "x/y/" in "/" gives
            // "/r/x/y/", then "/x/y/", then "/x/y".
            String absoluteName = StringEx.trim(StringEx.substring(physicalName, StringEx.Length(mstRoot) - 1));
            return removeLastSlash(absoluteName);
        }

        /// <summary>
        /// Get logical pathname of the file. It is similar to the physical path
        /// with the root directory chopped off from the left.
        /// </summary>
        /// <param name="physicalName">physical name</param>
        /// <returns>virtual file name</returns>
        public virtual String getVirtualName(String physicalName)
        {
            physicalName = normalizeSeparateChar(physicalName);

            /*return null if it is not the sub directory of the root.               */
            if (StringEx.startsWith(physicalName, mstRoot) == false)
            {
                // A null result means the path lies outside the shared root, so callers must check
                // for null.
                return null;
            }

            // Same cut as in getAbsoluteName. For example, root "/r/" with "/r/docs/" gives
            // "/docs".
            String logicalFileName = StringEx.trim(StringEx.substring(physicalName, StringEx.Length(mstRoot) - 1));
            return removeLastSlash(logicalFileName);
        }

        /// <summary>
        /// Change directory. If the directory is changed then it returns true
        /// otherwise it returns false. If dir = "." or "" then nothing is
        /// changed. If dir = ".." then it changes to its parent. If dir is an
        /// absolute path name then it checks whether it is a sub directory of
        /// the root or not. If it is then it becomes current directory else
        /// the call fails. If it is a relative path then we check whether that
        /// direcrory exist under the current directory or not. If exist then
        /// the directory is changed otherwise the call fails.
        /// </summary>
        /// <param name="virtualDir">the directory to change to</param>
        /// <returns>true when changed otherwise false</returns>
        public virtual bool changeDirectory(String virtualDir)
        {
            String physicalName = getPhysicalName(virtualDir);
            // An empty physical name is replaced by "/" before it is opened.
            if (physicalName.Equals(""))
            {
                physicalName = "/";
            }
            FileConnection dir = (FileConnection)Connector.open(physicalName);

            // Only an existing directory becomes the current directory. Files and missing paths
            // leave it unchanged.
            if ((dir.exists() == true) && (dir.isDirectory() == true))
            {
                // mstCurrDir is stored in virtual form, with a leading slash and no trailing slash
                // except for "/" itself. replaceDots relies on this form.
                mstCurrDir = StringEx.trim(StringEx.substring(physicalName, StringEx.Length(mstRoot) - 1));
                mstCurrDir = removeLastSlash(mstCurrDir);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if the file has read permission. Read permission means the
        /// path should be a sub path of root directory
        /// </summary>
        /// <param name="fileName">the file name to check</param>
        /// <param name="bPhysical">the filename is physical path</param>
        /// <returns>true when file has read permission, otherwise false</returns>
        public virtual bool hasReadPermission(String fileName, bool bPhysical)
        {
            if (bPhysical == true)
            {
                fileName = normalizeSeparateChar(fileName);
            }
            else
            {
                // Virtual names are resolved against the root and current directory first, so both
                // branches compare a physical path with mstRoot.
                fileName = getPhysicalName(fileName);
            }

            // Read permission depends only on the path lying under the root, not on file
            // attributes.
            if (StringEx.startsWith(fileName, mstRoot) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check if the file has write permission. Write permission means the
        /// path should be a sub path of root directory.
        /// </summary>
        /// <param name="fileName">the file name to check</param>
        /// <param name="bPhysical">the filename is physical path</param>
        /// <returns>true when file has write permission, otherwise false</returns>
        public virtual bool hasWritePermission(String fileName, bool bPhysical)
        {
            if (bPhysical == true)
            {
                fileName = normalizeSeparateChar(fileName);
            }
            else
            {
                fileName = getPhysicalName(fileName);
            }

            // Same rule as for reading: the path must lie under the root.
            if (StringEx.startsWith(fileName, mstRoot) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check if the file may be created. Create permission means the
        /// path should be a sub path of root directory.
        /// </summary>
        /// <param name="fileName">the file name to check</param>
        /// <param name="bPhysical">the filename is physical path</param>
        /// <returns>true when file has create permission, otherwise false</returns>
        public virtual bool hasCreatePermission(String fileName, bool bPhysical)
        {
            if (bPhysical == true)
            {
                fileName = normalizeSeparateChar(fileName);
            }
            else
            {
                fileName = getPhysicalName(fileName);
            }

            // Create permission follows the same rule as read and write.
            return StringEx.startsWith(fileName, mstRoot);
        }

        /// <summary>
        /// Print the file list
        /// </summary>
        /// <param name="argument">switch -a or -l</param>
        /// <param name="out2">stream to output</param>
        /// <returns></returns>
        public virtual bool printList(String argument, Writer out2)
        {
            FileLister fl = new FileLister(argument, this);
            String[] files = fl.getFiles();
            // files is null when the target directory was not found.
            if (files == null)
            {
                return false;
            }

            for (int i = 0; i < files.Length; i++)
            {
                FileConnection fileItem = (FileConnection)Connector.open(files[i]);

                // Hidden entries are listed only with the -a switch.
                if ((fl.isAll() == true) ||
                    (fileItem.isHidden() == false))
                {
                    // Each entry is written in long form here, whether or not -l was given.
                    printLine(fileItem, out2);
                    out2.write(NEWLINE);
                }

                fileItem.close();
            }

            return true;
        }

        /// <summary>
        /// Print the file list, the format of this command is different when
        /// print list
        /// </summary>
        /// <param name="argument">switch -a or -l</param>
        /// <param name="out2">stream to output</param>
        /// <returns></returns>
        public virtual bool printNList(String argument, Writer out2)
        {
            FileLister fl = new FileLister(argument, this);
            String[] files = fl.getFiles();
            if (files == null)
            {
                return false;
            }

            for (int i = 0; i < files.Length; i++)
            {
                FileConnection fileItem = (FileConnection)Connector.open(files[i]);

                if ((fl.isAll() == true) ||
                    (fileItem.isHidden() == false))
                {
                    // Unlike printList, this writes a bare name unless -l was given.
                    if (fl.isDetail() == true)
                    {
                        printLine(fileItem, out2);
                    }
                    else
                    {
                        out2.write(getName(fileItem));
                    }

                    out2.write(NEWLINE);
                }

                // Each entry's connection is closed, hidden or not.
                fileItem.close();
            }

            return true;
        }

        /// <summary>
        /// Get owner name of a file
        /// </summary>
        /// <param name="fl">the target file</param>
        /// <returns>owner of the file</returns>
        public virtual String getOwner(FileConnection fl)
        {
            return "user";
        }

        /// <summary>
        /// Get group name of a file
        /// </summary>
        /// <param name="fl">the target file</param>
        /// <returns></returns>
        public virtual String getGroup(FileConnection fl)
        {
            return "group";
        }

        /// <summary>
        /// Calculate how many links a file has
        /// </summary>
        /// <param name="fl">the target file</param>
        /// <returns>links count</returns>
        public virtual String getLinkCount(FileConnection fl)
        {
            if (fl.isDirectory() == true)
            {
                // These are fixed link counts: 3 for directories and 1 for files, not counts read
                // from the file system.
                return StringJava.valueOf(3);
            }
            else
            {
                return StringJava.valueOf(1);
            }
        }

        /// <summary>
        /// Calculate the size of a file
        /// </summary>
        /// <param name="fl">the target file</param>
        /// <returns>file size, if the target is a directory, replace the actual 
        /// size with the string "0".</returns>
        public virtual String getLength(FileConnection fl)
        {
            // Twelve spaces. Sizes are right-aligned to this width: 1234 becomes eight spaces and
            // then "1234".
            String strSize = "            ";
            long nLength = 0;

            // Directories report size 0.
            if (fl.isDirectory() == false)
            {
                nLength = fl.fileSize();
            }

            String strLength = StringJava.valueOf(nLength);

            if (StringEx.Length(strLength) > StringEx.Length(strSize))
            {
                // Numbers longer than 12 digits are returned unpadded, so the column widens.
                return strLength;
            }

            return StringEx.substring(strSize, 0, StringEx.Length(strSize) - StringEx.Length(strLength)) + strLength;
        }

        /// <summary>
        /// Calculate the last modified time of a file
        /// </summary>
        /// <param name="fl">the target file</param>
        /// <returns></returns>
        public virtual String getLastModified(FileConnection fl)
        {
            Int64 lastModified = fl.lastModified();
            Date date = new Date(lastModified);

            // The date format comes from DateUtils.getUnixDate.
            return DateUtils.getUnixDate(date);
        }

        /// <summary>
        /// Get the file name of the file
        /// </summary>
        /// <param name="fl">the target file</param>
        /// <returns></returns>
        public virtual String getName(FileConnection fl)
        {
            String fileName = fl.getName();

            /*remove trailing slash if present*/
            if (StringEx.endsWith(fileName, "/") == true)
            {
                // Directory names come back from getName with a trailing slash, which is removed
                // here.
                fileName = StringEx.substring(fileName, 0, StringEx.Length(fileName) - 1);
            }

            return fileName;
        }

        /// <summary>
        /// Get the permission of a file. It return a string like -wrx-wrx-wrx
        /// (Access permisions-UserPermission-GroupPermission-WorldPermission)
        /// </summary>
        /// <param name="fl">the target file</param>
        /// <returns></returns>
        public virtual String getPermission(FileConnection fl)
        {
            // The result is ten characters: type, r or -, a fixed w, then seven dashes. Example:
            // "drw-------".
            StringBuffer sb = new StringBuffer(13);
            if (fl.isDirectory() == true)
            {
                sb.append('d');
            }
            else
            {
                sb.append('-');
            }

            if (fl.canRead() == true)
            {
                sb.append('r');
            }
            else
            {
                sb.append('-');
            }

            // Write is always shown, whatever the file reports.
            sb.append('w');

            sb.append("-------");

            return sb.ToString();
        }

        /// <summary>
        /// Change all / and \ to File.separatorChar
        /// </summary>
        /// <param name="pathName">path in string</param>
        /// <returns>normalized path string</returns>
        public virtual String normalizeSeparateChar(String pathName)
        {
            // Only backslashes are changed to '/'. Nothing else in the path is altered.
            pathName = StringEx.replace(pathName, '\\', '/');
            return pathName;
        }

        /// <summary>
        /// Replace all '.' and '..' oocurrance from the path to normal string
        /// so that it does not present
        /// </summary>
        /// <param name="inArg">a virtual path</param>
        /// <returns>a physical path</returns>
        public virtual String replaceDots(String inArg)
        {
            // Resolves a virtual path against the root and the current directory and removes ".",
            // ".." and "~". The result stays at or below the root.
            String retStr = null;

            /*if the path name does not start with "/" then it is relative. for example if the path*/

            /*is abc/def/ghi then the new path is rootdir/currentDir/abc/def/ghi.*/

            if (StringEx.charAt(inArg, 0) != '/')
            {
                // Relative paths are based on root plus current directory. mstCurrDir starts with
                // '/', so its first character is dropped: root "/r/" and current directory "/x"
                // give "/r/x".
                retStr = mstRoot + StringEx.substring(mstCurrDir, 1);
            }
            else
            {
                retStr = mstRoot;
            }

            if (StringEx.charAt(retStr, StringEx.Length(retStr) - 1) == '/')
            {
                // The trailing slash is removed so that each token can be appended as '/' + token.
                retStr = StringEx.substring(retStr, 0, StringEx.Length(retStr) - 1);
            }

            // Repeated or leading slashes produce no empty tokens, so "/a//b" is read like "/a/b".
            pelvabex.util.StringTokenizer pelvabexStringTokenizer = new pelvabex.util.StringTokenizer(inArg, "/");

            /*parse thru the tokens*/
            while (pelvabexStringTokenizer.hasMoreTokens())
            {
                String token = StringEx.trim(pelvabexStringTokenizer.nextToken());

                /*Ignore the token and fall thru in case of '.' */
                if (token.Equals(".") == true)
                {
                }
                else if (token.Equals("..") == true)
                {
                    /*chop off the parent*/
                    if (StringEx.startsWith(retStr, mstRoot) == true)
                    {
                        int index = StringEx.lastIndexOf(retStr, '/');
                        if (index != (-1))
                        {
                            retStr = StringEx.substring(retStr, 0, index);
                        }
                    }
                }
                else if (token.Equals("~") == true)
                {
                    // "~" jumps to the root without its trailing slash, ready for the next token
                    // to be appended.
                    retStr = StringEx.trim(StringEx.substring(mstRoot, 0, StringEx.Length(mstRoot) - 1));
                }
                else
                {
                    retStr = retStr + '/' + token;
                }
            }

            /*attach slash if the last char is "/" */
            if ((inArg.Equals("") == false) &&
                (StringEx.charAt(inArg, StringEx.Length(inArg) - 1) == '/'))
            {
                retStr = retStr + '/';
            }

            // Anything shorter than the root, such as "/r" after "..", is clamped back to the root
            // itself.
            if (StringEx.Length(retStr) < StringEx.Length(mstRoot))
            {
                retStr = mstRoot;
            }

            return retStr;
        }

        /// <summary>
        /// Print a line about the file or directory
        /// </summary>
        /// <param name="fl">the target file</param>
        /// <param name="out2">the stream to print to</param>
        public virtual void printLine(FileConnection fl, Writer out2)
        {
            // Fields are written in order: permission, three spaces, links, owner, group, size,
            // date and name. The line ends without a newline, which the caller adds.
            out2.write(getPermission(fl));
            out2.write(DELIM);
            out2.write(DELIM);
            out2.write(DELIM);
            out2.write(getLinkCount(fl));
            out2.write(DELIM);
            out2.write(getOwner(fl));
            out2.write(DELIM);
            out2.write(getGroup(fl));
            out2.write(DELIM);
            out2.write(getLength(fl));
            out2.write(DELIM);
            out2.write(getLastModified(fl));
            out2.write(DELIM);
            out2.write(getName(fl));
        }

        /// <summary>
        /// Remove last forward slash
        /// </summary>
        /// <param name="str">the input string</param>
        /// <returns>the modified string</returns>
        public virtual String removeLastSlash(String str)
        {
            /*this is only for consistency and has no other big reason behind*/
            if ((StringEx.Length(str) > 1) &&
                (StringEx.charAt(str, StringEx.Length(str) - 1) == '/'))
            {
                str = StringEx.substring(str, 0, StringEx.Length(str) - 1);
            }

            return str;
        }
        /// <summary>
        /// Calculate file list under a directory based on a set of 
        /// information
        /// </summary>
        public class FileLister : ObjectJava
        {
            private VirtualDirectory outerInstance;
            /// <summary>
            /// The filename under that directory
            /// </summary>
            public String[] files;

            /// <summary>
            /// if this switch is set
            /// </summary>
            public bool bAll;

            /// <summary>
            /// if this switch is set
            /// </summary>
            public bool bDetail;

            private void initMembers()
            {
                files = null;
                bAll = false;
                bDetail = false;
            }

            /// <summary>
            /// a constructor
            /// </summary>
            /// <param name="argument">argument like -a or -l</param>
            public FileLister(String argument, VirtualDirectory outerInstance)
            {
                initMembers();
                this.outerInstance = outerInstance;
                // With no path argument, the current directory is listed.
                String dirToList = "./";
                String strSwitch = "";
                String fileName = null;
                if (argument != null)
                {
                    argument = StringEx.trim(argument);
                    StringBuffer sb = new StringBuffer(4);
                    pelvabex.util.StringTokenizer st = new pelvabex.util.StringTokenizer(argument, " ");
                    while (st.hasMoreTokens() == true)
                    {
                        String token = st.nextToken();

                        /*we have a command line switch*/
                        if (StringEx.charAt(token, 0) == '-')
                        {
                            /*oops. striped the '-'*/
                            if (StringEx.Length(token) > 1)
                            {
                                sb.append(StringEx.substring(token, 1));
                            }
                        }
                        else
                        {
                            // When several paths are given, the last one wins.
                            dirToList = token;
                        }
                    }

                    strSwitch = sb.ToString();
                }

                /*check for -a and -l switches*/
                bAll = !(StringEx.indexOf(strSwitch, 'a') == -1);
                // Switches are looked up anywhere in the collected letters, and unknown letters
                // are ignored.
                bDetail = !(StringEx.indexOf(strSwitch, 'l') == -1);

                /* make sure we list only this for pathnames like abcd 
                 * when there is only one file/directory abcd is present 
                 * under the current working directory.                 */

                dirToList = outerInstance.getPhysicalName(dirToList);

                FileConnection fl = (FileConnection)Connector.open(dirToList);

                // If the target is not an existing directory, it is cut back to its parent,
                // keeping the trailing slash. "/r/x/abcd" becomes "/r/x/".
                if ((fl.exists() == false) ||
                    (fl.isDirectory() == false))
                {
                    /*find the last index of the file separator char*/
                    int index = StringEx.lastIndexOf(dirToList, '/');

                    if (index != (-1))
                    {
                        // A path that already ends in '/' is left unchanged.
                        if (index != (StringEx.Length(dirToList) - 1))
                        {
                            if (fl.exists() == true)
                            {
                                fileName = StringEx.substring(dirToList, index + 1);
                            }
                            dirToList = StringEx.substring(dirToList, 0, index + 1);
                        }
                    }
                }

                fl = (FileConnection)Connector.open(dirToList);
                if (fl.exists() == false)
                {
                    /*do not list when we dont find the directory*/
                    return;
                }

                if (fl.isDirectory() == false)
                {
                    /*do not list when we dont find the directory*/
                    return;
                }

                java.util.Enumeration fileList = fl.list();
                java.util.Vector filesVector = new java.util.Vector();

                while (fileList.hasMoreElements())
                {
                    String file = (String)fileList.nextElement();
                    // Entries are stored as full physical paths so that they can be opened
                    // directly with Connector.open.
                    String absoluteName = StringHelper.ensureSlashAtTheEnd(dirToList) + file;
                    if ((fileName == null) || (file.Equals(fileName) == true))
                    {
                        filesVector.addElement(absoluteName);
                    }
                }

                files = new String[filesVector.size()];

                for (int i = 0; i < files.Length; i++)
                {
                    files[i] = (String)filesVector.elementAt(i);
                }
            }

            /// <summary>
            /// Accessor to get file list
            /// </summary>
            /// <returns></returns>
            public virtual String[] getFiles()
            {
                return files;
            }

            /// <summary>
            /// Accessor to get the value of bAll
            /// </summary>
            /// <returns></returns>
            public virtual bool isAll()
            {
                return bAll;
            }

            /// <summary>
            /// Accessor to get the value of bDetail
            /// </summary>
            /// <returns></returns>
            public virtual bool isDetail()
            {
                return bDetail;
            }
        }
    }
}
