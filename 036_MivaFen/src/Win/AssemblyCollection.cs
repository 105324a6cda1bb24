/*
 * Reads a subtable header at the stream's current position: two ushort values and a uint offset.
 * The second ushort is a kind code, also returned through parentCaption. The reader then seeks to
 * the offset, counted from the header's own start, and hands the stream to the reader for that
 * kind. Kinds 1 to 6 each have their own reader; kind 7 and any other code return null.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class AssemblyCollection : WindowHelper
	{
		#region Конструкторы.

		public AssemblyCollection()
		{ }

		#endregion Конструкторы.


		#region Методы.

		internal static WindowHelper AddDisk(Stream versionAvailable, TemplateSet generator, out ushort parentCaption)
		{
			long offset = versionAvailable.Position;
			bool isValid = true;
			ushort lookupFlag = OtfTable.ClearAction(versionAvailable, ref isValid);
			parentCaption = OtfTable.ClearAction(versionAvailable, ref isValid);
			uint extensionOffset = OtfTable.ViewOptions(versionAvailable, ref isValid);
			// The offset is relative to the header start, so an offset of 8 read at position 100
			// moves the stream to 108.
			long seek = versionAvailable.Seek(offset + extensionOffset, SeekOrigin.Begin);

			switch (parentCaption)
			{
				case 1: return DirectoryType.AddDisk(versionAvailable);
				case 2: return TextFileStack.AddDisk(versionAvailable);
				case 3: return MenuInvoker.AddDisk(versionAvailable);
				case 4: return TreeNodeStream.AddDisk(versionAvailable);
				// Only kinds 5 and 6 take generator, which their readers store on the subtable
				// they build.
				case 5: return ImageAttribute.AddDisk(versionAvailable, generator);
				case 6: return BookmarkSettings.AddDisk(versionAvailable, generator);
				case 7: return null;
				default: return null;
			}
		}

		#endregion Методы.

		#region Переопределения.

		public override string ToString()
		{
			return PluginQueue.DeployAspect(164206);
		}

		#endregion Переопределения.
	}
}
