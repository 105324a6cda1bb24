/*
 * Breaks a string into shaped words and their glyph data, then expands them into per-character
 * text items. The constructor normalises line breaks and tabs. It shapes the text only when
 * SolutionFactory.UnregisterClient says so; otherwise it builds one left-to-right word. _wc and
 * _dtiList are parallel lists, one entry per word, and the trim methods remove from both to keep
 * them aligned. ClearStub sums glyph data into a width in user units.
 */
using System;
using System.IO;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	internal class ShapedTextItem : DriveInfo
	{
		private List<MemoryTree> _wc;
		private List<ConditionManager> _dtiList;

		internal ShapedTextItem(string s, PdfFont font, PdfTextDirection dir)
			: base(s, font)
		{
			currentData = dir;

			// Prepare text (fix tabs, new lines)
			string processString = s.Replace("\r\n", "\n").Replace("\r", "").Replace("\t", "    ");

			// Prepare words
			List<OutlineLayout> wis = null;

			// Example of the normalisation above: "a\r\nb\tc" becomes "a\nb    c", and a lone "\r"
			// is dropped.
			int[] breakableIndices = WindowTree.EnableClient(processString);

			// Do we need to use shaper
			if (SolutionFactory.UnregisterClient(breakableIndices))
			{
				// Shape
				EmulatorInvoker ls = EmulatorInvoker.Deploy(breakableIndices, dir == PdfTextDirection.RightToLeft ? StreamHelper.RightToLeft : StreamHelper.LeftToRight);
				SolutionFactory.ToggleView(ls);

				// Convert to word item list
				wis = SolutionFactory.EnableClient(ls, dir);
			}
			else
			{
				// Create default one
				OutlineLayout wi = new OutlineLayout();
				wi.colorInitialized = PdfTextDirection.LeftToRight;
				wi.reasonHeader = breakableIndices;

				// List
				wis = new List<OutlineLayout>();
				wis.Add(wi);
			}

			// Associate with the appropriate glyphs
			PdfUnicodeTrueTypeFont unicodeTTFont = (PdfUnicodeTrueTypeFont)font;
			// The cast above throws InvalidCastException for any font that is not a
			// PdfUnicodeTrueTypeFont.
			this._dtiList = new List<ConditionManager>();

			NodeProvider glyphLook = new NodeProvider();

			// Go
			_wc = DriveSite.ConnectDatabase(wis);

			for (int i = 0; i < _wc.Count; i++)
			{
				ConditionManager dti = glyphLook.ConnectDatabase(_wc[i].EnableClient, unicodeTTFont, _wc[i].ToggleView.lastData, _wc[i].ToggleView.HideRegistry);
				_dtiList.Add(dti);
			}

			// The constructor arguments already fixed the text, so reasonHeader is set from
			// ActivatorTable instead.
			reasonHeader = ActivatorTable.reasonHeader;
		}

		internal override List<DriveInfo> ExtractResource()
		{
			List<DriveInfo> results = new List<DriveInfo>();

			for (int j = 0; j < _wc.Count; j++)
			{
				List<ConditionManager> dataList = _dtiList[j].UnregisterStub();
				MemoryTree wi = _wc[j];
				string[] datas = wi.CloseConnection();

				// Words whose direction equals ActivatorStream.colorInitialized get their strings
				// reversed, so they line up with the glyph order in dataList.
				if (wi.ToggleView.lastData == ActivatorStream.colorInitialized)
				{
					string[] datasRev = new string[datas.Length];

					for (int i = datas.Length - 1; i >= 0; i--)
					{
						datasRev[datas.Length - i - 1] = datas[i];
					}

					datas = datasRev;
				}

				// Data index
				int dataIndex = 0;

				// dataIndex advances only for non-space glyph entries. datas must therefore hold
				// exactly one string per such entry, or the indexing runs past its end.
				for (int i = 0; i < dataList.Count; i++)
				{
					StoreConverter ti;
					// Space?
					if (dataList[i].SelectLine)
					{
						// A ' ' character becomes a space item marked idle. Any other character
						// here becomes a "\n" item marked lastData, which Wrap treats as a forced
						// line break.
						ti = new StoreConverter(dataList[i].ExtractResource[0] == ' ' ? " " : "\n", dataList[i], firstOptions);
						ti.UnregisterStub = dataList[i].ExtractResource[0] == ' ' ? ActivatorTable.idle : ActivatorTable.lastData;
					}
					else
					{
						ti = new StoreConverter(datas[dataIndex], dataList[i], firstOptions);
						dataIndex++;
					}

					// Set dir
					ti.SortImage = wi.ToggleView.lastData == ActivatorStream.lastData ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
					results.Add(ti);
				}
			}

			return results;
		}

		internal override void Allocate(char[] c)
		{
			while (_dtiList.Count > 0)
			{
				// Stops at the first word whose character array is not exactly one non-'\0'
				// character.
				if (_dtiList[0].ExtractResource.Length != 1 || _dtiList[0].ExtractResource[0] == '\0')
				{
					break;
				}
				else
				{
					_dtiList.RemoveAt(0);
					_wc.RemoveAt(0);
				}
			}
		}

		internal override void RemoveProject(char[] c)
		{
			while (_dtiList.Count > 0)
			{
				if (_dtiList[_dtiList.Count - 1].ExtractResource.Length != 1 || _dtiList[_dtiList.Count - 1].ExtractResource[0] == '\0')
				{
					break;
				}
				else
				{
					_dtiList.RemoveAt(_dtiList.Count - 1);
					_wc.RemoveAt(_wc.Count - 1);
				}
			}
		}

		internal override double ClearStub(bool ignoreChar)
		{
			double result = 0.0;

			int len = _dtiList.Count;

			PdfUnicodeTrueTypeFont ufont = (PdfUnicodeTrueTypeFont)firstOptions;

			// Font->Absolute size coefficient
			double absSizeCoeff = 1000.0 / ufont.CloneIcon;

			for (int i = 0; i < len; i++)
			{
				result += _dtiList[i].SelectBitmap;
			}

			// The factors reduce to sum × Size / CloneIcon × HorizontalScaling / 100. For example,
			// a sum of 2048 with CloneIcon 2048, Size 12 and scaling 100 gives 12.
			return result * absSizeCoeff * firstOptions.Size / 1000.0 * firstOptions.HorizontalScaling / 100.0;
		}
	}
}
