/*
 * Reads a small table from a font stream: a UInt16 field, a UInt16 count, then that many UInt16
 * values, all read in turn through OtfTable readers that share one validity flag.
 */
using MivaFen.Graphics.Fonts.Otf;
using System;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class DeploymentStack : OtfTable
	{
		internal DeploymentStack()
		{
		}

		UInt16 addressHeader;

		internal UInt16 CheckPath
		{
			get { return addressHeader; }
			set { addressHeader = value; }
		}

		UInt16 nodePosition;

		internal UInt16 EditPage
		{
			get { return nodePosition; }
			set { nodePosition = value; }
		}

		UInt16[] handlerAvailable;

		internal UInt16[] AllocateComponent
		{
			get { return handlerAvailable; }
			set { handlerAvailable = value; }
		}

		internal static DeploymentStack AddClient(Stream fontHeader, Int32 reasonPosition)
		{
			Int64 startPosition = fontHeader.Position;

			DeploymentStack packHandler = new DeploymentStack();

			// A positive length marks the table valid only if it ends within the stream; zero or
			// less skips this check.
			if (reasonPosition > 0)
			{
				packHandler.IsValid = (startPosition + reasonPosition) <= fontHeader.Length;
			}

			packHandler.addressHeader = OtfTable.SearchWindow(fontHeader, ref packHandler.isValid);

			packHandler.nodePosition = OtfTable.SearchWindow(fontHeader, ref packHandler.isValid);

			// The count read just above sizes the array, so a count of 3 reads 3 more values.
			packHandler.handlerAvailable = new UInt16[packHandler.nodePosition];
			OtfTable.SortAspect(fontHeader, packHandler.handlerAvailable, ref packHandler.isValid);

			return packHandler;
		}
	}
}
