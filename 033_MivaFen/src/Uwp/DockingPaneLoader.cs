/*
 * Fills a two-entry uint array by calling DockingPaneProvider.CheckEmulator once per index, then
 * compares two loaders entry by entry for equality.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class DockingPaneLoader
    {
        public DockingPaneLoader()
        {
        }

        internal uint[] activeCategory = new uint[2];

        internal void LoadDrive(OtfFont partitionType, int[] partitionKey, uint manager)
        {
            for (uint i = 0; i < 2u; i++)
            {
                // manager is passed by ref, so any change the first call makes carries into the
                // second.
                DockingPaneProvider.CheckEmulator(partitionType, DeploymentType.userDataToken[(int)i], partitionKey, ref manager, out this.activeCategory[(int)i]);
            }
        }

        internal bool IncreaseFunction(DockingPaneLoader partitionType)
        {
            return this.activeCategory[0] == partitionType.activeCategory[0] && this.activeCategory[1] == partitionType.activeCategory[1];
        }
    }
}
