/*
 * Parses a table of offset-addressed lists and uses it to rewrite sequences of UInt16 values.
 * CleanQueue reads a header and a list of offsets, parses the EditorEventArgs lookup, then reads
 * one counted UInt16 array per offset. CheckResource asks that lookup for each input value's index
 * and swaps in the matching array.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

using MivaFen.Xamarin.Android;

namespace MivaFen.Xamarin.Android
{
	internal class ReferenceLoader : ConditionConverter
	{
		private UInt16 valuesCollection;
		private UInt16 _idDisposed;
		private EditorEventArgs _logDisposed;
		private UInt16[][] _generatorAvailable;
		

		public ReferenceLoader()
		{
		}

		internal UInt16 SortDialog
		{
			get
			{
				return this.valuesCollection;
			}
			set
			{
				this.valuesCollection = value;
			}
		}

		internal UInt16 SplitNode
		{
			get
			{
				return this._idDisposed;
			}
			set
			{
				this._idDisposed = value;
			}
		}

		internal EditorEventArgs IncreaseEditor
		{
			get
			{
				return this._logDisposed;
			}
			set
			{
				this._logDisposed = value;
			}
		}

		internal UInt16[][] ReplaceTeltanex
		{
			get
			{
				return this._generatorAvailable;
			}
			set
			{
				this._generatorAvailable = value;
			}
		}

		internal override bool ExitAssistant(Int32 currentWindow)
		{
			return (this._logDisposed.OrderConfig(currentWindow) != -1);
		}

		internal static new ReferenceLoader CleanQueue(Stream currentWindow)
		{
			// Every offset in this table, both the lookup offset and the list offsets, is measured
			// from this saved start position.
			long pos = currentWindow.Position;

			ReferenceLoader physReader = new ReferenceLoader();

			physReader.valuesCollection = OtfTable.SelectSolution(currentWindow, ref physReader.isValid);
			physReader._idDisposed = OtfTable.SelectSolution(currentWindow, ref physReader.isValid);
			UInt16 nIndexCount = OtfTable.SelectSolution(currentWindow, ref physReader.isValid);
			UInt16[] coverageOffsets = new UInt16[nIndexCount];
			OtfTable.UnregisterAddin(currentWindow, coverageOffsets, ref physReader.isValid);

			// A zero offset leaves _logDisposed null, so CheckResource then returns its input
			// unchanged.
			if (physReader._idDisposed > 0)
			{
				currentWindow.Seek(pos + physReader._idDisposed, SeekOrigin.Begin);
				physReader._logDisposed = EditorEventArgs.CleanQueue(currentWindow);
			}

			physReader._generatorAvailable = new UInt16[nIndexCount][];
			// Entry j of the result lines up with offset j, so a lookup index selects its list
			// directly.
			for(Int32 j = 0; j < nIndexCount; j++)
			{
				long posi = currentWindow.Seek(pos + coverageOffsets[j], SeekOrigin.Begin);

				UInt16 count = OtfTable.SelectSolution(currentWindow, ref physReader.isValid);
				physReader._generatorAvailable[j] = new UInt16[count];
				OtfTable.UnregisterAddin(currentWindow, physReader._generatorAvailable[j], ref physReader.isValid);
			}

			return physReader;

		}

		internal override UInt16[] CheckResource(params UInt16[] currentWindow)
		{
			List<UInt16> resultList = new List<UInt16>(currentWindow.Length);

			// Without a lookup, the input array is returned as given.
			if (_logDisposed != null)
			{
				for(Int32 j = 0; j < currentWindow.Length; j++)
				{
					Int32 index = _logDisposed.OrderConfig(currentWindow[j]);

					// A value found in range is replaced by its whole list, which may be empty,
					// removing it, or longer, expanding it; otherwise it is kept. For example,
					// with input [5, 9], if 5 maps to index 0 holding [7, 8] and 9 gives -1, the
					// result is [7, 8, 9].
					if((index >= 0) && index < _generatorAvailable.Length)
					{
						resultList.AddRange(_generatorAvailable[index]);
					}
					else
					{
						resultList.Add(currentWindow[j]);
					}
				}

				currentWindow = resultList.ToArray();
			}

			return currentWindow;
		}

		public override string ToString()
		{
			return ReferenceFactory.SelectSymbol(0x1fe4e);
		}
	}
}
