/*
 * Parses a table header that is followed by a list of fixed-size records. AllocateMenu reads the
 * header fields in order, including two embedded CommandProvider blocks. It then seeks to an
 * offset measured from the caller-supplied base (nodeInstance) and parses one BuilderLayout per
 * 8-byte record. The record count is cut down to what the stream can still hold. ExitEditor,
 * OpenPane and JoinToolbox expose two header values and the parsed records.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class ActivatorQueue : OtfTable
	{
		private uint wrapperCache;

		private uint managerHandle;

		private CommandProvider parentWrapper;

		private CommandProvider generatorHeader;

		private ushort nodeHandle;

		private ushort urlInitialized;

		private byte namesHeader;

		private byte categoryInitialized;

		private byte keywordsList;

		private byte urlID;

		private BuilderLayout[] timerAvailable;

		internal ushort ExitEditor => nodeHandle;

		internal ushort OpenPane => urlInitialized;

		internal BuilderLayout[] JoinToolbox => timerAvailable;

		internal ActivatorQueue()
		{
		}

		/// <summary>
		/// nodeInstance is the absolute stream position that the header's first uint (num) is
		/// measured from. The header values must be read in exactly this order, because each helper
		/// continues where the previous one stopped.
		/// </summary>
		internal static ActivatorQueue AllocateMenu(Stream syncObjectHandle, uint firstNode, uint nodeInstance)
		{
			long position = syncObjectHandle.Position;
			ActivatorQueue activatorQueue = new ActivatorQueue();
			if (firstNode > 0)
			{
				activatorQueue.IsValid = position + firstNode <= syncObjectHandle.Length;
			}
			uint num = DisableControl(syncObjectHandle, ref activatorQueue.isValid);
			activatorQueue.wrapperCache = DisableControl(syncObjectHandle, ref activatorQueue.isValid);
			activatorQueue.managerHandle = DisableControl(syncObjectHandle, ref activatorQueue.isValid);
			// This uint is consumed only to move past it; its value is not kept.
			DisableControl(syncObjectHandle, ref activatorQueue.isValid);
			activatorQueue.parentWrapper = CommandProvider.AllocateMenu(syncObjectHandle, 0u);
			activatorQueue.generatorHeader = CommandProvider.AllocateMenu(syncObjectHandle, 0u);
			activatorQueue.nodeHandle = JoinImage(syncObjectHandle, ref activatorQueue.isValid);
			activatorQueue.urlInitialized = JoinImage(syncObjectHandle, ref activatorQueue.isValid);
			activatorQueue.namesHeader = CopySolution(syncObjectHandle, ref activatorQueue.isValid);
			activatorQueue.categoryInitialized = CopySolution(syncObjectHandle, ref activatorQueue.isValid);
			activatorQueue.keywordsList = CopySolution(syncObjectHandle, ref activatorQueue.isValid);
			activatorQueue.urlID = CopySolution(syncObjectHandle, ref activatorQueue.isValid);
			syncObjectHandle.Seek(nodeInstance + num, SeekOrigin.Begin);
			long available = syncObjectHandle.Length - syncObjectHandle.Position;
			if (available < 0)
			{
				available = 0;
			}
			// Each record takes 8 bytes, so a count that needs more than the remaining bytes is
			// lowered and the table is marked invalid. Example: a count of 5 with 20 bytes left
			// becomes 2.
			if ((long)activatorQueue.managerHandle * 8 > available)
			{
				activatorQueue.isValid = false;
				activatorQueue.managerHandle = (uint)(available / 8);
			}
			activatorQueue.timerAvailable = new BuilderLayout[activatorQueue.managerHandle];
			for (uint num2 = 0u; num2 < activatorQueue.managerHandle; num2++)
			{
				// BuilderLayout.AllocateMenu seeks elsewhere to read its own data, so the position
				// must be reset to the start of each record before parsing it.
				syncObjectHandle.Seek(nodeInstance + num + num2 * 8, SeekOrigin.Begin);
				activatorQueue.timerAvailable[num2] = BuilderLayout.AllocateMenu(syncObjectHandle, 0u, nodeInstance + num);
			}
			return activatorQueue;
		}
	}
}
