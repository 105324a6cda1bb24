/*
 * Attaches the current item to one component of the nearest earlier item that the layout
 * classifies as NetworkDictionary.activeValues, provided SearchEmulator covers the current
 * EditIcon. The component anchor comes from EditorContext.TestStream. The link is written by
 * FunctionService.ExtractImage.
 */
using System;
using MivaFen;

namespace MivaFen.Xamarin.iOS
{
	class PaneInfo : ControlCollection
	{
		private EditorContext activeValues;

		internal PaneInfo (EditorContext activeValues)
		: base (SolutionQueue.TestLine (83020))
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
			int ligatureGlyph;
			int ligatureIndex;
			int componentCount;
			int componentIndex;
			int ligatureId;
			int markLigatureId;
			int markComponent;
			XmlFileList markRecord;
			int markClass;
			MenuHelper ligatureAnchor;
			buffer = activeValues.BatchBuildEditor;
			markIndex = this.activeValues.SearchEmulator.ExitToolbox (buffer.GeneratePartition ().EditIcon);
			if (markIndex < 0)
			{
				return false;
			}
			layout = activeValues.ClearConfig;
			layout.OpenContext (8);
			if (activeValues.RegisterImage > buffer.AllocateTreeNode)
			{
				activeValues.RegisterImage = 0;
				activeValues.RemoveTemplate = -1;
			}
			position = buffer.AllocateTreeNode;
			// Every candidate of that class is accepted without the BatchBuildDevice check; the
			// cache fields are the same ones FunctionService uses.
			while (position > activeValues.RegisterImage)
			{
				if (layout.PublishTreeNode (buffer.RegisterImage[position - 1]) == PaneLayout.NetworkDictionary.activeValues)
				{
					activeValues.RemoveTemplate = position - 1;
					break;
				}
				position--;
			}
			activeValues.RegisterImage = buffer.AllocateTreeNode;
			if (activeValues.RemoveTemplate == -1)
			{
				buffer.JoinRegistry (0, buffer.AllocateTreeNode + 1);
				return false;
			}
			ligatureGlyph = activeValues.RemoveTemplate;
			ligatureIndex = this.activeValues.HideForm.ExitToolbox (buffer.RegisterImage[ligatureGlyph].EditIcon);
			if (ligatureIndex == -1)
			{
				buffer.JoinRegistry (ligatureGlyph, buffer.AllocateTreeNode + 1);
				return false;
			}

			componentCount = this.activeValues.BuildContext[ligatureIndex].Length;
			// An entry with no components has no anchor to pick, so the range goes to
			// JoinRegistry.
			if (componentCount == 0)
			{
				buffer.JoinRegistry (ligatureGlyph, buffer.AllocateTreeNode + 1);
				return false;
			}
			ligatureId = buffer.RegisterImage[ligatureGlyph].DetachOptions ();
			markLigatureId = buffer.GeneratePartition ().DetachOptions ();
			markComponent = buffer.GeneratePartition ().EnableNetwork ();
			// The current item's EnableNetwork chooses the component only when both items share a
			// nonzero DetachOptions. The value is clamped to componentCount and made zero-based: 3
			// components and a value of 5 give index 2, and a value of 2 gives 1. Otherwise the
			// last component is used.
			if (ligatureId != 0 && ligatureId == markLigatureId && markComponent > 0)
			{
				componentIndex = Math.Min (componentCount, buffer.GeneratePartition ().EnableNetwork ()) - 1;
			}
			else
			{
				componentIndex = componentCount - 1;
			}
			markRecord = this.activeValues.OpenToolbar[markIndex];
			markClass = markRecord.InsertEditor;
			ligatureAnchor = this.activeValues.TestStream (ligatureIndex, componentIndex, markClass);
			return FunctionService.ExtractImage (activeValues, markRecord, ligatureAnchor, this.activeValues.CloseFunction, ligatureGlyph);
		}
	}
}
