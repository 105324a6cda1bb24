/*
 * Reads and applies a subtable that maps each covered item to one replacement list. The header
 * holds values, a coverage offset and offsets to counted lists, all relative to the subtable
 * start. Lists are read as int arrays and narrowed back to ushort on output. CheckNetwork expands
 * each covered item whose coverage index has a list into that list and copies other items; with no
 * coverage read, it returns the input unchanged.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class TextFileStack : WindowHelper
	{
		#region  Поля

		private ushort timerToken;
		private ushort reasonCount;
		private TemplateManager namesHeader;
		private int[][] wrapper;

		#endregion Поля

		#region Конструкторы.

		public TextFileStack()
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

		internal int[][] AttachSymbol
		{
			get => wrapper;
			set => wrapper = value;
		}
		#endregion Свойства.

		#region Методы.

		internal static TextFileStack AddDisk(Stream versionAvailable)
		{
			long offset = versionAvailable.Position;
			TextFileStack subtable = new TextFileStack();
			subtable.timerToken = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			subtable.reasonCount = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			ushort setCount = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
			ushort[] setOffsets = new ushort[(int)setCount];
			OtfTable.UncheckAction(versionAvailable, setOffsets, ref subtable.isValid);

			if (subtable.reasonCount > 0)
			{
				// A zero coverage offset skips this, leaving namesHeader null.
				long seek = versionAvailable.Seek(offset + subtable.reasonCount, SeekOrigin.Begin);
				subtable.namesHeader = TemplateManager.AddDisk(versionAvailable);
			}

			subtable.wrapper = new int[setCount][];

			for (int i = 0; i < setCount; i++)
			{
				long seek = versionAvailable.Seek(offset + setOffsets[i], SeekOrigin.Begin);
				ushort glyphCount = OtfTable.ClearAction(versionAvailable, ref subtable.isValid);
				subtable.wrapper[i] = new int[glyphCount];
				OtfTable.UncheckAction(versionAvailable, subtable.wrapper[i], ref subtable.isValid);
			}
			return subtable;
		}

		internal override bool ViewCondition(int versionAvailable)
		{
			// Membership is decided by the coverage table, so this needs namesHeader to have been
			// read.
			return namesHeader.ViewCondition(versionAvailable);
		}

		internal override ushort[] CheckNetwork(params ushort[] versionAvailable)
		{
			if (namesHeader != null)
			{
				List<ushort> result = new List<ushort>();
				for (int i = 0; i < versionAvailable.Length; i++)
				{
					int @index = namesHeader.AllocateTemplate(versionAvailable[i]);
					// An index past the lists, as when the coverage holds more entries than there
					// are lists, falls back to copying the item.
					if (@index >= 0 && @index < wrapper.Length)
					{
						for (int k = 0; k < wrapper[@index].Length; k++)
						{
							// List values are stored as int, so each is narrowed back to ushort
							// for the output.
							result.Add((ushort)wrapper[@index][k]);
						}
					}
					else
					{
						result.Add(versionAvailable[i]);
					}
				}
				// Example: with item 7 at coverage index 0 and wrapper[0] = {8, 9}, input {7, 5}
				// becomes {8, 9, 5}.
				versionAvailable = result.ToArray();
			}

			return versionAvailable;
		}
		#endregion Методы.

		#region Переопределения.

		public override string ToString()
		{
			return PluginQueue.DeployAspect(164977);
		}

		#endregion Переопределения.
	}
}
