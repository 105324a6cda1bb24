/*
 * Keeps a bounded stack of ResourceProvider records. The two factory methods build a record
 * holding an int, a PaneSet and a flag. LoadDisk pushes a record only while the depth stays below
 * the limit taken from the VectorProvider, and ConnectPath and SelectActivator pop or peek,
 * returning null when the stack is empty. BatchBuildMethod reports the current depth.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class ConditionAttribute
    {
        private System.Collections.Generic.Stack<ResourceProvider> m_LookupTable;

        internal ConditionAttribute()
        {
            m_LookupTable = new Stack<ResourceProvider>();
        }

        internal int BatchBuildMethod
        {
            get { return m_LookupTable.Count; }
        }
        
        /// <summary>
        /// Same as AttachEmulator with update passed as false.
        /// </summary>
        internal ResourceProvider GenerateIcon(int operationNonce, PaneSet container)
        {
            ResourceProvider currentChange = new ResourceProvider();
            currentChange.AttachEmulator = operationNonce;
            currentChange.LoadDisk = container;
            currentChange.ConnectPath = false;
            return currentChange;
        }

        internal ResourceProvider AttachEmulator(int operationNonce, PaneSet container, bool update)
        {
            ResourceProvider currentChange = new ResourceProvider();
            currentChange.AttachEmulator = operationNonce;
            currentChange.LoadDisk = container;
            currentChange.ConnectPath = update;
            return currentChange;
        }

        internal void LoadDisk(VectorProvider props, ResourceProvider changeData)
        {
            // The limit is props.ToggleSelection + 2, so a value of 3 lets the depth reach 5. A
            // push past the limit is dropped silently and the caller is not told.
            if (m_LookupTable.Count < (props.ToggleSelection + 2))
            {    
                m_LookupTable.Push(changeData);
            }
        }

        /// <summary>
        /// Returns null on an empty stack instead of throwing, so callers must check for null.
        /// </summary>
        internal ResourceProvider ConnectPath()
        {
            ResourceProvider state = null;
            if (m_LookupTable.Count > 0)
            {
                state = m_LookupTable.Pop();
            }
            return state;
        }

        internal ResourceProvider SelectActivator()
        {
            ResourceProvider state = null;
            if (m_LookupTable.Count > 0)
            {
                state = m_LookupTable.Peek();
            }
            return state;
        }
    }
}
