/*
 * Replaces the parent count with one that depends only on the array length.
 */
namespace MivaFen.Win
{
    internal class OutlineType : ComponentSet
    {
        internal OutlineType()
        {
        }

        internal OutlineType(char lastFont, int lastPath, byte[] wrapperCount)
            : base(lastFont, lastPath, wrapperCount)
        {
        }                     
        
        internal override double OrderDockingPane(double lastFont)
        {
            double events = 0.0;

            if (this.wrapperCount != null)
            {
                // The argument is ignored. Four bytes give 7, an empty array gives -1, and null
                // gives 0.
                events = 2 * this.wrapperCount.Length - 1;
            }

            return events;
        }
    }
}
