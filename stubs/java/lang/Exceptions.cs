// Replaces the java.lang exception classes the code throws and catches. They derive from System.Exception;
// there is deliberately no java.lang.Exception (the code's `catch (Exception)` means System.Exception).
namespace java.lang
{
    public class RuntimeException : System.Exception
    {
        /// <summary>
        /// Java's constructor taking only a cause is not offered, and IllegalArgumentException has
        /// no cause constructor at all.
        /// </summary>
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(string message, System.Exception cause) : base(message, cause) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class NumberFormatException : IllegalArgumentException
    {
        public NumberFormatException() { }
        public NumberFormatException(string message) : base(message) { }

        internal static NumberFormatException forInput(string s)
        {
            return new NumberFormatException("For input string: \"" + s + "\"");
        }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
    }

    public class NullPointerException : RuntimeException
    {
        public NullPointerException() { }
        public NullPointerException(string message) : base(message) { }
    }





    public class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException() { }
        public IndexOutOfBoundsException(string message) : base(message) { }
    }

    public class ArrayIndexOutOfBoundsException : IndexOutOfBoundsException
    {
        public ArrayIndexOutOfBoundsException() { }
        public ArrayIndexOutOfBoundsException(string message) : base(message) { }
        public ArrayIndexOutOfBoundsException(int index) : base("Array index out of range: " + index) { }
    }


    public class InterruptedException : System.Exception
    {
        public InterruptedException() { }
        public InterruptedException(string message) : base(message) { }
    }

    /// <summary>
    /// Derives straight from System.Exception, unlike Java, where it extends
    /// ReflectiveOperationException.
    /// </summary>
    public class ClassNotFoundException : System.Exception
    {
        public ClassNotFoundException() { }
        public ClassNotFoundException(string message) : base(message) { }
    }




}
