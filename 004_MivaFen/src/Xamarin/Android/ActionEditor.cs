/*
 * Picks and parses one subtable from a stream. CleanQueue takes a version, a type number and a
 * 32-bit offset, seeks to the offset measured from where the stream stood on entry, then hands the
 * stream to the parser for that type. Types 7 and unknown values give null, and type 8 throws
 * NotImplementedException.
 */
using System;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class ActionEditor : ConditionConverter
	{
		public ActionEditor()
		{
		}

		internal static ConditionConverter CleanQueue(Stream currentWindow, DiskOptions managerLength, out UInt16 currentMessage)
		{
			long pos = currentWindow.Position;
			bool isValid = true;

			UInt16 version = OtfTable.SelectSolution(currentWindow, ref isValid);
			currentMessage = OtfTable.SelectSolution(currentWindow, ref isValid);
			UInt32 offset = OtfTable.EnableOutline(currentWindow, ref isValid);

			// The offset is relative to the position saved on entry, so each type's parser starts
			// reading at the subtable itself.
			long position = currentWindow.Seek(pos + offset, SeekOrigin.Begin);

			switch (currentMessage)
			{
				case 1:
					return TeltanexSettings.CleanQueue(currentWindow);

				case 2:
					return DeploymentDictionary.CleanQueue(currentWindow);

				case 3:
					return ReferenceLoader.CleanQueue(currentWindow);

				case 4:
					return ServerTable.CleanQueue(currentWindow);

				// Only types 5 and 6 also receive managerLength.
				case 5:
					return PageInfo.CleanQueue(currentWindow, managerLength);

				case 6:
					return CommandConverter.CleanQueue(currentWindow, managerLength);

				case 7:
					return null;

				case 8:
					throw new NotImplementedException();

				default:
					return null;
			}    
		}

		public override string ToString()
		{
			return ReferenceFactory.SelectSymbol(0x20042);
		}
	}
}
