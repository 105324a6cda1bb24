/*
 * Two data holders: ToolboxTree stores three ints, and SolutionResolver stores a flag, an int and
 * a list of ToolboxTree entries.
 */
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Uwp
{
    internal class ToolboxTree
    {
        internal int keywordsSet;
        internal int handlerInstance;
        internal int wrapperCollection;

        internal ToolboxTree()
        {
        }

        internal ToolboxTree(int keywordsSet, int handlerInstance, int wrapperCollection)
        {
            this.keywordsSet = keywordsSet;
            this.handlerInstance = handlerInstance;
            this.wrapperCollection = wrapperCollection;
        }
    }

    internal class SolutionResolver
    {
        internal bool keywordsSet;
        internal int handlerInstance;
        internal List<ToolboxTree> wrapperCollection;

        /// <summary>
        /// Leaves wrapperCollection null.
        /// </summary>
        internal SolutionResolver()
        {
        }

        internal SolutionResolver(bool keywordsSet, int handlerInstance, ToolboxTree[] wrapperCollection)
        {
            this.keywordsSet = keywordsSet;
            this.handlerInstance = handlerInstance;
            // Copies the array into a new list, so later changes to the array's slots don't reach
            // the list, though both share the same entries. A null array makes Cast throw
            // ArgumentNullException.
            this.wrapperCollection = new List<ToolboxTree>(wrapperCollection.Cast<ToolboxTree>());
        }
    }
}
