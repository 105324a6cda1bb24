/*
 * Defines a block type with no data of its own: RemoveStore returns an empty instance that only
 * reports its condition type.
 */
namespace MivaFen.View.Wpf
{
    internal class ProjectSettings
      : PluginQueue
    {
        internal new const int nodeMap = 59;

        private ProjectSettings()
        {
        }

        internal override ConditionType AttachNode
        {
            get { return ConditionType.lockAvailable; }
        }

        internal static ProjectSettings RemoveStore()
        {
            return new ProjectSettings();
        }
    }
}
