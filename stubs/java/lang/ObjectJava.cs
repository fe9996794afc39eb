// Replaces java.lang.Object as the converter left it (ObjectJava): the monitor methods, getClass and toString.
namespace java.lang
{
    public class ObjectJava
    {
        public ObjectJava()
        {
        }

        public virtual Class getClass()
        {
            return Class.of(GetType());
        }

        /// <summary>
        /// Without the lock on this object, Monitor.Pulse here and Monitor.Wait in wait throw
        /// SynchronizationLockException, not Java's IllegalMonitorStateException.
        /// </summary>
        public virtual void notify()
        {
            System.Threading.Monitor.Pulse(this);
        }

        public virtual void notifyAll()
        {
            System.Threading.Monitor.PulseAll(this);
        }

        public virtual void wait()
        {
            wait(0L);
        }

        /// <summary>Waits on this object's monitor; 0 waits until notified, as in Java.</summary>
        public virtual void wait(long timeout)
        {
            if (timeout < 0)
                throw new IllegalArgumentException("timeout value is negative");
            try
            {
                if (timeout == 0)
                    System.Threading.Monitor.Wait(this);
                else
                    System.Threading.Monitor.Wait(this, System.TimeSpan.FromMilliseconds(timeout));
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                throw new InterruptedException();
            }
        }

        public virtual string toString()
        {
            return ToString();
        }

        public virtual bool equals(object obj)
        {
            return Equals(obj);
        }

        public virtual int hashCode()
        {
            return GetHashCode();
        }
    }
}
