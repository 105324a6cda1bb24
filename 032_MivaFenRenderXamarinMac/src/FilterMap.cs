/*
 * Fills an int array with packed ARGB pixels by stepping a fixed-point coordinate source along a
 * span of an image and clamping each sample to the image bounds. One sampler reads 4-byte pixels
 * with their own alpha, and another reads 3-byte pixels and takes the top byte from colorDisposed.
 * A third clamps lookups into a table of values. ViewDesigner reuses a linked list of point nodes
 * between passes, and DockingPaneStack prunes a list of items using ToggleBuilder checks between
 * neighbours.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Content.ColorSpaces;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class QueueContext : MethodEditor
	{

		internal QueueContext(MivaFen.Content.PdfVisualImage rcvRcd, AssistantAttribute unexpectedAllowed, byte flAck) 
			: base(rcvRcd,unexpectedAllowed,flAck) 
		{
			lockCount = 4;
		}
			
		internal override void ReplaceGroup(int[] rcvRcd, int unexpectedProhibited, int flAck, int verMinVal, int messageCount)
		{
			// Prepares the coordinate source for a span of messageCount pixels, starting at the
			// destination position shifted by the variablePosition and nodeDisposed offsets.
			logMap.ToggleBuilder(flAck + variablePosition, verMinVal + nodeDisposed, messageCount);
			// All pixel bytes are read from the first strip of the image stream.
			byte[] dataBytes = (byte[])(firstSession.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int w = firstSession.Width;
			int h = firstSession.Height;

			do
			{			
				int idx;
				int fxP = 0; int fyP = 0;
				logMap.ClonePackage(ref fxP, ref fyP);

				// The source yields fixed-point coordinates with 8 fraction bits, so the shift
				// keeps the whole part. For example, 0x0A80 becomes pixel 10.
				int x = fxP >> 8, y = fyP >> 8;
				if (x < 0) 
					x = 0;
				if (x >= w) 
					x = w - 1;
				if (y < 0) 
					y = 0;
				if (y >= h) 
					y = h - 1;

				// Rows are stored bottom-up, so y is flipped. For example, with h=100, w=50, x=2,
				// y=0 and 4 bytes per pixel, idx = (99*50+2)*4 = 19808.
				idx = ((firstSession.Height - y - 1) * w + x) * lockCount;

				// The stored byte order is R, G, B, A, and it is repacked as A, R, G, B.
				rcvRcd[unexpectedProhibited] = (dataBytes[idx + 3] << 24) + (dataBytes[idx] << 16) + (dataBytes[idx + 1] << 8) + (dataBytes[idx + 2]);
				unexpectedProhibited++;
				logMap = AssistantAttribute.SearchDeployment(logMap);
				// Because this is a do-while loop, one pixel is written even when messageCount
				// starts at zero or below.
				messageCount--;

			} while (messageCount > 0);

		}
	}


	internal class MethodTable : MethodEditor
	{

		internal MethodTable(MivaFen.Content.PdfVisualImage rcvRcd, AssistantAttribute unexpectedAllowed, byte flAck) 
			: base(rcvRcd,unexpectedAllowed,flAck) 
		{
			lockCount = 3;
		}
			
		internal override void ReplaceGroup(int[] rcvRcd, int unexpectedProhibited, int flAck, int verMinVal, int messageCount)
		{
			
			logMap.ToggleBuilder(flAck + variablePosition, verMinVal + nodeDisposed, messageCount);
			byte[] dataBytes = (byte[])(firstSession.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int w = firstSession.Width;
			int h = firstSession.Height;
			do
			{			
				int idx;
				int fxP = 0; int fyP = 0;
				logMap.ClonePackage(ref fxP, ref fyP);

				int x = fxP >> 8, y = fyP >> 8;
				if (x < 0) 
					x = 0;
				if (x >= w) 
					x = w - 1;
				if (y < 0) 
					y = 0;
				if (y >= h) 
					y = h - 1;

				idx = ((firstSession.Height - y - 1) * w + x) * lockCount;

				// The three stored bytes are packed as R, G, B under the colorDisposed top byte.
				rcvRcd[unexpectedProhibited] = (colorDisposed << 24) + (dataBytes[idx] << 16) + (dataBytes[idx + 1] << 8) + (dataBytes[idx + 2]);
				unexpectedProhibited++;
				logMap = AssistantAttribute.SearchDeployment(logMap);
				messageCount--;

			} while (messageCount > 0);
		}
	}



	internal class DomainTree : MethodDictionary {

		
		internal DomainTree(MivaFen.Content.PdfVisualImage rcvRcd, AssistantAttribute unexpectedAllowed, DialogList flAck, byte verMinVal)
			: base(rcvRcd, unexpectedAllowed, flAck, rcvRcd.Palette, verMinVal)
		{
			lockCount = 1;
		}
				
		internal override int OpenOutline (int fct, int idx) {

			// Clamps fct to the range 0 to previousNames-1 and idx to the range 0 to
			// firstPropStore-1. The row stride used below is firstSession.Width.
			if (fct < 0) 
				fct = 0; 

			if (fct >= previousNames) 
				fct = previousNames - 1;

			if (idx < 0) 
				idx = 0;

			if (idx >= firstPropStore) 
				idx = firstPropStore - 1; 

			return currentValues [idx * firstSession.Width + fct];
		}

	}


	internal class ViewDesigner
	{
		/// <summary>
		/// The head is a sentinel node created with (0,0,0) and is never returned. The tail is the
		/// last node handed out in the current pass.
		/// </summary>
		ResourceOptions viewListHead; 
		ResourceOptions viewListTail;

		internal ViewDesigner ()
		{
			FreePane();
		}
			
		internal ResourceOptions IncreaseTreeNode (double ptvX, double ptvY, int pidv)
		{
			// Reuses a node linked after the tail by an earlier pass, and allocates and links a
			// new one only when the list runs out.
			ResourceOptions nev = viewListTail.variableDisposed;

			if (nev == null) {
				nev = new ResourceOptions (ptvX, ptvY, pidv);
				viewListTail.variableDisposed = nev;
			} else {
				nev.firstValues = ptvX;
				nev.lockHandle = ptvY;
				nev.childManager = pidv;
			}

			viewListTail = viewListTail.variableDisposed;

			return nev;
		}

		internal void UnregisterConfig ()
		{
			// Rewinds without unlinking anything, so the next pass overwrites the old nodes in
			// order.
			viewListTail = viewListHead;
		}

		internal void FreePane ()
		{
			// Replaces the whole list with a fresh sentinel and drops every node built before.
			viewListHead = viewListTail = new ResourceOptions (0,0,0);
		} 

	}

	internal class ResourceOptions : MemoryCollection
	{

		internal int childManager;
		/// <summary>
		/// Link to the next node in ViewDesigner's list.
		/// </summary>
		internal ResourceOptions variableDisposed;

		internal ResourceOptions (double unexpectedAllowed, double unexpectedProhibitedId, int flAck) 
			: base(unexpectedAllowed,unexpectedProhibitedId) {
			childManager = flAck;
		}

	}
		

	internal class DatabaseSerializer
	{

		public DatabaseSerializer ()
		{
		}
			
		/// <summary>
		/// No-op defaults. OpenOutline returns 0 unless it is overridden.
		/// </summary>
		internal virtual void AllocateVector (double ptvX, double ptvY, int pidv) {}
			
		internal virtual void ExitReference(int fct) {}

		internal virtual int OpenOutline(ref double fx, ref double fy) { return 0; }

		internal virtual void PrintForm() { }
	}



	internal class DockingPaneStack
	{

		internal System.Collections.Generic.List<MemoryCollection> previousFilter;

		internal DockingPaneStack ()
		{
			previousFilter = new System.Collections.Generic.List<MemoryCollection> ();
		}
			
		internal void AttachToolbar(MemoryCollection rcvElem) {

			int i = previousFilter.Count;
			if (i > 1) {
				// Before the new item is added, the current last item is dropped if ToggleBuilder
				// on its predecessor returns false. This needs at least two items.
				if (!previousFilter[i-2].ToggleBuilder(previousFilter[i-1])) {
					previousFilter.RemoveAt(i-1);
				}
			}
			previousFilter.Add (rcvElem);


		}

		internal void IncreaseTreeNode (MemoryCollection pntElem)
		{
			if (previousFilter.Count > 0) {
				previousFilter[previousFilter.Count - 1] = pntElem;
			} else {
				previousFilter.Add (pntElem);
			}
		}
			
		internal void UnregisterConfig(bool fullEnd) {
			int i = previousFilter.Count;
			// While the predecessor rejects the last item, the predecessor is removed and the last
			// item is kept. For example, [A,B,C] with B rejecting C becomes [A,C], and then A is
			// checked against C.
			while (i > 1) {
				if (previousFilter[i-2].ToggleBuilder(previousFilter[i-1]))
					break;
				
				MemoryCollection nd = previousFilter[i-1];
				previousFilter.RemoveAt(i-1);
				i = previousFilter.Count; 
				previousFilter[i-1] = nd;				
			}

			if (fullEnd) {

				// i is still the count left by the first loop. Trailing items are removed until
				// the last accepts the first item or one item remains.
				while (i > 1) {

					if (previousFilter[i-1].ToggleBuilder(previousFilter[0]))
						break;
					
					previousFilter.RemoveAt(i-1);
					i = previousFilter.Count ;

				}

			}
		
		}
	}

	internal class TextFileSet
	{
		internal float previousFilter;
		internal float firstValues;
		internal int lockHandle;
		/// <summary>
		/// Both constructors are private, so only this class can create instances.
		/// </summary>
		private TextFileSet() {}

		private TextFileSet(float ppx, float ppy, int rtv = 0) {
			previousFilter = ppx;
			firstValues = ppy;
			lockHandle = rtv;
		}
			
	}

	internal class StubResolver {

		internal uint previousFilter;
		internal ushort[] firstValues;
		internal ushort[] lockHandle;

		internal uint nextPath;

		public StubResolver () {}

		internal ushort FreePane (ushort nvidx) {

			ushort val = 0;
			// The bound is inclusive. Any index above nextPath yields 0 instead of reading
			// lockHandle.
			if (nvidx <= nextPath)
				val = lockHandle [nvidx];

			return(val);
		}

	}
}
