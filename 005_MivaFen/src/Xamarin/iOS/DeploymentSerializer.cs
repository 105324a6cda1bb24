/*
 * Holds a byte buffer, a window into it given by a length and a start offset, an integer value,
 * and a list of child nodes that starts empty.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    class DeploymentSerializer
    {
        private int wrapperHeader;
        private int syncObjectCollection;
        private int urlCount;
        private byte[] rootQuery;
        private List<DeploymentSerializer> address;

        internal DeploymentSerializer (int wrapperHeader, int syncObjectCollection, int urlCount, byte [] rootQuery)
        {
            // The arguments are assigned in a rotated order: the first goes to urlCount
            // (OrderPage), the second is the window length, and the third is the window start.
            this.urlCount = wrapperHeader;
            this.wrapperHeader = syncObjectCollection;
            this.syncObjectCollection = urlCount;
            this.rootQuery = rootQuery;
            address = new List <DeploymentSerializer> ();
        }

        internal int OrderPage {
            get { return urlCount; }
        }

        internal byte [] TestPage {
            get { return rootQuery; }
        }

        internal byte [] JoinMenu {
            get {
                // Returns a fresh copy of the window, so the shared buffer is not changed. For
                // example, length 4 and start 10 copy rootQuery[10..13].
                byte[] data = new byte [wrapperHeader];
				Array.Copy (rootQuery, syncObjectCollection, data, 0, wrapperHeader);

				return data;
            }
        }

        internal List<DeploymentSerializer> AddMemory {
            get { return address; }
        }
    }
}
