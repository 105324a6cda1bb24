/*
 * Reads a list of offsets and builds one ViewAttribute per offset, choosing the reader by which
 * context argument is given: ClientCollection when a MenuInfo is passed, otherwise GroupEditor
 * when a ProjectLayout is passed.
 */
using MivaFen.Graphics.Fonts.Otf;
using System;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class XmlFileEditor : OtfTable
	{
		internal XmlFileEditor()
		{
		}

		UInt16 sessionHandle;

		internal UInt16 SearchNode
		{
			get { return sessionHandle; }
			set { sessionHandle = value; }
		}

		UInt16[] lastMessage;

		internal UInt16[] OpenMenu
		{
			get { return lastMessage; }
			set { lastMessage = value; }
		}

		ViewAttribute[] colorMap;

		internal ViewAttribute[] DeployMethod
		{
			get { return colorMap; }
			set { colorMap = value; }
		}

		internal static XmlFileEditor AddClient(Stream fontHeader, Int32 reasonPosition, MenuInfo messageToken, ProjectLayout outputHeader)
		{
			Int64 startPosition = fontHeader.Position;

			XmlFileEditor packHandler = new XmlFileEditor();

			if (reasonPosition > 0)
			{
				packHandler.IsValid = (startPosition + reasonPosition) <= fontHeader.Length;
			}

			packHandler.sessionHandle = OtfTable.SearchWindow(fontHeader, ref packHandler.isValid);

			packHandler.lastMessage = new UInt16[packHandler.sessionHandle];
			OtfTable.SortAspect(fontHeader, packHandler.lastMessage, ref packHandler.isValid);

			// The array always has one slot per offset; when both context arguments are null the
			// offsets are read but every slot stays null.
			packHandler.colorMap = new ViewAttribute[packHandler.sessionHandle];

			if (messageToken != null)
			{
				for (int i = 0; i < packHandler.sessionHandle; i++)
				{
					Int64 newPosition = fontHeader.Seek(startPosition + packHandler.lastMessage[i], SeekOrigin.Begin);
					// Passing 0 as the length skips the nested reader's own bounds check; offsets
					// count from this table's start.
					packHandler.colorMap[i] = ClientCollection.AddClient(fontHeader, 0, messageToken);
				}
			}
			else if (outputHeader != null)
			{
				for (int i = 0; i < packHandler.sessionHandle; i++)
				{
					Int64 newPosition = fontHeader.Seek(startPosition + packHandler.lastMessage[i], SeekOrigin.Begin);
					// Same offset rule, with GroupEditor reading each subtable's type and its own
					// offsets.
					packHandler.colorMap[i] = GroupEditor.AddClient(fontHeader, 0, outputHeader);
				}
			}

			return packHandler;
		}
	}
}
