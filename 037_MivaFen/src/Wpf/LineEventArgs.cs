/*
 * Parses a subtable that maps each covered input value to a list of replacement values, and
 * applies that mapping to a sequence. ViewDrive reads a header and a table of offsets. It parses
 * the GroupHelper at variableMap and then reads one int list per offset. CheckCondition uses
 * GroupHelper.CopyConfig to find the list for each input value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class LineEventArgs : ControlOptions
	{
		private ushort childHandler;
		private ushort variableMap;
		/// <summary>
		/// Parsed only when variableMap is non-zero. If it stays null, CheckCondition returns its
		/// input unchanged.
		/// </summary>
		private GroupHelper generatorCache;
		private int[][] filterPosition;

		internal ushort HideEmulator
		{
			get { return this.childHandler; }
			set { this.childHandler = value; }
		}

		internal ushort UpdateDevice
		{
			get { return this.variableMap; }
			set { this.variableMap = value; }
		}

		internal GroupHelper DeleteXmlFile
		{
			get { return this.generatorCache; }
			set { this.generatorCache = value; }
		}

		internal int[][] ReplaceMemory
		{
			get { return this.filterPosition; }
			set { this.filterPosition = value; }
		}

		internal static LineEventArgs ViewDrive(Stream handlerHeader)
		{
			long encoderName = handlerHeader.Position;
			LineEventArgs xmlValidator = new LineEventArgs();
			xmlValidator.childHandler = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			xmlValidator.variableMap = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			var bridge = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			var command = new ushort[bridge];
			OtfTable.AllocateMemory(handlerHeader, command, ref xmlValidator.isValid);

			// All offsets here are measured from the subtable's start (encoderName), not from the
			// current stream position.
			if (xmlValidator.variableMap > 0)
			{
				var manager = handlerHeader.Seek(encoderName + xmlValidator.variableMap, SeekOrigin.Begin);
				xmlValidator.generatorCache = GroupHelper.ViewDrive(handlerHeader);
			}

			xmlValidator.filterPosition = new int[bridge][];
			// Entry i is read from base plus command[i]: first a length, then that many values.
			for (int render = 0; render < bridge; render++)
			{
				var format = handlerHeader.Seek(encoderName + command[render], SeekOrigin.Begin);
				var valueBig = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
				xmlValidator.filterPosition[render] = new int[valueBig];
				OtfTable.AllocateMemory(handlerHeader, xmlValidator.filterPosition[render], ref xmlValidator.isValid);
			}

			return xmlValidator;
		}

		internal override bool OpenTeltanex(Int32 handlerHeader)
		{
			return this.generatorCache.OpenTeltanex(handlerHeader);
		}

		internal override ushort[] CheckCondition(params ushort[] handlerHeader)
		{
			if (this.generatorCache != null)
			{
				var arcList = new List<ushort>();
				for (int logger = 0; logger < handlerHeader.Length; logger++)
				{
					// A covered value whose index is within range is replaced by its whole list,
					// which may be empty (removing the value) or longer (expanding it). Example:
					// input [10, 20] where CopyConfig(10) gives 1, ReplaceMemory[1] is {5, 6} and
					// CopyConfig(20) gives -1 produces [5, 6, 20].
					int renderPicture = this.generatorCache.CopyConfig(handlerHeader[logger]);
					if (renderPicture >= 0 && renderPicture < this.filterPosition.Length)
					{
						for (int render = 0; render < this.filterPosition[renderPicture].Length; render++)
						{
							arcList.Add((ushort)this.filterPosition[renderPicture][render]);
						}
					}
					else
					{
						arcList.Add(handlerHeader[logger]);
					}
				}

				handlerHeader = arcList.ToArray();
			}

			return handlerHeader;
		}

		public override string ToString()
		{
			return MemoryInfo.BatchBuildMethod(132347);
		}
	}
}
