/*
 * Reads a table whose header, filled by ViewAttribute.CheckPane, gives a type number and a list of
 * offsets, then reads one subtable per offset with the reader chosen by that type. Each subtable's
 * ListOptions records the type it was read as. CloseBitmap then asks the subtables in order until
 * one accepts.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class GroupEditor : ViewAttribute
	{
		internal GroupEditor()
		{
		}

		MemorySerializer[] previousTimer;

		internal MemorySerializer[] JoinView
		{
			get { return previousTimer; }
		}

		internal static GroupEditor AddClient(Stream fontHeader, int reasonPosition, ProjectLayout messageToken)
		{
			Int64 startPosition = fontHeader.Position;

			GroupEditor packHandler = new GroupEditor();

			if (reasonPosition > 0)
			{
				packHandler.IsValid = (startPosition + reasonPosition) <= fontHeader.Length;
			}

			ViewAttribute.CheckPane(packHandler, fontHeader);

			UInt16 packFormat = 0;

			packHandler.previousTimer = new MemorySerializer[packHandler.colorID.Length];

			for (int i = 0; i < packHandler.colorID.Length; i++)
			{
				// Offsets are relative to where this table began: starting at 100 with an offset
				// of 20 reads from 120.
				Int64 newPosition = fontHeader.Seek(startPosition + packHandler.colorID[i], SeekOrigin.Begin);

				switch (packHandler.nextOptions)
				{
					case 1:
						packHandler.previousTimer[i] = IconFactory.AddClient(fontHeader);
						break;
					case 2:
						packHandler.previousTimer[i] = ComponentDictionary.AddClient(fontHeader);
						break;
					case 3:
						packHandler.previousTimer[i] = ToolbarToken.AddClient(fontHeader);
						break;
					case 4:
						packHandler.previousTimer[i] = MemoryScope.AddClient(fontHeader);
						break;
					case 5:
						packHandler.previousTimer[i] = NetworkSite.AddClient(fontHeader);
						break;
					case 6:
						packHandler.previousTimer[i] = ReferenceTable.AddClient(fontHeader);
						break;
					case 7:
						packHandler.previousTimer[i] = EmulatorSerializer.AddClient(fontHeader, null);
						break;
					case 8:
						packHandler.previousTimer[i] = XmlFileTree.AddClient(fontHeader, null);
						break;
					case 9:
						// Type 9 is the only case that reports a separate format through
						// packFormat, and that value, not 9, is stored in ListOptions below.
						packHandler.previousTimer[i] = AssistantQueue.AddClient(fontHeader, messageToken, out packFormat);
						break;
				}

				packHandler.previousTimer[i].ListOptions = packHandler.nextOptions == (UInt16)9 ? packFormat : packHandler.nextOptions;
			}

			return packHandler;
		}

		internal override Boolean SplitMenuItem()
		{
			return false;
		}

		internal override Boolean CloseBitmap(Int32 fontHeader)
		{
			Boolean e = false;

			// Stops at the first subtable returning true; an empty array yields false.
			for (Int32 i = 0; i < previousTimer.Length; i++)
			{
				e = previousTimer[i].CloseBitmap(fontHeader);

				if (e)
				{
					break;
				}
			}

			return e;
		}

		public override string ToString()
		{
			return PaneInfo.ReplaceView(131197);
		}
	}
}
