/*
 * Sibling of BookmarkSettings for a second subtable family. It peeks the format word, rewinds, and
 * lets AssemblyDesigner, AspectContext or ContextDesigner parse formats 1, 2 or 3. Other formats,
 * or a failed read, return null. Unlike BookmarkSettings it stores only the shared generator on
 * the result, not the format, and its own CheckNetwork returns null.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class ImageAttribute : WindowHelper
	{
		#region Поля.

		protected ushort timerToken;
		private TemplateSet childCategory;

		#endregion Поля.

		#region Конструкторы.

		public ImageAttribute()
		{ }

		#endregion Конструкторы.

		#region Свойства.

		internal ushort JoinDeployment
		{
			get => timerToken;
			set => timerToken = value;
		}

		internal TemplateSet FormatIcon
		{
			get => childCategory;
			set => childCategory = value;
		}

		#endregion Свойства.


		#region Методы.

		internal static ImageAttribute AddDisk(Stream versionAvailable, TemplateSet generator)
		{
			long offset = versionAvailable.Position;

			bool isValid = true;
			ushort navigateMap = OtfTable.ClearAction(versionAvailable, ref isValid);

			ImageAttribute subtable = null;

			if (isValid)
			{
				// Stepping back two bytes lets the derived reader start at the subtable's first
				// field, the format word.
				long seek = versionAvailable.Seek(-2, SeekOrigin.Current);

				switch (navigateMap)
				{
					case 1: subtable = AssemblyDesigner.ShowDeployment(versionAvailable); break;
					case 2: subtable = AspectContext.DisableServer(versionAvailable); break;
					case 3: subtable = ContextDesigner.AllocateGroup(versionAvailable); break;
				}
			}

			if (subtable != null)
			{
				subtable.childCategory = generator;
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
			return PluginQueue.DeployAspect(164552);
		}

		#endregion Переопределения.
	}
}
