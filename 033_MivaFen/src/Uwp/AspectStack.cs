/*
 * Mutable context for the incremental segment parser in ReferenceSettings. JoinTemplate sets it
 * up, and DisconnectProject updates it on each call.
 */
using System.Collections.Generic;
namespace MivaFen.Uwp
{
  internal class AspectStack
{
    internal SymbolEventArgs activeCategory;
		internal AspectStack nextLine;
		/// <summary>
		/// Growable input buffer. idToken holds its capacity, userDataToken the read position and
		/// lastReason the end of the written data.
		/// </summary>
		internal byte[] manager;
		internal int idToken;
		internal uint userDataToken;
		internal uint lastReason;
		internal StreamScope captionMap;
		internal byte idAvailable;
		internal int managerHandle;
		internal int generatorHeader;
		/// <summary>
		/// Segments whose headers have been parsed, kept in arrival order; userDataLength counts
		/// them and captionLength counts bodies already processed.
		/// </summary>
		internal List<StreamAttribute> lockToken;
		internal int userDataLength;
		internal int captionLength;
		internal int messageCount;
		internal int childOutput;
		internal List<PartitionDictionary> pathID;
		public AspectStack()
		{
		}
	}
}
