/*
 * Links the current item to an earlier position through an exit anchor on that position and an
 * entry anchor on the current one. EditActivity stores the anchors in pairs: 2i holds the entry
 * anchor and 2i+1 the exit anchor. HideServer decides which advance and offset fields of the two
 * positions change. Bit 0 of GeneratePlugin decides which position becomes the child that holds
 * the link. ShowActivity reverses any chain that already starts at the child before the new link
 * is written.
 */
using System;
using MivaFen;

namespace MivaFen.Xamarin.iOS
{
	class ServerSite : ControlCollection
	{
		MenuItemContext activeValues;

		internal ServerSite (MenuItemContext activeValues)
		: base (SolutionQueue.TestLine (82841))
		{
			this.activeValues = activeValues;

			return;
		}

		public override bool DisconnectWindow (IconEventArgs activeValues)
		{
			DriveResolver buffer;
			int coverageIndex;
			MenuHelper entryAnchor;
			PaneLayout layout;
			int[] foundIndex;
			int previousIndex;
			MenuHelper exitAnchor;
			int first;
			int second;
			double entryX, entryY, exitX, exitY;
			OptionsSettings[] positions;
			int delta;
			int child;
			int parent;
			int xOffset;
			int yOffset;
			VectorResolver direction;
			buffer = activeValues.BatchBuildEditor;
			coverageIndex = this.activeValues.RemovePackage.ExitToolbox (buffer.GeneratePartition ().EditIcon);
			// A missing or null entry anchor at 2 * coverageIndex means there is no link.
			if (coverageIndex == -1 || 2 * coverageIndex >= this.activeValues.EditActivity.Length || this.activeValues.EditActivity[2 * coverageIndex] == null)
			{
				return false;
			}
			entryAnchor = this.activeValues.EditActivity[2 * coverageIndex];
			layout = activeValues.ClearConfig;
			layout.ExtractImage (buffer.AllocateTreeNode);
			foundIndex = new int[1];

			// The layout looks for an earlier position, reported in ReplaceToolbar; on failure,
			// foundIndex[0] starts the range sent to JoinRegistry.
			if (!layout.CheckTextFile (foundIndex))
			{

				buffer.JoinRegistry (foundIndex[0], buffer.AllocateTreeNode + 1);
				return false;
			}
			previousIndex = this.activeValues.RemovePackage.ExitToolbox (buffer.RegisterImage[layout.ReplaceToolbar].EditIcon);
			if (previousIndex == -1 || 2 * previousIndex + 1 >= this.activeValues.EditActivity.Length || this.activeValues.EditActivity[2 * previousIndex + 1] == null)
			{
				buffer.JoinRegistry (layout.ReplaceToolbar, buffer.AllocateTreeNode + 1);
				return false;
			}
			exitAnchor = this.activeValues.EditActivity[2 * previousIndex + 1];
			first = layout.ReplaceToolbar;
			second = buffer.AllocateTreeNode;
			buffer.RebuildEditor (first, second + 1);
			exitAnchor.SearchMenu (activeValues.JoinLine, out exitX, out exitY);
			entryAnchor.SearchMenu (activeValues.JoinLine, out entryX, out entryY);
			positions = buffer.GenerateDeployment;
			direction = activeValues.HideServer;
			// Example for urlDisposed: exitX 600.4 with first's ShowActivity 10 sets first's
			// OpenContext to 610. entryX 50 with second's ShowActivity 5 gives a delta of 55,
			// taken off both of second's OpenContext and ShowActivity. The vertical cases do the
			// same with RemoveDirectory and FindXmlFile.
			switch (direction)
			{
				case VectorResolver.urlDisposed:
					positions[first].OpenContext = (int)System.Math.Round (exitX) + positions[first].ShowActivity;
					delta = (int)System.Math.Round (entryX) + positions[second].ShowActivity;
					positions[second].OpenContext = positions[second].OpenContext - delta;
					positions[second].ShowActivity = positions[second].ShowActivity - delta;
					break;
				case VectorResolver.keywordsMap:
					delta = (int)System.Math.Round (exitX) + positions[first].ShowActivity;
					positions[first].OpenContext = positions[first].OpenContext - delta;
					positions[first].ShowActivity = positions[first].ShowActivity - delta;
					positions[second].OpenContext = (int)System.Math.Round (entryX) + positions[second].ShowActivity;
					break;
				case VectorResolver.versionSet:
					positions[first].RemoveDirectory = (int)System.Math.Round (exitY) + positions[first].FindXmlFile;
					delta = (int)System.Math.Round (entryY) + positions[second].FindXmlFile;
					positions[second].RemoveDirectory = positions[second].RemoveDirectory - delta;
					positions[second].FindXmlFile = positions[second].FindXmlFile - delta;
					break;
				case VectorResolver.valuesLength:
					delta = (int)System.Math.Round (exitY) + positions[first].FindXmlFile;
					positions[first].RemoveDirectory = positions[first].RemoveDirectory - delta;
					positions[first].FindXmlFile = positions[first].FindXmlFile - delta;
					positions[second].RemoveDirectory = (int)System.Math.Round (entryY);
					break;
				case VectorResolver.activeValues:
					break;
			}
			child = first;
			parent = second;
			xOffset = (int)System.Math.Round (entryX - exitX);
			yOffset = (int)System.Math.Round (entryY - exitY);
			// A clear bit 0 swaps the roles: with first 2 and second 3, the child becomes 3, the
			// stored chain is -1 instead of +1, and the offsets are negated.
			if ((activeValues.GeneratePlugin & 1) == 0)
			{
				int swap = child;
				child = parent;
				parent = swap;
				xOffset = -xOffset;
				yOffset = -yOffset;
			}
			// This must run before the child's chain is overwritten, because it reads that chain.
			ShowActivity (positions, child, activeValues.HideServer, parent);
			positions[child].JoinVector = 2;
			positions[child].ExtractImage = (short) (parent - child);
			buffer.timerID |= 8;
			if (DriveDesigner.ShowActivity (activeValues.HideServer))
			{
				positions[child].FindXmlFile = yOffset;
			}
			else
			{
				positions[child].ShowActivity = xOffset;
			}
			// If the parent already links back to the child, that link and its offset on the same
			// axis are cleared.
			if (positions[parent].ExtractImage == -positions[child].ExtractImage)
			{
				positions[parent].ExtractImage = (short) 0;
				if (DriveDesigner.ShowActivity (activeValues.HideServer))
				{
					positions[parent].FindXmlFile = 0;
				}
				else
				{
					positions[parent].ShowActivity = 0;
				}
			}
			buffer.AllocateTreeNode++;
			return true;
		}

		/// <summary>
		/// Clears the link at urlDisposed, recurses to urlDisposed + chain, then gives that next
		/// position the negated link and offset. It stops at a zero chain, at a JoinVector without
		/// bit 2, or at versionSet. Example: chain +1 from 4 with offset 7 leaves position 5 with
		/// chain -1 and offset -7.
		/// </summary>
		void ShowActivity (OptionsSettings[] activeValues, int urlDisposed, VectorResolver keywordsMap, int versionSet)
		{
			int chain;
			int attachType;
			chain = activeValues[urlDisposed].ExtractImage;
			attachType = activeValues[urlDisposed].JoinVector;
			if (chain == 0 || (attachType & 2) == 0)
			{
				return;
			}
			activeValues[urlDisposed].ExtractImage = 0;
			int next = urlDisposed + chain;
			if (next == versionSet)
			{
				return;
			}
			// Recursing first reverses next's own link before its fields are overwritten.
			ShowActivity (activeValues, next, keywordsMap, versionSet);
			if (DriveDesigner.ShowActivity (keywordsMap))
			{
				activeValues[next].FindXmlFile = -activeValues[urlDisposed].FindXmlFile;
			}
			else
			{
				activeValues[next].ShowActivity = -activeValues[urlDisposed].ShowActivity;
			}
			activeValues[next].ExtractImage = (short) (-chain);
			activeValues[next].JoinVector = (byte) attachType;
		}
	}
}
