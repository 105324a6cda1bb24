/*
 * Bounded LIFO stack of AssistantManager records: the two factory methods build records without
 * touching the stack, SelectSolution pushes, DisconnectMemory pops and GenerateToolbar peeks, and
 * both of the last two return null on an empty stack instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Win
{
    internal class EditorLoader
    {
        private Stack<AssistantManager> m_tokenStack = new Stack<AssistantManager>();

        internal EditorLoader()
        {
            this.m_tokenStack = new Stack<AssistantManager>();
        }

        internal int ConnectActivity
        {
            get
            {
                return this.m_tokenStack.Count;
            }
        }

        /// <summary>
        /// Same as OrderDockingPane with the flag fixed to false.
        /// </summary>
        internal AssistantManager RegisterClient(int id, ResourceSite tok)
        {
            AssistantManager info = new AssistantManager();

            info.OrderDockingPane = id;
            info.SelectSolution = tok;
            info.DisconnectMemory = false;

            return info;
        }

        internal AssistantManager OrderDockingPane(int id, ResourceSite tok, bool dl)
        {
            AssistantManager info = new AssistantManager();

            info.OrderDockingPane = id;
            info.SelectSolution = tok;
            info.DisconnectMemory = dl;

            return info;
        }

        internal void SelectSolution(NodeOptions symHandle, AssistantManager info)
        {
            // The depth limit comes from the NodeOptions passed in: with AttachStream 3, up to
            // five records are kept, and a push beyond that is dropped silently.
            if (this.m_tokenStack.Count < symHandle.AttachStream + 2)
            {
                this.m_tokenStack.Push(info);
            }
        }

        internal AssistantManager DisconnectMemory()
        {
            AssistantManager info = null;

            if (this.m_tokenStack.Count > 0)
            {
                info = this.m_tokenStack.Pop();
            }

            return info;
        }

        internal AssistantManager GenerateToolbar()
        {
            AssistantManager info = null;

            if (this.m_tokenStack.Count > 0)
            {
                info = this.m_tokenStack.Peek();
            }

            return info;
        }
    }
}
