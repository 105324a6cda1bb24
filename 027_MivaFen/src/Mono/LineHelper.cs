/*
 * Reads a fixed block of eight single bytes and exposes each one through a read-only property. The
 * bytes at positions 2, 3, 5 and 6 are reinterpreted as signed; the others stay unsigned. No
 * seeking is done, so the stream ends up right after the block. ProcessList reads one of these
 * inline after its own uint.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class LineHelper : OtfTable
	{
		private byte firstLog;

		private byte rootAddress;

		private sbyte addressAvailable;

		private sbyte firstColor;

		private byte previousGenerator;

		private sbyte generator;

		private sbyte lastCancel;

		private byte queryCache;

		internal byte SelectLine => firstLog;

		internal byte ShowOptions => rootAddress;

		internal sbyte QuoteLine => addressAvailable;

		internal sbyte SaveFunction => firstColor;

		internal byte SelectClient => previousGenerator;

		internal sbyte DeployMenu => generator;

		internal sbyte ResolveDialog => lastCancel;

		internal byte DeleteBuilder => queryCache;

		internal LineHelper()
		{
			// The tag value is shared with CommandProvider and OptionsScope.
			tag = 1128418371;
		}

		/// <summary>
		/// firstNode is used only for the optional bounds check; the number of bytes read is always
		/// eight.
		/// </summary>
		internal static LineHelper AllocateMenu(Stream syncObjectHandle, uint firstNode)
		{
			long position = syncObjectHandle.Position;
			LineHelper lineHelper = new LineHelper();
			if (firstNode > 0)
			{
				lineHelper.IsValid = position + firstNode <= syncObjectHandle.Length;
			}
			lineHelper.firstLog = CopySolution(syncObjectHandle, ref lineHelper.isValid);
			lineHelper.rootAddress = CopySolution(syncObjectHandle, ref lineHelper.isValid);
			// Casting to sbyte maps 128 to 255 onto −128 to −1.
			lineHelper.addressAvailable = (sbyte)CopySolution(syncObjectHandle, ref lineHelper.isValid);
			lineHelper.firstColor = (sbyte)CopySolution(syncObjectHandle, ref lineHelper.isValid);
			lineHelper.previousGenerator = CopySolution(syncObjectHandle, ref lineHelper.isValid);
			lineHelper.generator = (sbyte)CopySolution(syncObjectHandle, ref lineHelper.isValid);
			lineHelper.lastCancel = (sbyte)CopySolution(syncObjectHandle, ref lineHelper.isValid);
			lineHelper.queryCache = CopySolution(syncObjectHandle, ref lineHelper.isValid);
			return lineHelper;
		}
	}
}
