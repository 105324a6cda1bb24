/*
 * Reads and applies a subtable that maps each covered item to a list of replacement items. The
 * reader takes a leading value, a coverage offset and one offset per list. Each list is found
 * relative to the subtable's start and stored as a counted ushort array. CheckNetwork replaces
 * each covered item whose coverage index has a list with that whole list, so one item may become
 * zero, one or many.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class MenuInvoker : WindowHelper
	{
		#region  Поля

		private ushort timerToken;
		private ushort reasonCount;
		private TemplateManager namesHeader;
		private ushort[][] childReason;

		#endregion Поля

		#region Конструкторы.

		public MenuInvoker()
		{}

		#endregion Конструкторы.

		#region Свойства.

		internal ushort JoinDeployment
		{
			get => timerToken;
			set => timerToken = value;
		}

		internal ushort UnregisterMenu
		{
			get => reasonCount;
			set => reasonCount = value;
		}

		internal TemplateManager HideContext
		{
			get => namesHeader;
			set => namesHeader = value;
		}

		internal ushort[][] DeployMethod
		{
			get => childReason;
			set => childReason = value;
		}
		#endregion Свойства.

		#region Методы.

		internal override bool ViewCondition(int versionAvailable)
		{
			// Needs a coverage table; namesHeader is only set when the coverage offset was
			// non-zero.
			return namesHeader.AllocateTemplate(versionAvailable) != -1;
		}

		internal static MenuInvoker AddDisk(Stream versionAvailable)
		{
			long offset = versionAvailable.Position;
			MenuInvoker subtable = new MenuInvoker();
			subtable.timerToken = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			subtable.reasonCount = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			ushort setCount = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			ushort[] setOffsets = new ushort[setCount];
			OtfTable.UncheckAction(versionAvailable, setOffsets, ref subtable.isValid);

			// A zero offset leaves namesHeader null, and CheckNetwork then returns its input
			// unchanged.
			if (subtable.reasonCount > 0)
			{
				long seek = versionAvailable.Seek(offset + subtable.reasonCount, SeekOrigin.Begin);
				subtable.namesHeader = TemplateManager.AddDisk(versionAvailable);
			}

			subtable.childReason = new ushort[setCount][];

			for (int i = 0; i < setCount; i++)
			{
				long seek = versionAvailable.Seek(offset + setOffsets[i], SeekOrigin.Begin);
				ushort glyphCount = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
				subtable.childReason[i] = new ushort[glyphCount];
				OtfTable.UncheckAction(versionAvailable, subtable.childReason[i], ref subtable.isValid);
			}

			return subtable;
		}

		internal override ushort[] CheckNetwork(params ushort[] versionAvailable)
		{
			List<ushort> result = new List<ushort>(versionAvailable.Length);
			if (namesHeader != null)
			{
				for (int i = 0; i < versionAvailable.Length; i++)
				{
					int @index = namesHeader.AllocateTemplate(versionAvailable[i]);
					// Example: if item 20 has coverage index 1 and childReason[1] is {30, 31},
					// input {10, 20} with 10 uncovered becomes {10, 30, 31}.
					if (index >= 0 && index < childReason.Length)
						result.AddRange(childReason[index]);
					else
						result.Add(versionAvailable[i]);
				}

				// Reassigning the parameter lets one return line serve both the covered path and
				// the no-coverage path.
				versionAvailable = result.ToArray();
			}

			return versionAvailable;
		}
		#endregion Методы.

		#region Переопределения.

		public override string ToString()
		{
			return PluginQueue.DeployAspect(164265);
		}

		#endregion Переопределения.
	}
}
