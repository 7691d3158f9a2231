/*
 * Two values of any types, kept in public fields callers set directly.
 */
namespace Talrenix.Utilities
{
    public class Pair<TA, TB>
    {
        public TA A;
        public TB B;

        public Pair() { }

        public Pair(TA a, TB b)
        {
            A = a;
            B = b;
        }
    }
}
