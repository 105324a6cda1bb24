/*
 * Defines a fixed lookup table of small three-value entries. ProcessList holds two bytes and a
 * short that are set once in its constructor and exposed only through getters. The static idHeader
 * field arranges these entries as seven rows of six.
 */
namespace MivaFen.Mono
{
    class StreamProvider
    {
        internal class ProcessList
        {
            byte listResource;
            byte copyQueue;
            short quoteClient;

            /// <summary>
            /// There are no setters, so an instance cannot change after construction.
            /// </summary>
            internal ProcessList(byte listResource, byte copyQueue, short quoteClient)
            {
                this.listResource = listResource;
                this.copyQueue = copyQueue;
                this.quoteClient = quoteClient;
            }

            internal byte ListResource
            {
                get { return this.listResource; }
            }

            internal byte CopyQueue
            {
                get { return this.copyQueue; }
            }

            internal short QuoteClient
            {
                get { return this.quoteClient; }
            }
        }

        /// <summary>
        /// Index this table by row first and then by column. For example, idHeader[2][3] gives
        /// ListResource 6, CopyQueue 1 and QuoteClient 3. Every row starts with (7,7,0) and (7,0,2)
        /// and ends with a QuoteClient of 6, so the rows differ only in entries 2 to 5. The outer
        /// and inner arrays are ordinary mutable arrays held in a static field, so a write to any
        /// element is seen by every user of the table.
        /// </summary>
        internal static ProcessList[][] idHeader = new ProcessList[][] 
		{
		  new ProcessList[] { 
			new ProcessList(7, 7, 0),
			new ProcessList(7, 0, 2),
			new ProcessList(7, 0, 1),
			new ProcessList(7, 0, 2),
			new ProcessList(7, 0, 1),
			new ProcessList(7, 0, 6)
		  },
		  new ProcessList[] { 
			new ProcessList(7, 7, 0),
			new ProcessList(7, 0, 2),
			new ProcessList(7, 0, 1),
			new ProcessList(7, 0, 2),
			new ProcessList(7, 2, 5),
			new ProcessList(7, 0, 6)
		  },
		  new ProcessList[] { 
			new ProcessList(7, 7, 0),
			new ProcessList(7, 0, 2),
			new ProcessList(6, 1, 1),
			new ProcessList(6, 1, 3),
			new ProcessList(6, 1, 4),
			new ProcessList(6, 1, 6)
		  },
		  new ProcessList[] { 
			new ProcessList(7, 7, 0),
			new ProcessList(7, 0, 2),
			new ProcessList(4, 1, 1),
			new ProcessList(4, 1, 3),
			new ProcessList(4, 1, 4),
			new ProcessList(4, 1, 6)
		  },
		  new ProcessList[] { 
			new ProcessList(7, 7, 0),
			new ProcessList(7, 0, 2),
			new ProcessList(5, 0, 1),
			new ProcessList(5, 0, 2),
			new ProcessList(5, 2, 5),
			new ProcessList(5, 0, 6)
		  },
		  new ProcessList[] { 
			new ProcessList(7, 7, 0),
			new ProcessList(7, 0, 2),
			new ProcessList(0, 0, 1),
			new ProcessList(0, 0, 2),
			new ProcessList(0, 2, 5),
			new ProcessList(0, 0, 6)
		  },
		  new ProcessList[] { 
			new ProcessList(7, 7, 0),
			new ProcessList(7, 0, 2),
			new ProcessList(7, 0, 1),
			new ProcessList(7, 0, 2),
			new ProcessList(7, 3, 5),
			new ProcessList(7, 0, 6)
		  }
		};
    }
}
