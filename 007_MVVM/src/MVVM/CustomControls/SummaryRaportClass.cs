/*
 * Four integer counters, ClassZero, ClassOne, ClassTwo and ClassTree, for a summary report, each
 * starting at zero.
 */
namespace MVVM.CustomControls
{
    public class SummaryRaportClass
    {
        public int ClassOne { get; set; }

        public int ClassTwo { get; set; }

        public int ClassTree { get; set; }
        public int ClassZero { get; set; }
    }
}
