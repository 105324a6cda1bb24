/*
 * A GroupService that accepts only a syncObjectHandle of 1 or 3 and post-processes results from
 * the object in colorToken.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    internal class QueueLoader : GroupService
    {
        protected internal QueueLoader(TreeNodeDictionary sessionCount, PartitionLayout activePath) : base(sessionCount,
                                                                                                           activePath)
        {
            ToggleTreeNode();
        }

        internal static TreeNodeDictionary DetachContext(TreeNodeDictionary sessionCount, PartitionLayout activePath)
        {
            return new QueueLoader(sessionCount, activePath);
        }

        internal override ActionQueue CloneGroup(ActionQueue sessionCount, int activePath)
        {
            int kind = sessionCount.ReduceMenu;
            // range is 2 to the power returned by colorToken.FreeServer, and offset is three
            // eighths of it.
            double range = Math.Pow(2, colorToken.FreeServer(activePath));
            double offset = range * 0.375;
            if (kind == 3)
            {
                StubList stubList = (StubList) colorToken.CloseActivator(sessionCount, activePath);
                for (int i = 0; i < stubList.previousGenerator.Length; i++)
                {
                    // The net effect is 2v - range/4, up to integer truncation: with range 16 and
                    // v of 5, the value goes to 13, 7, 14 and then 6.
                    int value = stubList.previousGenerator[i];
                    value += (int) (range / 2);
                    value -= (int) offset;
                    value *= 2;
                    value -= (int) (range / 2);
                    stubList.previousGenerator[i] = value;
                }

                sessionCount = stubList;
            }
            else if (kind == 4)
            {
                // Kind 4 results are only cast; any other kind is returned unchanged without
                // calling colorToken.
                sessionCount = (FileProvider) colorToken.CloseActivator(sessionCount, activePath);
            }

            return sessionCount;
        }

        internal override ActionQueue CloseActivator(ActionQueue sessionCount, int activePath)
        {
            return CloneGroup(sessionCount, activePath);
        }

        private void ToggleTreeNode()
        {
            // Called from the constructor after the base constructor has run; any other value
            // aborts construction.
            if (syncObjectHandle != 1 && syncObjectHandle != 3)
            {
                throw new Exception();
            }
        }
    }
}
