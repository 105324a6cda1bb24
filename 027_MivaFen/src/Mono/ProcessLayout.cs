/*
 * Chooses one ushort value from a per-index list and hands it to AddWindow.
 * UncheckBitmap.DisposeGroup picks the list in AttachLine. A 1-based selector comes from masking
 * AttachConfig with the current item's FindPlugin value and shifting right by the trailing-zero
 * count that FindPlugin computes. A selector of 255 may be replaced by a random choice.
 */
using System;

namespace MivaFen.Mono
{
    class ProcessLayout : StreamSettings
    {

        private EditorResolver nodeInstance;

        internal ProcessLayout(EditorResolver syncObjectHandle)
        { nodeInstance = syncObjectHandle; }

        public override bool AddOutline(SolutionDesigner syncObjectHandle)
        {

            bool firstNode = false;
            QueueProvider item = syncObjectHandle.CloneReference.IncreasePackage();
            int Sender = item.ResolveActivity;
            // Any negative result, not only -1, is treated as "no list".
            int Load = nodeInstance.UncheckBitmap.DisposeGroup(item.ResolveActivity);

            if (Load >= 0)
            {
                if (Load < nodeInstance.AttachLine.Length)
                {

                    ushort[] values = this.nodeInstance.AttachLine[Load];
                    int IsPostBack = values.Length;

                    // An empty list cannot supply a value, so nothing is added and false is
                    // returned.
                    if (IsPostBack > 0)
                    {
                        int Condition = syncObjectHandle.CloneReference.IncreasePackage().FindPlugin;
                        int AddNode = syncObjectHandle.AttachConfig;
                        int handlerID = FindPlugin(AddNode);

                        // Example: AttachConfig 12 has two trailing zeros, so the masked value is
                        // shifted right by 2.
                        int Page = (AddNode & Condition) >> handlerID;
                        // 255 means "pick at random", but only when AllocateMethod is set.
                        // Otherwise it falls through and fails the range check unless the list has
                        // at least 255 values.
                        if (Page == 255)
                            if (syncObjectHandle.AllocateMethod)
                            {
                                syncObjectHandle.CloneReference.FindDeployment(0, syncObjectHandle.CloneReference.AttachConfig);
                                // Next() is non-negative, so modulo plus one yields 1..IsPostBack;
                                // for 3 values the result is 1, 2 or 3.
                                Page = new System.Random().Next() % IsPostBack + 1;
                            }

                        // The selector is 1-based: 0 or anything past the list length adds
                        // nothing.
                        if (Page > 0 && Page <= IsPostBack)
                        {
                            syncObjectHandle.AddWindow(values[Page - 1]);
                            firstNode = true;
                        }
                    }
                }
            }
            return firstNode;
        }

        /// <summary>
        /// Counts trailing zero bits. x &amp; -x keeps only the lowest set bit, and each mask test
        /// then halves the search. An input of 0 returns 32.
        /// </summary>
        int FindPlugin(int syncObjectHandle)
        {
            int firstNode = 32;
            // Example: 12 becomes 4, then 31, 15, 7, 3. The 0x33333333 test fails and the
            // 0x55555555 test subtracts 1, giving 2.
            syncObjectHandle &= -syncObjectHandle;

            if (syncObjectHandle != 0)
                firstNode--;
            if ((syncObjectHandle & 0x0000FFFF) != 0)
                firstNode -= 16;
            if ((syncObjectHandle & 0x00FF00FF) != 0)
                firstNode -= 8;
            if ((syncObjectHandle & 0x0F0F0F0F) != 0)
                firstNode -= 4;
            if ((syncObjectHandle & 0x33333333) != 0)
                firstNode -= 2;
            if ((syncObjectHandle & 0x55555555) != 0)
                firstNode -= 1;

            return firstNode;
        }
    }
}
