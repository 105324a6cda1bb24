using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Plain text piece written with the font's normal string encoding, without shaping.
	/// </summary>
	internal class PathLoader : ProcessHelper
	{
		internal PathLoader(string text, MivaFen.Graphics.PdfFont font)
			: base(text, font)
		{
			this.NavigateTextFile = DeploymentLayout.currentMessage;
		}

		internal override void CloneLine(char[] trimChars)
		{
			base.generatorCount = base.generatorCount.TrimStart(trimChars);
		}

		internal override void ReduceSymbol(char[] trimChars)
		{
			base.generatorCount = base.generatorCount.TrimEnd(trimChars);
		}

		internal override double HideDockingPane(bool calculateActualTextAsBackup)
		{
			return base.keywords.OpenContext(base.generatorCount);
		}

		internal override MivaFen.Graphics.Text.PdfTextLineCollection SplitDomain(MivaFen.Graphics.PdfStringLayoutOptions layoutOptions)
		{
			if (layoutOptions == null)
			{
				throw new ArgumentNullException(ReferenceFactory.SelectSymbol(81698));
			}
			if (layoutOptions.Width <= 0.0)
			{
				throw new ArgumentOutOfRangeException(ReferenceFactory.SelectSymbol(81757));
			}
			List<MivaFen.Graphics.Text.PdfTextLine> list = new List<MivaFen.Graphics.Text.PdfTextLine>();
			List<string> list2 = StubOptions.IncreaseControl(base.generatorCount, base.keywords, layoutOptions);
			for (int i = 0; i < list2.Count; i++)
			{
				// Each wrapped line is a line whose box is as wide as its measured text and as
				// high as the font's ToggleDisk value.
				MivaFen.Graphics.Text.PdfTextLine pdfTextLine = new ConditionInfo(list2[i], base.keywords, new MivaFen.Graphics.PdfVisualRectangle(0.0, 0.0, base.keywords.OpenContext(list2[i]), base.keywords.ToggleDisk));
				list.Add(pdfTextLine);
			}
			return new MivaFen.Graphics.Text.PdfTextLineCollection(list);
		}

		internal override bool ToggleStore(Stream stream, byte[] tempBuffer, byte[] tempBuffer2, double stringWidth)
		{
			byte[] array = null;
			// Trailing whitespace is never written; measuring in HideDockingPane still counts it.
			string text = base.generatorCount.TrimEnd(new char[0]);
			if (stringWidth > 0.0)
			{
				// A positive stringWidth asks the font for an encoding stretched to that width;
				// false is returned in both cases.
				array = base.keywords.NavigateClient(text, stringWidth, base.keywords.SaveSelection);
			}
			else
			{
				array = base.keywords.SelectForm(text, base.keywords.SaveSelection);
			}
			ActionFactory.PrintServer(stream, array);
			return false;
		}

		/// <summary>
		/// Splits on each space and '\n': every run of other characters becomes a word piece and
		/// every separator its own one-character piece; empty text gives an empty list.
		/// </summary>
		internal override List<ProcessHelper> ToggleView()
		{
			List<ProcessHelper> list = new List<ProcessHelper>();
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < base.generatorCount.Length; i++)
			{
				if (base.generatorCount[i] == '\u0020' || base.generatorCount[i] == '\n')
				{
					if (num2 > 0)
					{
						PathLoader pathLoader = new PathLoader(base.generatorCount.Substring(num, num2), base.keywords);
						pathLoader.NavigateTextFile = DeploymentLayout.currentMessage;
						list.Add(pathLoader);
						num2 = 0;
					}
					PathLoader pathLoader2 = new PathLoader(base.generatorCount.Substring(i, 1), base.keywords);
					pathLoader2.NavigateTextFile = ((base.generatorCount[i] != '\u0020') ? DeploymentLayout.managerLength : DeploymentLayout.currentWindow);
					list.Add(pathLoader2);
				}
				else
				{
					if (num2 == 0)
					{
						num = i;
					}
					num2++;
				}
			}
			if (num2 > 0)
			{
				PathLoader pathLoader3 = new PathLoader(base.generatorCount.Substring(num, num2), base.keywords);
				pathLoader3.NavigateTextFile = DeploymentLayout.currentMessage;
				list.Add(pathLoader3);
			}
			return list;
		}
	}
}
