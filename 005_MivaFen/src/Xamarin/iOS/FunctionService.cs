/*
 * Attaches the current item to the nearest earlier item that the layout classifies as
 * NetworkDictionary.activeValues, once SearchEmulator covers the current EditIcon. The backward
 * scan is cached in the IconEventArgs fields RegisterImage and RemoveTemplate, so a later call
 * examines only positions added since the last one. The static ExtractImage rounds the anchor
 * difference into the current position's offsets, stores a link back to the base, and advances
 * AllocateTreeNode.
 */
using System;
using MivaFen;

namespace MivaFen.Xamarin.iOS
{
	class FunctionService : ControlCollection
	{
		DirectoryOptions activeValues;

		internal FunctionService (DirectoryOptions activeValues)
		: base (SolutionQueue.TestLine (82876))
		{
			this.activeValues = activeValues;

			return;
		}

		public override bool DisconnectWindow (IconEventArgs activeValues)
		{
			DriveResolver buffer;
			int markIndex;
			PaneLayout layout;
			int position;
			int baseGlyph;
			int baseIndex;
			XmlFileList markRecord;
			int markClass;
			MenuHelper baseAnchor;
			buffer = activeValues.BatchBuildEditor;
			markIndex = this.activeValues.SearchEmulator.ExitToolbox (buffer.GeneratePartition ().EditIcon);
			if (markIndex < 0)
			{
				return false;
			}
			layout = activeValues.ClearConfig;
			layout.OpenContext (8);
			// A cached mark past the current position cannot be reused, so the scan is reset.
			if (activeValues.RegisterImage > buffer.AllocateTreeNode)
			{
				activeValues.RegisterImage = 0;
				activeValues.RemoveTemplate = -1;
			}
			position = buffer.AllocateTreeNode;
			// Positions at or below the cached mark were examined before, and RemoveTemplate still
			// holds their result.
			while (position > activeValues.RegisterImage)
			{
				PaneLayout.NetworkDictionary match = layout.PublishTreeNode (buffer.RegisterImage[position - 1]);
				// When FindXmlFile returns false, the candidate is kept only if BatchBuildDevice
				// covers its EditIcon; otherwise it counts as NetworkDictionary.keywordsMap and
				// the scan goes on.
				if (match == PaneLayout.NetworkDictionary.activeValues && !FindXmlFile (buffer, position - 1))
				{
					if (this.activeValues.BatchBuildDevice.ExitToolbox (buffer.RegisterImage[position - 1].EditIcon) == -1)
					{
						match = PaneLayout.NetworkDictionary.keywordsMap;
					}
				}
				if (match == PaneLayout.NetworkDictionary.activeValues)
				{
					activeValues.RemoveTemplate = position - 1;
					break;
				}
				position--;
			}
			activeValues.RegisterImage = buffer.AllocateTreeNode;
			if (activeValues.RemoveTemplate == -1)
			{
				// With no base found, the range from 0 to one past the current position goes to
				// JoinRegistry.
				buffer.JoinRegistry (0, buffer.AllocateTreeNode + 1);
				return false;
			}
			baseGlyph = activeValues.RemoveTemplate;
			baseIndex = this.activeValues.BatchBuildDevice.ExitToolbox (buffer.RegisterImage[baseGlyph].EditIcon);
			if (baseIndex == -1)
			{
				buffer.JoinRegistry (baseGlyph, buffer.AllocateTreeNode + 1);
				return false;
			}
			markRecord = this.activeValues.OpenToolbar[markIndex];
			markClass = markRecord.InsertEditor;
			baseAnchor = this.activeValues.NavigateView (baseIndex, markClass);
			return ExtractImage (activeValues, markRecord, baseAnchor, this.activeValues.CloseFunction, baseGlyph);
		}

		/// <summary>
		/// Returns false only when both this item and the previous one pass GeneratePartition, the
		/// previous one fails UpdateMethod, both share DetachOptions, this EnableNetwork is
		/// nonzero, and it is the previous EnableNetwork plus one. Example: previous 2 and current
		/// 3 give false; current 4 gives true.
		/// </summary>
		bool FindXmlFile (DriveResolver activeValues, int urlDisposed)
		{
			if (activeValues.RegisterImage[urlDisposed].GeneratePartition ())
			{
				if (activeValues.RegisterImage[urlDisposed].EnableNetwork () != 0)
				{
					if (urlDisposed != 0
					    && !activeValues.RegisterImage[urlDisposed - 1].UpdateMethod ()
					    && activeValues.RegisterImage[urlDisposed - 1].GeneratePartition ()
					    && activeValues.RegisterImage[urlDisposed].DetachOptions () == activeValues.RegisterImage[urlDisposed - 1].DetachOptions ())
					{
						return activeValues.RegisterImage[urlDisposed].EnableNetwork () != activeValues.RegisterImage[urlDisposed - 1].EnableNetwork () + 1;
					}
				}
			}

			return true;
		}

		bool ExtractImage (IconEventArgs activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength)
		{
			DriveResolver buffer;
			XmlFileList record;
			int markClass;
			MenuHelper markAnchor;
			MenuHelper baseAnchor;
			buffer = activeValues.BatchBuildEditor;
			record = this.activeValues.OpenToolbar[urlDisposed];
			markClass = record.InsertEditor;
			markAnchor = record.ShowLine;
			baseAnchor = this.activeValues.NavigateView (keywordsMap, markClass);
			if (baseAnchor != null)
			{
				buffer.RebuildEditor (valuesLength, buffer.AllocateTreeNode + 1);
				double markX, markY, baseX, baseY;
				markAnchor.SearchMenu (activeValues.JoinLine, out markX, out markY);
				baseAnchor.SearchMenu (activeValues.JoinLine, out baseX, out baseY);
				OptionsSettings position = buffer.FormatDisk ();
				position.ShowActivity = (int)System.Math.Round (baseX - markX);
				position.FindXmlFile = (int)System.Math.Round (baseY - markY);
				position.JoinVector = 1;
				position.ExtractImage = (short)(valuesLength - buffer.AllocateTreeNode);
				buffer.timerID |= 8;
				buffer.AllocateTreeNode++;
				return true;
			}

			return false;
		}

		/// <summary>
		/// A null anchor changes nothing. Otherwise the offset is the base anchor minus the mark
		/// anchor, rounded half to even (2.5 becomes 2). The link stores valuesLength -
		/// AllocateTreeNode, so a base at 3 and a current position of 5 give -2.
		/// </summary>
		internal static bool ExtractImage (IconEventArgs activeValues, XmlFileList urlDisposed, MenuHelper keywordsMap, int versionSet, int valuesLength)
		{
			DriveResolver buffer;
			MenuHelper markAnchor;
			buffer = activeValues.BatchBuildEditor;
			markAnchor = urlDisposed.ShowLine;
			if (keywordsMap != null)
			{
				buffer.RebuildEditor (valuesLength, buffer.AllocateTreeNode + 1);
				double markX, markY, baseX, baseY;
				markAnchor.SearchMenu (activeValues.JoinLine, out markX, out markY);
				keywordsMap.SearchMenu (activeValues.JoinLine, out baseX, out baseY);
				OptionsSettings position = buffer.FormatDisk ();
				position.ShowActivity = (int)System.Math.Round (baseX - markX);
				position.FindXmlFile = (int)System.Math.Round (baseY - markY);
				position.JoinVector = 1;
				position.ExtractImage = (short)(valuesLength - buffer.AllocateTreeNode);
				buffer.timerID |= 8;
				buffer.AllocateTreeNode++;
				return true;
			}

			return false;
		}
	}
}
