/*
 * Overrides ServerScope.RebuildAddin so that the result depends only on the stored byte array's
 * length, and not on the argument or on the array's contents.
 */
namespace MivaFen.Inspector
{
    internal class IconHelper
        : ServerScope
    {
        internal IconHelper()
        {
        }

        internal IconHelper(char lineAvailable, int managerInitialized, byte[] activeMessage)
            : base(lineAvailable, managerInitialized, activeMessage)
        {
        }

        internal override double RebuildAddin(double lineAvailable)
        {
            double total = PaneManagerContextEditor.AttachDrive(1264117);
            if (activeMessage != null)
            {
                // An empty array still takes this branch, and the result is then just the second
                // constant negated.
                total = PaneManagerContextEditor.SaveLine(1264125) * activeMessage.Length - PaneManagerContextEditor.SaveLine(1264129);
            }

            return total;
        }
    }
}
