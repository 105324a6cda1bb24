/*
 * Reads one subtable: a value into timerToken, a coverage offset, a value into childData and a
 * count. It then reads that many AspectFactory records, each built with childData. The records
 * follow the header directly, so they are read in sequence. Only the coverage is reached by
 * seeking, relative to where this subtable began. A zero coverage offset leaves namesHeader unset.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class ContextAttribute : ReferenceStream
	{
		#region  Поля

		private AspectFactory[] uriCount;

		 #endregion Поля

		 #region Конструкторы.

		 internal ContextAttribute()
		{
		}

		#endregion Конструкторы.


		#region Свойства.

		internal AspectFactory[] UnregisterCommand
		{
			get => uriCount;
		}

		#endregion Свойства.


		#region Методы.

		internal static ContextAttribute DisableServer(Stream versionAvailable)
		{
			long offset = versionAvailable.Position;
			ContextAttribute subtable = new ContextAttribute();
			subtable.timerToken = OtfTable.UpdateSelection(versionAvailable, ref subtable.isValid);
			ushort coverage = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			subtable.childData = OtfTable.UpdateSelection(versionAvailable, ref subtable.isValid);
			ushort setCount = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			subtable.uriCount = new AspectFactory[setCount];

			for (int i = 0; i < setCount; i++)
			{
				subtable.uriCount[i] = AspectFactory.DeployCondition(versionAvailable, subtable.childData);
			}

			// The coverage seek comes after the records, since jumping earlier would lose the
			// sequential position of the record list.
			if (coverage > 0)
			{
				long seek = versionAvailable.Seek(offset + coverage, SeekOrigin.Begin);
				subtable.namesHeader = TemplateManager.AddDisk(versionAvailable);
			}

			return subtable;
		}

		#endregion Методы.

		#region Переопределения.

		public override string ToString()
		{
			return PluginQueue.DeployAspect(164135);
		}

		#endregion Переопределения.
	}
}
