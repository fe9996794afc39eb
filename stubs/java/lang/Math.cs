// Replaces the constants of java.lang.Math (the methods are in System.MathJava, as the converter left them).
namespace java.lang
{
    public static class Math
    {
        public const double PI = System.Math.PI;
        public const double E = System.Math.E;
    }
}
