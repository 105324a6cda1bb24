/*
 * Declares two data holders with fields only and no behaviour. DockingPaneService can point to
 * another instance through activeAddress. ToolboxInvoker holds a one-byte array that is created
 * with each instance.
 */
namespace MivaFen.Inspector {
	using System.Collections.Generic;
	
	
	internal class DockingPaneService {
		
		internal ClientEditor firstContainer;
		
		internal DockingPaneService activeAddress;
		
		internal byte[] userDataDisposed;
		
		internal int currentNode;
		
		internal uint addressSet;
		
		internal uint queryHeader;
		
		internal BuilderManager addressMap;
		
		internal byte timer;
		
		internal int managerInstance;
		
		internal int previousContainer;
		
		internal List<EditorList> generatorCache;
		
		internal int userDataID;
		
		internal int handler;
		
		internal int lockAvailable;
		
		internal int lastColor;
		
		internal List<BookmarkOptions> managerLength;
	}
	
	internal class ToolboxInvoker {
		
		internal byte[] firstContainer = new byte[1];
	}
}
