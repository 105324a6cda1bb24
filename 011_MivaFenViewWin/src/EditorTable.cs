/*
 * Base class for per-page collections of SymbolFactory objects with a position and size used for
 * hit tests. The constructor calls the overridable OrderTemplate to build the per-page
 * dictionaries. DeployLine releases one page's symbols through the tile manager, empties that page
 * and clears its entry in the PathContext. Dispose disposes every stored symbol once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using MivaFen.Annotations;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using System.Drawing.Printing;
using MivaFen.Actions;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
	internal class EditorTable : IDisposable
	{
		protected bool _disposed;
		protected bool _assistEnabled;
		protected int _devicePresent;
		protected bool _deleteToolBox;
		protected Bookmark _tileManager;
		/// <summary>
		/// Indexed by page number. The base OrderTemplate allocates only index 0, so any page index
		/// above zero needs an override that allocates more.
		/// </summary>
		protected Dictionary<long, SymbolFactory>[] _visualDictionary;
		protected PathContext _pdfLabel;
		/// <summary>
		/// These four hold the left, top, width and height that PrintAddin, InsertComponent and
		/// DisableSelection test against.
		/// </summary>
		protected int _dropPartition;
		protected int _newSelection;
		protected int _insertLibrary;
		protected int _loadEquipment;
		protected int _askShell;
		protected int _dataLength;
		protected int _paintComponent;

		internal EditorTable()
		{
			_paintComponent = 0;
			_assistEnabled = false;
			_pdfLabel = new PathContext();
			_deleteToolBox = true;
			// This virtual call runs any subclass override before the subclass constructor body,
			// so an override cannot rely on fields that constructor sets.
			OrderTemplate();
		}


		internal bool AllocateEmulator
		{
			get
			{
				return _assistEnabled;
			}
		}

		internal int GenerateDialog
		{
			get
			{
				return _devicePresent;
			}
		}

		internal bool RemoveNetwork
		{
			get
			{
				return _deleteToolBox;
			}

			set
			{
				_deleteToolBox = value;
			}
		}

		internal Bookmark EnableDevice
		{
			get
			{
				return _tileManager;
			}

			set
			{
				_tileManager = value;
			}
		}

		internal PathContext ExtractBookmark
		{
			get
			{
				return _pdfLabel;
			}
		}

		internal bool TestEditor
		{
			get
			{
				bool equals = true;
				// An empty dictionary yields true. Otherwise the result is true only when no entry
				// has GenerateSelection set.
				int searchResultsCount = FreeFile();

				foreach (KeyValuePair<long, SymbolFactory> searchItem in _visualDictionary[searchResultsCount])
				{
					equals &= (!searchItem.Value.GenerateSelection);
				}

				return equals;
			}
		}

		internal int PrintOptions
		{
			get
			{
				return _dropPartition;
			}

			set
			{
				_dropPartition = value;
			}
		}

		internal int ShowActivity
		{
			get
			{
				return _newSelection;
			}

			set
			{
				_newSelection = value;
			}
		}

		internal int OpenStore
		{
			get
			{
				return _insertLibrary;
			}

			set
			{
				_insertLibrary = value;
			}
		}

		internal int ToggleOptions
		{
			get
			{
				return _loadEquipment;
			}

			set
			{
				_loadEquipment = value;
			}
		}

		internal int ToggleStream
		{
			get
			{
				return _askShell;
			}
		}

		internal int SplitCommand
		{
			get
			{
				return _dataLength;
			}
		}

		internal virtual PdfStandardRectangle DeployEmulator
		{
			get
			{
				return null;
			}
		}

		internal virtual int DeleteOptions
		{
			get
			{
				return 0;
			}
		}

		internal int DeleteToolbox
		{
			get
			{
				return _paintComponent;
			}

			set
			{
				_paintComponent = value;
			}
		}

		internal virtual int CleanDialog
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Overlap test between rectangles a and b. Touching at a's right or bottom edge counts as
		/// overlap, but touching at its left or top does not: a=(0,0,10,10) with b=(10,0,5,5) gives
		/// true, while b=(-5,0,5,5) gives false because 0 &lt; 0 fails.
		/// </summary>
		internal static bool InsertComponent(int ax, int ay, int aWidth, int aHeight, int bx, int by, int bWidth, int bHeight)
		{
			return
			(
				(!(ax + aWidth < bx)) &&
				(!(ay + aHeight < by)) &&
				(ay < by + bHeight) &&
				(ax < bx + bWidth)
			);
		}

		/// <summary>
		/// Tests this rectangle against one at the origin that is x wide and y high.
		/// </summary>
		internal virtual bool InsertComponent(int x, int y)
		{
			return InsertComponent(_dropPartition, _newSelection, _insertLibrary, _loadEquipment, 0, 0, x, y);
		}

		internal virtual void AllocateAssistant(Graphics graphics)
		{
		}

		internal virtual void ToggleAssistant(IEnumerable<SymbolFactory> symbolfactorys, bool shadows, int type, object obj)
		{
		}

		/// <summary>
		/// Each symbol is marked first so that ChangeMenu sees them all marked. The int argument is
		/// passed as the page number.
		/// </summary>
		internal void ClearEditor(List<SymbolFactory> symbolList, int pageEdgesColor)
		{
			for (int index = 0; index < symbolList.Count; ++index)
			{
				symbolList[index].GenerateSelection = true;
			}

			ChangeMenu(symbolList, false, pageEdgesColor);
		}

		protected virtual void OrderTemplate()
		{
			_visualDictionary = new Dictionary<long, SymbolFactory>[1];
			_visualDictionary[0] = new Dictionary<long, SymbolFactory>();
		}

		internal virtual int FreeFile()
		{
			return 0;
		}

		internal virtual void SelectToolbar(int pageNumber, double zoomFactor)
		{
		}

		internal virtual void SortBookmark(int x, int y, int innerGap, int size)
		{
		}

		internal virtual void DeployLine(int pageNumber)
		{
			// The tile manager must be an AssemblyQueue, or the cast throws. Every symbol is
			// handed to FindTemplate before the page is cleared below.
			foreach (KeyValuePair<long, SymbolFactory> symbolfactoryPair in _visualDictionary[pageNumber])
			{
				((AssemblyQueue)_tileManager.TileManager).GenerateToolbar.FindTemplate(symbolfactoryPair.Value);
			}
			_visualDictionary[pageNumber].Clear();
			_pdfLabel.DisconnectMemory(pageNumber);
		}

		internal virtual bool DisableSelection(SymbolFactory visualObject, int xOffset, int yOffset)
		{
			return InsertComponent(visualObject.ReplaceStream + _dropPartition, visualObject.EnableTemplate + _newSelection, visualObject.DisconnectPartition, visualObject.LoadOptions, 0, 0, xOffset, yOffset);
		}

		/// <summary>
		/// Left and top edges are inclusive, right and bottom exclusive. With left 10 and width 5,
		/// x=14 hits and x=15 misses.
		/// </summary>
		internal virtual bool PrintAddin(int x, int y)
		{
			return	(
						(x >= _dropPartition) &&
						(x < _dropPartition + _insertLibrary) &&
						(y >= _newSelection) &&
						(y < _newSelection + _loadEquipment)
					);
		}

		protected virtual void ChangeMenu(IEnumerable<SymbolFactory> symbolfactory, bool shadows, int pageNumber)
		{
		}

		protected virtual void QuoteDeployment(bool disposing)
		{
			// The guard makes repeated calls do nothing.
			if (!_disposed)
			{
				foreach (var dic in _visualDictionary)
				{
					foreach (var pair in dic)
					{
						pair.Value.Dispose();
					}
					dic.Clear();
				}
				_disposed = true;
			}
		}

		public void Dispose()
		{
			// Dispose of resources
			QuoteDeployment(true);
			GC.SuppressFinalize(this);
		}
	}
}
