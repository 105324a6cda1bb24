/*
 * Keeps a bounded stack of NodeStack entries. The two factory methods only build entries and push
 * nothing. FormatActivity pushes an entry when the stack is below a limit taken from a ViewHelper.
 * SearchTemplate pops and ClearBitmap peeks, and both return null instead of throwing on an empty
 * stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Mono
{
    internal class DomainFactory
    {
        private System.Collections.Generic.Stack<NodeStack> activeUserData;

        internal DomainFactory()
        {
            this.activeUserData = new System.Collections.Generic.Stack<NodeStack>();
        }

        internal int EditComponent
        {
            get
            {
                return this.activeUserData.Count;
            }
        }

        /// <summary>
        /// Same as OpenPackage with the flag fixed to false.
        /// </summary>
        internal NodeStack ClearPlugin(int activeUserData, ViewTable generatorHandle)
        {
            return 
                new NodeStack()
                {
                    OpenPackage = activeUserData,
                    FormatActivity = generatorHandle,
                    SearchTemplate = false
                };
        }

        internal NodeStack OpenPackage(int activeUserData, ViewTable generatorHandle, bool filterList)
        {
            return
                new NodeStack()
                {
                    OpenPackage = activeUserData,
                    FormatActivity = generatorHandle,
                    SearchTemplate = filterList
                };
        }

        internal void FormatActivity(ViewHelper activeUserData, NodeStack generatorHandle)
        {
            // The limit is LoadConnection + 2. With LoadConnection 3, pushes succeed while the
            // count is 0 to 4, so at most 5 entries are held; further pushes are dropped without
            // notice.
            if (this.activeUserData.Count < activeUserData.LoadConnection + 2)
            {
                this.activeUserData.Push(generatorHandle);
            }
        }

        /// <summary>
        /// Null also comes back if a null entry was pushed, so null does not strictly mean empty.
        /// </summary>
        internal NodeStack SearchTemplate()
        {
            NodeStack result = null;
            if (this.activeUserData.Count > 0)
            {
                result = this.activeUserData.Pop();
            }
            return result;
        }

        internal NodeStack ClearBitmap()
        {
            NodeStack result = null;
            if (this.activeUserData.Count > 0)
            {
                result = this.activeUserData.Peek();
            }
            return result;
        }
    }
}
