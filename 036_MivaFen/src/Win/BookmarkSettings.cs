/*
 * Base for a family of subtables whose layout depends on a leading format word. The static reader
 * peeks that word, rewinds, and lets the matching derived reader parse from the subtable's start.
 * It then stamps the shared generator and the format onto the result. Formats 1, 2 and 3 go to
 * DiskLayout, TreeNodeInvoker and DomainSettings. Any other format, or a failed read, returns
 * null, and the base CheckNetwork itself returns null.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class BookmarkSettings : WindowHelper
	{
		#region Поля.

		protected ushort timerToken;
		private TemplateSet childCategory;

		#endregion Поля.

		#region Конструкторы.

		public BookmarkSettings()
		{}

		#endregion Конструкторы.

		#region Свойства.

		internal ushort JoinDeployment
		{
			get => timerToken;
			set => timerToken = value;
		}

		protected TemplateSet FormatIcon
		{
			get => childCategory;
			set => childCategory = value;
		}

		#endregion Свойства.


		#region Методы.

		internal static BookmarkSettings AddDisk(Stream versionAvailable, TemplateSet generator)
		{
			long offset = versionAvailable.Position;
			BookmarkSettings subtable = null;

			bool isValid = true;
			ushort markType = OtfTable.ClearAction(versionAvailable, ref isValid);

			if (isValid)
			{
				// Rewinds the two bytes just read so the derived reader sees the format word as
				// its own first field.
				long seek = versionAvailable.Seek(-2, SeekOrigin.Current);

				switch (markType)
				{
					case 1: subtable = DiskLayout.ShowDeployment(versionAvailable); break;
					case 2: subtable = TreeNodeInvoker.DisableServer(versionAvailable); break;
					case 3: subtable = DomainSettings.AllocateGroup(versionAvailable); break;
				}
			}

			if (subtable != null)
			{
				// Set here because the derived readers take only the stream; derived classes reach
				// this set through FormatIcon to resolve nested lookup indices.
				subtable.childCategory = generator;
				subtable.timerToken = markType;
			}
			return subtable;
		}

		internal override ushort[] CheckNetwork(params ushort[] versionAvailable)
		{
			return null;
		}

		#endregion Методы.

		#region Переопределения.

		public override string ToString()
		{
			return PluginQueue.DeployAspect(164298);
		}

		#endregion Переопределения.
	}
}
