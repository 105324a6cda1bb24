/*
 * Reads a fixed block of five single bytes and exposes each one through a read-only property.
 * Bytes 2 and 3 are reinterpreted as signed; the rest stay unsigned. No seeking is done, so the
 * stream is left right after the block.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class OptionsScope : OtfTable
	{
		private byte firstLog;

		private byte rootAddress;

		private sbyte cancelEnabled;

		private sbyte parentSession;

		private byte sessionCollection;

		internal byte SelectLine => firstLog;

		internal byte ShowOptions => rootAddress;

		internal sbyte ExitSymbol => cancelEnabled;

		internal sbyte ListLine => parentSession;

		internal byte AllocateAction => sessionCollection;

		internal OptionsScope()
		{
			// The tag value is shared with CommandProvider and LineHelper.
			tag = 1128418371;
		}

		/// <summary>
		/// firstNode only feeds the optional bounds check; the number of bytes read does not depend
		/// on it.
		/// </summary>
		internal static OptionsScope AllocateMenu(Stream syncObjectHandle, uint firstNode)
		{
			long position = syncObjectHandle.Position;
			OptionsScope optionsScope = new OptionsScope();
			if (firstNode > 0)
			{
				optionsScope.IsValid = position + firstNode <= syncObjectHandle.Length;
			}
			optionsScope.firstLog = CopySolution(syncObjectHandle, ref optionsScope.isValid);
			optionsScope.rootAddress = CopySolution(syncObjectHandle, ref optionsScope.isValid);
			optionsScope.cancelEnabled = (sbyte)CopySolution(syncObjectHandle, ref optionsScope.isValid);
			optionsScope.parentSession = (sbyte)CopySolution(syncObjectHandle, ref optionsScope.isValid);
			optionsScope.sessionCollection = CopySolution(syncObjectHandle, ref optionsScope.isValid);
			return optionsScope;
		}
	}
}
