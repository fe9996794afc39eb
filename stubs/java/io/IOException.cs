// Replaces java.io.IOException and its subclasses used by the code (Java class library).
namespace java.io
{
    public class IOException : System.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }

    public class EOFException : IOException
    {
        public EOFException() { }
        public EOFException(string message) : base(message) { }
    }

    public class UTFDataFormatException : IOException
    {
        public UTFDataFormatException(string message) : base(message) { }
    }
}
