using System;
using System.Linq;
using java.io;

namespace pelvabex.io
{
    // Liest ein in ein Stream (FileStream oder auch HttpStream) gepacktes Tar ein
    public abstract class TarStreamParser : java.lang.ObjectJava, IInputStreamProcessor
    {
        /// <summary>
        /// Thrown only after at least one file was read, so a caller can tell a stream cut short
        /// between entries from one that failed at the first header.
        /// </summary>
        public class TarEofReachedException : Exception
        {
            public string mLastReadFile;
            void initMembers()
            {
                mLastReadFile = null;
            }
            public TarEofReachedException(string lastreadFile) : base("Reading Tar finished \"" + lastreadFile + "\"!")
            {
                initMembers();
                mLastReadFile = lastreadFile;
            }
        }
        public byte[] temp;
        public string mCurrentFileName;
        public long mCurrentFileSize;
        public DataInputStream mSourceStream;

        public abstract void processOneFile(java.io.DataInputStream is2, string fileName, long fileSize);
        void initMembers()
        {
            temp = new byte[512];
        }

        public TarStreamParser()
        {
            initMembers();
        }

        // main method doing reading and unpacking
        public virtual void process(java.io.InputStream istr)
        {
            // An existing DataInputStream is reused so that bytes already buffered in it are not
            // lost.
            if (istr is java.io.DataInputStream)
            {
                mSourceStream = ((DataInputStream)istr);
            }
            else
            {
                mSourceStream = new DataInputStream(istr);
            }
            string lastreadFilename = null; // no file read yet
            for (; ; )
            {
                try
                {
                    readNextFileHeader();     // fills mCurrentFileName, mCurrentFileSize
                }
                catch (IOException e)
                {
                    // If the header read fails before any file was read, the original IOException
                    // is rethrown unchanged.
                    if (lastreadFilename != null)
                    {
                        throw new TarEofReachedException(lastreadFilename);
                    }
                    else
                        throw e;
                }


                // A header with an empty name (the zero block) ends the whole archive.
                if (mCurrentFileSize == 0 && mCurrentFileName.Length == 0)
                    return; // end of data
                // A folder entry ("name/") holds no data and is no file to hand on.
                if (mCurrentFileName.EndsWith("/"))
                    continue;
                readFileData();   // read the data from the tar file
                lastreadFilename = mCurrentFileName;
            }
        }

        // passes one complete file from the tar stream to processOneFile
        public virtual void readFileData()
        {
            // processOneFile must consume exactly mCurrentFileSize bytes, otherwise the padding
            // skip and the next header read go out of step.
            processOneFile(mSourceStream, mCurrentFileName, mCurrentFileSize);
            // the data section is padded to multiples of 512 bytes
            int remain = (int)(512 - mCurrentFileSize % 512);
            // For a size that is a multiple of 512, remain is 512 and nothing is skipped; a
            // 700-byte file gives remain 324.
            if (remain < 512)
                mSourceStream.readFully(temp, 0, remain);
        }

        public virtual void readNextFileHeader()
        {
            // read 512 bytes to tmp
            mSourceStream.readFully(temp, 0, temp.Length);
            mCurrentFileName = tarHeaderExtractFilename(temp);
            mCurrentFileSize = tarHeaderExtractFileSize(temp);
        }

        // extractst from a block of 512 bytes a \0-terminated string
        public static string tarHeaderExtractFilename(byte[] data)
        {
            // The name field is the first 100 header bytes; a name filling all 100 bytes without a
            // 0 byte is rejected.
            int idx = findByte(data, 0, 100, 0);
            if (idx < 0)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    SystemJava.out2.print(" " + (char)data[i]);
                    if (i % 30 == 0)
                        SystemJava.out2.println("");
                }
                throw new Exception("tarHeaderExtractFilename failed! 0x0 termination byte not found!");
            }
            return java.lang.StringJava.createString(data, 0, idx);
        }

        public static long tarHeaderExtractFileSize(byte[] data)
        {
            // search octal follow by 0x0
            int idx = findByte(data, 124, 12, 0);
            if (idx < 0)
            {
                throw new Exception("tarHeaderExtractFileSize failed! 0x0 termination byte not found!");
            }
            // Leading and trailing spaces are removed before parsing, but any other non-octal
            // character throws.
            string octv = java.lang.StringJava.createString(data, 124, idx - 124).Trim(' ');
            int endidx = octv.Length - 1;
            long expo = 1; // 8e0
            long result = 0;
            // Digits are read from the right, so "1750" yields 0*1 + 5*8 + 7*64 + 1*512 = 1000.
            for (int i = endidx; i >= 0; i--)
            {
                int val = octv.charAt(i) - '0';
                if (val < 0 || val > 7)
                {
                    throw new Exception("tarHeaderExtractFileSize failed! invalid octal digit in size field!");
                }
                result += val * expo;
                expo *= 8;
            }
            return result;

        }

        public static int findByte(byte[] data, int offset, int len, int searchedByte)
        {
            for (int i = offset; i < offset + len; i++)
            {
                if (data[i] == searchedByte)
                    return i;
            }
            return -1;
        }
    }
}
