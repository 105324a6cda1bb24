/*
 * Holds ResourceStream entries on a stack whose size is capped by a limit taken from the
 * TemplateContext given at each push. Two factory methods build entries from an int, a
 * DeviceLayout and a flag that defaults to false. Callers push the result with SearchQueue, then
 * read the top with IncreaseStream or remove it with InsertOutline. Both of these return null
 * instead of throwing when the stack is empty.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Win
{
    internal class ResourceConverter
    {
        private Stack<ResourceStream> gateway;

        internal ResourceConverter()
        {
            gateway = new Stack<ResourceStream>();
        }

        internal int JoinLine 
        {
            get
            {
                return gateway.Count;
            }
        }

        internal ResourceStream SortTeltanex(int number, DeviceLayout layout)
        {
            return new ResourceStream() { CloneStore = number, SearchQueue = layout, InsertOutline = false };
        }

        internal ResourceStream CloneStore(int number, DeviceLayout layout, bool queryID)
        {
            return new ResourceStream() { CloneStore = number, SearchQueue = layout, InsertOutline = queryID };
        }

        internal void SearchQueue(TemplateContext reference, ResourceStream resource)
        {
            // The cap is GeneratePackage + 2 entries, so it is 5 when GeneratePackage is 3. A push
            // at or over the cap is dropped silently, and a later pop then returns an older entry.
            if (gateway.Count < (reference.GeneratePackage + 2))
            {
                gateway.Push(resource);
            }
        }

        internal ResourceStream InsertOutline()
        {
            ResourceStream resource = null;

            // Checking Count first stops an empty stack from throwing and yields null instead.
            if (gateway.Count > 0)
            {
                resource = gateway.Pop();
            }

            return resource;
        }

        internal ResourceStream IncreaseStream()
        {
            ResourceStream resource = null;

            if (gateway.Count > 0)
            {
                resource = gateway.Peek();
            }

            return resource;
        }
    }

    /// <summary>
    /// Plain data record carried on the stack, whose properties only wrap its three fields.
    /// </summary>
    internal class ResourceStream
    {
        private int numberReference;
        private DeviceLayout deviceLayout;
        private bool queryID;

        public ResourceStream()
        { }

        internal int CloneStore 
        {
            get
            {
                return numberReference;
            }
            set
            {
                numberReference = value;
            }
        }

        internal DeviceLayout SearchQueue
        {
            get
            {
                return deviceLayout;
            }
            set
            {
                deviceLayout = value;
            }
        }

        internal bool InsertOutline
        {
            get
            {
                return queryID;
            }
            set
            {
                queryID = value;
            }
        }
    }
}
