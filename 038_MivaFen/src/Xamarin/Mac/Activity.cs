/*
 * Reads a 16-bit format, a 16-bit type and a 32-bit offset, then seeks to that offset from where
 * the record began and hands the stream to the parser chosen by the type. The type goes back to
 * the caller through messageCount, and MethodService stores it as the parsed sub-record's
 * Increase.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class Activity : OptionsSerializer
	{
		public Activity(): base()
		{
		}

		internal static OptionsSerializer ClearSymbol(
			Stream activeOptions, 
			SelectionInfo parentFilter, 
			out ushort messageCount)
		{
			long position = activeOptions.Position;
			bool isValid = true;
			ushort format = ShowControl(activeOptions, ref isValid);
			messageCount = ShowControl(activeOptions, ref isValid);
			uint offset = ExitBitmap(activeOptions, ref isValid);
			// The offset counts from the record's first byte, not from the current position. For
			// example, a record at 100 with offset 8 starts the nested read at 108.
			activeOptions.Seek(position + offset, SeekOrigin.Begin);
			switch (messageCount)
			{
				case 1:
					return ProjectQueue.ClearSymbol(activeOptions);
				case 2:
					return ClientEventArgs.ClearSymbol(activeOptions);
				case 3:
					return Stub.ClearSymbol(activeOptions);
				case 4:
					return QueueProvider.ClearSymbol(activeOptions);
				case 5:
					return SolutionStream.ClearSymbol(activeOptions);
				case 6:
					return ContextManager.ClearSymbol(activeOptions);
				case 7:
					return ConfigEventArgs.ClearSymbol(activeOptions, null);
				case 8:
					return OutlineContext.ClearSymbol(activeOptions, null);
				case 9:
				default:
					return null;
			}
		}

		public override string ToString()
		{
			return TreeNodeService.ClearVector(0x201fb);
		}
	}
}
