/*
 * Keeps a singly linked chain of FunctionLoader nodes that is refilled on each pass instead of
 * rebuilt. ConnectPath appends at a cursor, reusing a node left from an earlier pass when one
 * follows the cursor, and SortImage rewinds the cursor to the head. FindVector drops the whole
 * chain by starting a new head.
 */
using System;
namespace SeldaZo
{
    internal class FormFactory
    {
        FunctionLoader generator;
        /// <summary>
        /// The cursor: the last node handed out, starting at the head held in generator.
        /// </summary>
        FunctionLoader currentManager;
        internal FormFactory()
        {
            FindVector();
        }
        internal FunctionLoader ConnectPath(int generator, int currentManager, int parentAddress, int syncObjectLength)
        {
            // keywordsHandle is the next link; a reused node gets its four values overwritten and
            // its childName and rootGenerator links cleared, while its own next link is kept so
            // nodes after it stay reusable.
            FunctionLoader newEnlistedNode = this.currentManager.keywordsHandle;
            if (newEnlistedNode == null)
            {
                newEnlistedNode = new FunctionLoader(generator, currentManager, parentAddress, syncObjectLength);
                this.currentManager.keywordsHandle = newEnlistedNode;
            }
            else
            {
                newEnlistedNode.generator = generator;
                newEnlistedNode.currentManager = currentManager;
                newEnlistedNode.parentAddress = parentAddress;
                newEnlistedNode.syncObjectLength = syncObjectLength;
                newEnlistedNode.childName = null;
                newEnlistedNode.rootGenerator = null;
            }
            this.currentManager = this.currentManager.keywordsHandle;
            return newEnlistedNode;
        }
        internal void SortImage()
        {
            currentManager = generator;
        }
        internal void FindVector()
        {
            // The constructor calls this, so head and cursor are set before ConnectPath
            // dereferences the cursor.
            generator = currentManager = new FunctionLoader(Int16.MaxValue, Int16.MaxValue, 0, 0);
        }
    }
    /// <summary>
    /// Node with four int values and three links; keywordsHandle serves as the chain's next link in
    /// FormFactory.
    /// </summary>
    internal class FunctionLoader
    {
        internal int generator;
        internal int currentManager;
        internal int parentAddress;
        internal int syncObjectLength;
        internal FunctionLoader childName;
        internal FunctionLoader keywordsHandle;
        internal FunctionLoader rootGenerator;
        internal FunctionLoader(int generator, int currentManager, int parentAddress, int syncObjectLength)
        {
            this.generator = generator;
            this.currentManager = currentManager;
            this.syncObjectLength = syncObjectLength;
            this.parentAddress = parentAddress;
        }
        internal void RemoveStream(int generator, int currentManager, int parentAddress, int syncObjectLength)
        {
            this.generator = generator;
            this.currentManager = currentManager;
            this.syncObjectLength = syncObjectLength;
            this.parentAddress = parentAddress;
        }
        internal void SearchGroup(int generator, int currentManager)
        {
            this.generator = generator;
            this.currentManager = currentManager;
        }
        internal void HideCommand(int generator, int currentManager)
        {
            this.syncObjectLength = currentManager;
            this.parentAddress = generator;
        }
        /// <summary>
        /// Adds to the values HideCommand sets instead of replacing them, first argument to
        /// parentAddress and second to syncObjectLength; from 5 and 3, SplitAddin(2, 4) gives 7 and
        /// 7.
        /// </summary>
        internal void SplitAddin(int generator, int currentManager)
        {
            this.syncObjectLength += currentManager;
            this.parentAddress += generator;
        }
    }
}
