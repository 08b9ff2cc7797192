/*
 * Three flags choosing which results to print: all, passed or failed.
 */
namespace MVVM.CustomControls
{
    public class PrintFilter
    {
        public bool All { get; set; }
        public bool Pass { get; set; }
        public bool Fail { get; set; }
    }
}
