/*
 * Reads a fixed block of twelve single bytes. Ten are kept, mostly reinterpreted as signed values;
 * the last two are read only so the stream ends up past the whole block. ActivatorQueue parses two
 * of these blocks back to back, so that full consumption is what puts the second block at the
 * right place.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class CommandProvider : OtfTable
	{
		private sbyte childUri;

		private sbyte outputPosition;

		private byte currentWindow;

		private sbyte cancelInitialized;

		private sbyte idDisposed;

		private sbyte wrapperLength;

		private sbyte namesCache;

		private sbyte addressInitialized;

		private sbyte userData;

		private sbyte nextValues;

		internal CommandProvider()
		{
			// The tag value is shared with LineHelper and OptionsScope.
			tag = 1128418371;
		}

		internal static CommandProvider AllocateMenu(Stream syncObjectHandle, uint firstNode)
		{
			long position = syncObjectHandle.Position;
			CommandProvider commandProvider = new CommandProvider();
			if (firstNode > 0)
			{
				commandProvider.IsValid = position + firstNode <= syncObjectHandle.Length;
			}
			// The casts to sbyte reinterpret each byte as signed, so 0xFF becomes −1. Only
			// currentWindow keeps the unsigned range 0 to 255.
			commandProvider.childUri = (sbyte)CopySolution(syncObjectHandle, ref commandProvider.isValid);
			commandProvider.outputPosition = (sbyte)CopySolution(syncObjectHandle, ref commandProvider.isValid);
			commandProvider.currentWindow = CopySolution(syncObjectHandle, ref commandProvider.isValid);
			commandProvider.cancelInitialized = (sbyte)CopySolution(syncObjectHandle, ref commandProvider.isValid);
			commandProvider.idDisposed = (sbyte)CopySolution(syncObjectHandle, ref commandProvider.isValid);
			commandProvider.wrapperLength = (sbyte)CopySolution(syncObjectHandle, ref commandProvider.isValid);
			commandProvider.namesCache = (sbyte)CopySolution(syncObjectHandle, ref commandProvider.isValid);
			commandProvider.addressInitialized = (sbyte)CopySolution(syncObjectHandle, ref commandProvider.isValid);
			commandProvider.userData = (sbyte)CopySolution(syncObjectHandle, ref commandProvider.isValid);
			commandProvider.nextValues = (sbyte)CopySolution(syncObjectHandle, ref commandProvider.isValid);
			// These two bytes are read only to advance the stream past the end of the block.
			byte num = CopySolution(syncObjectHandle, ref commandProvider.isValid);
			byte num2 = CopySolution(syncObjectHandle, ref commandProvider.isValid);
			return commandProvider;
		}
	}
}
