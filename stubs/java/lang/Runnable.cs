// Replaces java.lang.Runnable and java.lang.Iterable.
namespace java.lang
{
    public interface Runnable
    {
        void run();
    }

    /// <summary>
    /// No forEach default, unlike Java.
    /// </summary>
    public interface Iterable<T>
    {
        java.util.Iterator<T> iterator();
    }
}
