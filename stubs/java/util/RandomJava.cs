// Replaces java.util.Random (the converter's RandomJava) with Java's 48-bit linear congruential generator.
namespace java.util
{
    public class RandomJava : java.lang.ObjectJava
    {
        private const long Multiplier = 0x5DEECE66DL;
        private const long Addend = 0xBL;
        private const long Mask = (1L << 48) - 1;
        private static long sUniquifier = 8682522807148012L;

        private long mSeed;

        /// <summary>
        /// Java's default Random multiplies its uniquifier by this constant for each new seed; this
        /// stub adds it, so default seeds differ from Java's.
        /// </summary>
        public RandomJava() : this(System.Threading.Interlocked.Add(ref sUniquifier, 181783497276652981L) ^ System.Diagnostics.Stopwatch.GetTimestamp())
        {
        }

        public RandomJava(long seed)
        {
            setSeed(seed);
        }

        public virtual void setSeed(long seed)
        {
            lock (this) mSeed = (seed ^ Multiplier) & Mask;
        }

        protected virtual int next(int bits)
        {
            lock (this)
            {
                mSeed = (mSeed * Multiplier + Addend) & Mask;
                return (int)((long)((ulong)mSeed >> (48 - bits)));
            }
        }

        public virtual int nextInt()
        {
            return next(32);
        }

        public virtual int nextInt(int n)
        {
            if (n <= 0)
                throw new java.lang.IllegalArgumentException("n must be positive");
            if ((n & -n) == n)
                return (int)((n * (long)next(31)) >> 31);
            int bits, val;
            do
            {
                bits = next(31);
                val = bits % n;
            } while (bits - val + (n - 1) < 0);
            return val;
        }
    }
}
