/*
 * Chooses one navigation target for the current item and passes it to NavigateProcess. The choice
 * comes from a bit field of SelectReference, masked by the item's RemoveDatabase value and shifted
 * down by that mask's trailing zero count. A field value of 255, when CheckNetwork is set, means a
 * random pick. Returns true only when a target was passed on.
 */
using System;
using System.IO.Compression;
using MivaFen;

namespace MivaFen.Mono {
	internal class SolutionService : TextFileScope {
		
		private ClientCollection sessionSet;
		
		internal SolutionService (ClientCollection wrapper)
		{
			sessionSet = wrapper;
		}
		
		public override bool DisposeSelection (OutlineEventArgs wrapper)
		{
			
			bool retVal = false;
			ImageProvider docRepeater = wrapper.BatchBuildTemplate.TestMenuItem();
			int eventToken = docRepeater.CheckCommand;
			
			int wndIndex = sessionSet.DeployPartition.BuildReference (docRepeater.CheckCommand);
			
			if (wndIndex >= 0) {
				if (wndIndex < sessionSet.NavigateAction.Length) {
					
					ushort[] navigation = sessionSet.NavigateAction [wndIndex];
					int navLen = navigation.Length;
					
					if (navLen > 0) {
						int visibility = wrapper.BatchBuildTemplate.TestMenuItem ().RemoveDatabase;
						int selectTime = wrapper.SelectReference;
						int offset = CheckSelection (visibility);
						// For example, a mask of 0x0F00 gives an offset of 8, and a
						// SelectReference of 0x0300 gives index1 = 3, which selects navigation[2].
						int index1 = (selectTime & visibility) >> offset;
						if (index1 == 255 && wrapper.CheckNetwork) {
							wrapper.BatchBuildTemplate.SortActivator (0, wrapper.BatchBuildTemplate.SelectReference);
							// Produces a value from 1 to navLen, which always passes the range
							// check below.
							index1 = new System.Random().Next () % navLen + 1 ;
						}
						if ((index1 > 0) && (index1 <= navLen)) {
							wrapper.NavigateProcess (navigation [index1 - 1]);
							retVal = true;
						}														
					}
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Counts trailing zero bits by isolating the lowest set bit with x &amp; -x and testing it
		/// against halving masks. Zero returns 32. Tracing 0x100: 31, minus 16, the 0x00FF00FF mask
		/// misses, minus 4, minus 2, minus 1, which gives 8.
		/// </summary>
		private int CheckSelection (int wrapper)
		{
			int temp = 32;
			wrapper = wrapper & (-wrapper);
			if (wrapper != 0) {
				temp--;
			}
			if ((wrapper & 0x0000FFFF) != 0) {
				temp-= 16;
			}
			if ((wrapper & 0x00FF00FF) != 0) {
				temp-= 8;
			}
			if ((wrapper & 0x0F0F0F0F) != 0) {
				temp-= 4;
			}
			if ((wrapper & 0x33333333) != 0) {
				temp-= 2;
			}
			if ((wrapper & 0x55555555) != 0) {
				temp--;
			}
			return temp;
		}

	}
}
