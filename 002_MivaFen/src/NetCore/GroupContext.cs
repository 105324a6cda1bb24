using System.Collections.Generic;

namespace MivaFen.NetCore
{
	internal class GroupContext
	{
		internal BitmapCollection syncObjectToken;
		internal GroupContext optionsList;
		internal byte[] lockToken;
		internal int timerSet;
		internal uint wrapperToken;
		internal uint windowToken;
		internal WindowStack sessionCollection;
		internal byte nodeToken;
		internal int previousColor;
		internal int valuesInstance;
		internal List<Jbig2Segment> childMessage;
		internal int activeGenerator;
		internal int filterCollection;
		internal int currentPath;
		internal int propStoreSet;
		internal List<QueueConverter> parentSyncObject;
		public GroupContext()
		{
		}
	}
}
