/*
 * A ProjectLoader whose constructor sets caption to 1 and activeLock to true. Its GeneratePane
 * builds a new ReferenceHelper around the indexed RemoveOptions entry, cast to AspectCollection.
 */
namespace MivaFen.Win
{
    class PartitionSettings : ProjectLoader
    {
        ProjectStack parentComponent;

        internal PartitionSettings(ProjectStack parentComponent)
        {
            this.caption = 1;
            this.parentComponent = parentComponent;
            this.activeLock = true;
        }

        internal override DirectorySet GeneratePane(int index) =>
            new ReferenceHelper((AspectCollection)(this.parentComponent.EditStore.RemoveOptions[index]));
    }
}
