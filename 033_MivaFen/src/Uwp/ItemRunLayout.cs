using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	internal class ItemRunLayout : TextRunLayout
	{
		private List<DriveInfo> _tiList;

		internal ItemRunLayout(List<DriveInfo> tiList, PdfTextDirection dir)
			: base("", null)
		{
			_tiList = tiList;

			this.Dir = dir;
		}

		internal List<DriveInfo> TiList
		{
			get { return _tiList; }
		}

		internal override void Add(DriveInfo ti)
		{
			_tiList.Add(ti);
		}

		internal override void TrimStart(char[] c)
		{
			// Drops leading spaces and newlines. The char[] argument is not used.
			while (_tiList.Count > 0 && (_tiList[0].UnregisterStub == ActivatorTable.idle || _tiList[0].UnregisterStub == ActivatorTable.lastData))
			{
				_tiList.RemoveAt(0);
			}
		}

		internal override void TrimEnd(char[] c)
		{
			while (_tiList.Count > 0 && (_tiList[_tiList.Count - 1].UnregisterStub == ActivatorTable.idle || _tiList[_tiList.Count - 1].UnregisterStub == ActivatorTable.lastData))
			{
				_tiList.RemoveAt(_tiList.Count - 1);
			}
		}

		internal override double GetWidth(double[] fc, bool ignoreChar)
		{
			double result = 0.0;

			for (int i = 0; i < _tiList.Count; i++)
			{
				result += _tiList[i].ClearStub(ignoreChar);
			}

			return result;
		}

		internal override PdfTextLineCollection Wrap(PdfStringLayoutOptions slo)
		{
			List<PdfTextLine> lines = new List<PdfTextLine>();

			PluginCollection currentLine = null;
			ItemReader vs = null;

			// Check text direction, to use text selection approach
			if (this.Dir == PdfTextDirection.LeftToRight)
			{
				// Start from the index 'zero'
				currentLine = new LeftToRightTextLine();
				// Both readers give logical order. The reverse reader flips the list but keeps LTR
				// runs forward, so mixed RTL text comes out in visual order.
				vs = new ForwardItemReader(_tiList);
			}
			else
			{
				// Start from the last char
				currentLine = new RightToLeftTextLine();
				vs = new ReverseItemReader(_tiList);
			}

			lines.Add(currentLine);

			double availableSpace = slo.Width;
			bool isSop = true;
			DriveInfo ti = null;

			// Get characters
			while ((ti = vs.Next()) != null)
			{
				// Get character 'full-data'
				double charData = ti.ClearStub(true);

				// White space is always added, even past the width, so a line never starts with a
				// space that a break pushed down.
				if (ti.ReduceComponent)
				{
					isSop = false;

					// Add white space
					currentLine.SelectBitmap(ti);

					// Update line remains width
					availableSpace -= charData;

					// A newline item closes the current line, which then reports itself as a
					// control line. The next line starts with the full width.
					if (ti.UnregisterStub == ActivatorTable.lastData)
					{
						// Add control line
						currentLine = currentLine.ClearStub();
						lines.Add(currentLine);

						// Reset
						availableSpace = slo.Width;
						isSop = true;
					}
				}
				else
				{
					// isSop lets the first item on a line go in even if it is wider than the line,
					// so an overlong word cannot loop forever. It gets a line of its own and may
					// overflow.
					if (charData > availableSpace && !isSop)
					{
						// Continue with new line
						currentLine = currentLine.ClearStub();
						lines.Add(currentLine);

						// Reset
						availableSpace = slo.Width;
					}

					// Add text
					currentLine.SelectBitmap(ti);

					// Update line remains width
					availableSpace -= charData;

					// Not first
					isSop = false;
				}
			}

			// The collection always holds at least one line, even for empty text.
			return new PdfTextLineCollection(lines);
		}

		internal override PdfTextLine WrapTextDrawable()
		{
			// Init text line;
			PluginCollection result = null;

			ItemReader vs = null;

			// Check text direction, to use text selection approach
			if (this.Dir == PdfTextDirection.LeftToRight)
			{
				// Start from the index 'zero'
				result = new LeftToRightTextLine();
				vs = new ForwardItemReader(_tiList);
			}
			else
			{
				// Start from the last char
				result = new RightToLeftTextLine();
				vs = new ReverseItemReader(_tiList);
			}

			DriveInfo ti = null;

			// Get characters
			while ((ti = vs.Next()) != null)
			{
				// Add text item
				result.SelectBitmap(ti);
			}

			return result;
		}

		internal override bool DrawContent(System.IO.Stream contents, byte[] reservedWhiteSpce, byte[] opd, double lastTd)
		{
			// Init text line;
			PluginCollection result = new PluginCollection();

			for (int i = 0; i < _tiList.Count; i++)
			{
				result.SelectBitmap(_tiList[i]);
			}

			// Write result - if any
			result.Draw(contents, reservedWhiteSpce, opd, lastTd);

			// That's all
			return false;
		}

		internal override void Draw(Stream contents,
			byte[] reservedWhiteSpce,
			byte[] opd,
			string constraintString,
			PdfTextRenderingMode mode,
			double charSpacing,
			double[] fontMatrix,
			double width,
			double scl)
		{
			// Set character spacing
			SolutionCollection.ShowTeltanex(contents, (int)mode, _tiList[0].RebuildAssembly.CharacterSpacing, _tiList[0].RebuildAssembly.HorizontalScaling, charSpacing, width, scl);

			// Set text positioning
			SolutionCollection.ToggleMethod(contents, constraintString, _tiList[0].RebuildAssembly.Size);

			bool retVal = DrawContent(contents, reservedWhiteSpce, opd, 0.0);

			// Clean
			SolutionCollection.UncheckToolbox(contents);
		}

		#region Private classes

		// Text item reader
		private class ItemReader
		{
			protected List<DriveInfo> _tiListLocal;
			protected int _i;

			internal ItemReader(List<DriveInfo> tiListLocal)
			{
				_tiListLocal = tiListLocal;
				_i = 0;
			}

			internal virtual DriveInfo Next()
			{
				DriveInfo result = null;

				if (_i < _tiListLocal.Count)
				{
					result = _tiListLocal[_i++];
				}

				return result;
			}
		}

		// Left to right reader
		private class ForwardItemReader : ItemReader
		{
			internal ForwardItemReader(List<DriveInfo> tiListLocal)
				: base(tiListLocal)
			{ }
		}

		// Right to left reader
		private class ReverseItemReader : ItemReader
		{
			internal ReverseItemReader(List<DriveInfo> tiListLocal)
				: base(tiListLocal)
			{
				// Works on a copy, so the layout's own _tiList keeps logical order.
				_tiListLocal = new List<DriveInfo>();
				_tiListLocal.AddRange(tiListLocal);
				_tiListLocal.Reverse();

				// Need to switch back any reversed left to right items
				for (int i = 0; i < _tiListLocal.Count; i++)
				{
					if (_tiListLocal[i].SortImage == PdfTextDirection.LeftToRight)
					{
						int end = i + 1;

						while (end < _tiListLocal.Count)
						{
							if (_tiListLocal[end].SortImage != PdfTextDirection.LeftToRight)
							{
								break;
							}
							else
							{
								end++;
							}
						}

						int count = end - i;

						if (count > 1)
						{
							_tiListLocal.Reverse(i, count);
						}

						// Skip already restored items
						i = i + count - 1;
					}
				}
			}
		}

		#endregion Private classes
	}
}
