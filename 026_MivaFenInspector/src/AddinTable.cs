/*
 * Turns a byte buffer into a list of ProjectFactory entries, one per code that the layout object
 * reads from the buffer. The shared instance, created lazily, builds that layout once in its
 * constructor.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	internal class AddinTable : DialogService
	{
		private XmlFileLayout lineAvailable;

		private static AddinTable managerInitialized;

		/// <summary>
		/// Creates the shared instance on first access and returns that same instance afterwards.
		/// </summary>
		internal static AddinTable AddAssembly
		{
			get
			{
				if (AddinTable.managerInitialized == null)
				{
					AddinTable.managerInitialized = new AddinTable();
				}
				return AddinTable.managerInitialized;
			}
		}

		internal AddinTable()
		{
			this.lineAvailable = XmlFileLayout.CopyMethod(IconConverterContextEditor.NavigateXmlFile(45987));
		}

		internal override List<ProjectFactory> CopyLine(byte[] lineAvailable)
		{
			List<ProjectFactory> projectFactories = new List<ProjectFactory>();
			int offset = PaneManagerContextEditor.SaveLine(1869403);
			while (offset < lineAvailable.Length)
			{
				int consumed = 0;
				// Reads one code at the offset and reports how many bytes it used, which moves the
				// offset on.
				int code = this.lineAvailable.ReplaceTextFile(lineAvailable, offset, out consumed);
				// A mapped value equal to the SaveLine result gives an empty string instead of one
				// character.
				int mapped = this.lineAvailable.HidePartition(code);
				ProjectFactory entry = new ProjectFactory()
				{
					ToggleDatabase = code,
					DisposeMethod = (mapped == PaneManagerContextEditor.SaveLine(1869407) ? string.Empty : ((char)mapped).ToString())
				};
				projectFactories.Add(entry);
				offset += consumed;
			}
			return projectFactories;
		}
	}
}
