/*
 * A mutable record of mixed fields (a link to another DomainAttribute, a byte buffer, counters and
 * two lists) with no behaviour; the constructor sets nothing, so references and lists start null.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS {
	class DomainAttribute {
		internal ToolbarList managerCache;
		internal DomainAttribute uriCache;
		internal byte[] handlerInitialized;
		internal int cancelPosition;
		internal uint idCache;
		internal uint timerMap;
		internal ComponentContext handlerCache;
		internal byte containerCount;
		internal int firstMessage;
		internal int previousCancel;
		internal List<TextFileStream> rootKeywords;
		internal int nodeList;
		internal int dataPosition;
		internal int lastValues;
		internal int pathInitialized;
		internal List<RegistryTree> dataLength;
		public DomainAttribute () {}
	}
}
