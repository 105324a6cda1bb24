/*
 * Reads a one-record variant of ContextAttribute's layout: a value into timerToken, a coverage
 * offset and a value into childData. A single AspectFactory, built with childData, follows
 * straight after the header. The coverage is read last by seeking relative to the subtable start,
 * and a zero offset leaves namesHeader unset.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class ToolbarStack : ReferenceStream
	{
		#region  Поля

		private AspectFactory keywordsDisposed;

		#endregion Поля

		#region Конструкторы.

		internal ToolbarStack()
		{
		}

		#endregion Конструкторы.


		#region Свойства.

		internal AspectFactory UnregisterOutline
		{
			get => keywordsDisposed;
		}

		#endregion Свойства.


		#region Методы.

		internal static ToolbarStack ShowDeployment(Stream versionAvailable)
		{
			long offset = versionAvailable.Position;
			ToolbarStack subtable = new ToolbarStack();
			subtable.timerToken = OtfTable.UpdateSelection(versionAvailable, ref subtable.isValid);
			ushort coverage = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			subtable.childData = OtfTable.UpdateSelection(versionAvailable, ref subtable.isValid);
			subtable.keywordsDisposed = AspectFactory.DeployCondition(versionAvailable, subtable.childData);

			if (coverage > 0)
			{
				// Seeking only after the record keeps the record's sequential read position
				// intact.
				versionAvailable.Seek(offset + coverage, SeekOrigin.Begin);
				subtable.namesHeader = TemplateManager.AddDisk(versionAvailable);
			}

			return subtable;
		}

		#endregion Методы.

		#region Переопределения.

		public override string ToString()
		{
			return PluginQueue.DeployAspect(164064);
		}

		#endregion Переопределения.
	}
}
