/*
 * Wraps a TreeNodeDictionary and PartitionLayout in a GroupService subclass that forwards group
 * cloning and activator closing, with arguments unchanged, to the inherited colorToken member.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ConnectionSerializer : GroupService
    {
        protected internal ConnectionSerializer(TreeNodeDictionary treeNodeDictionary, PartitionLayout partitionLayout)
            : base(treeNodeDictionary, partitionLayout)
        {
        }

        /// <summary>
        /// Returns a new wrapper built from the given context, not the context itself, typed as
        /// TreeNodeDictionary.
        /// </summary>
        internal static TreeNodeDictionary DetachContext(TreeNodeDictionary context, PartitionLayout layout)
        {
            return new ConnectionSerializer(context, layout);
        }

        internal override ActionQueue CloneGroup(ActionQueue originalActionQueue, int actionIndex)
        {
            return this.colorToken.CloneGroup(originalActionQueue, actionIndex);
        }

        internal override ActionQueue CloseActivator(ActionQueue activatorActionQueue, int actionIndex)
        {
            return this.colorToken.CloseActivator(activatorActionQueue, actionIndex);
        }
    }
}
