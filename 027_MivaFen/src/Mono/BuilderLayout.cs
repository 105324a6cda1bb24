/*
 * Parses one 8-byte record: two ushorts and a uint offset. The offset, taken relative to the base
 * the caller passes in, points at a ViewType block. That block holds one entry for each value in
 * the inclusive range between the two ushorts.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class BuilderLayout : OtfTable
	{
		private ushort currentOptions;

		private ushort managerCount;

		private ViewType uriLength;

		internal ushort ExitQueue => currentOptions;

		internal ushort ToggleMenu => managerCount;

		internal ViewType TestProject => uriLength;

		internal BuilderLayout()
		{
		}

		/// <summary>
		/// nodeInstance is the base that the record's offset is added to, so the stream is left at
		/// the referenced data, not after the record.
		/// </summary>
		internal static BuilderLayout AllocateMenu(Stream syncObjectHandle, uint firstNode, uint nodeInstance)
		{
			long position = syncObjectHandle.Position;
			BuilderLayout builderLayout = new BuilderLayout();
			if (firstNode > 0)
			{
				builderLayout.IsValid = position + firstNode <= syncObjectHandle.Length;
			}
			builderLayout.currentOptions = JoinImage(syncObjectHandle, ref builderLayout.isValid);
			builderLayout.managerCount = JoinImage(syncObjectHandle, ref builderLayout.isValid);
			uint num = DisableControl(syncObjectHandle, ref builderLayout.isValid);
			syncObjectHandle.Seek(nodeInstance + num, SeekOrigin.Begin);
			// The range is inclusive at both ends. Example: 10 and 15 give 15 − 10 + 1 = 6
			// entries.
			builderLayout.uriLength = ViewType.AllocateMenu(syncObjectHandle, (uint)(builderLayout.managerCount - builderLayout.currentOptions + 1));
			return builderLayout;
		}
	}
}
