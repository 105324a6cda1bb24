/*
 * Manages a selection of annotation items on one page view. It carries out group moves, alignment,
 * centering on the page, even spacing, setting a common width or height, and resizing a single
 * item by its edges. The selection is kept in lineSet, with lineCollection as the current item,
 * and ClonePartition and BatchBuild keep each item's CommandSite overlay and dataLength's
 * notifications in step with it. Group operations first build a snapshot of the items allowed to
 * change, together with their starting rectangles, then alter rectangles or canvas positions, and
 * finally drop the snapshot so the next operation asks again. A handle resize runs as a triple:
 * DeploySelection captures the starting rectangle, a delta method moves canvas edges, and
 * LoadNetwork commits and records the result.
 */
namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Mouse calls go to both the base class and caption. When caption handles OpenEmulator, the
	/// selection is replaced by the items that caption's DeletePane rectangle covers.
	/// </summary>
	internal class StubProvider : BookmarkAttribute
	{
		/// <summary>
		/// managerInitialized is stored as pathHandle, which decides in OpenEmulator whether
		/// rectangle selection takes widget annotations or all other kinds. The drag totals start
		/// at zero, so SaveTemplate sees nothing as moved until DetachReference adds to them.
		/// </summary>
		internal StubProvider(PdfDocumentView logPosition, bool managerInitialized) : base(logPosition)
		{
			this.lineSet = new System.Collections.Generic.List<PathManager>();
			this.caption = new StreamScope(logPosition, logPosition.AnnotationSelectionRectangleAppearance, false);
			this.caption.GenerateCommand = false;
			this.uriHeader = 0.0;
			this.messageEnabled = 0.0;
			this.pathHandle = managerInitialized;
		}

		/// <summary>
		/// Sets the Left of every horizontally movable item to logPosition, which lines up their
		/// left edges. ExtractDisk is called with the point (0,0) only to build the snapshot and
		/// the per-item flags. The snapshot is dropped at the end, so a later group operation asks
		/// dataLength again.
		/// </summary>
		internal void CopyXmlFile(double logPosition)
		{
			if (this.ExtractDisk(default(global::System.Windows.Point)))
			{
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair in this.syncObjectList)
				{
					PathManager key = keyValuePair.Key;
					// Flags set by ExtractDisk: index 0 allows horizontal change and index 1
					// allows vertical change.
					bool[] array = (bool[])key.CopyTextFile;
					if (array[0])
					{
						// A new rectangle is built and assigned back, so the change goes through
						// the VisualRectangle setter instead of altering the existing object.
						global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle = new global::MivaFen.Graphics.PdfVisualRectangle(key.ExtractDisk.VisualRectangle);
						pdfVisualRectangle.Left = logPosition;
						key.ExtractDisk.VisualRectangle = pdfVisualRectangle;
					}
				}
				this.syncObjectList.Clear();
				this.syncObjectList = null;
			}
		}

		/// <summary>
		/// Centers each horizontally movable item on logPosition. With logPosition 100 and width
		/// 40, Left becomes 80.
		/// </summary>
		internal void FormatGroup(double logPosition)
		{
			if (this.ExtractDisk(default(global::System.Windows.Point)))
			{
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair in this.syncObjectList)
				{
					PathManager key = keyValuePair.Key;
					bool[] array = (bool[])key.CopyTextFile;
					if (array[0])
					{
						global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle = new global::MivaFen.Graphics.PdfVisualRectangle(key.ExtractDisk.VisualRectangle);
						pdfVisualRectangle.Left = logPosition - pdfVisualRectangle.Width / 2.0;
						key.ExtractDisk.VisualRectangle = pdfVisualRectangle;
					}
				}
				this.syncObjectList.Clear();
				this.syncObjectList = null;
			}
		}

		/// <summary>
		/// Lines up right edges at logPosition. Width 40 and logPosition 100 give Left 60.
		/// </summary>
		internal void DisableLine(double logPosition)
		{
			if (this.ExtractDisk(default(global::System.Windows.Point)))
			{
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair in this.syncObjectList)
				{
					PathManager key = keyValuePair.Key;
					bool[] array = (bool[])key.CopyTextFile;
					if (array[0])
					{
						global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle = new global::MivaFen.Graphics.PdfVisualRectangle(key.ExtractDisk.VisualRectangle);
						pdfVisualRectangle.Left = logPosition - pdfVisualRectangle.Width;
						key.ExtractDisk.VisualRectangle = pdfVisualRectangle;
					}
				}
				this.syncObjectList.Clear();
				this.syncObjectList = null;
			}
		}

		/// <summary>
		/// Lines up top edges at logPosition, using the vertical flag at index 1.
		/// </summary>
		internal void SelectComponent(double logPosition)
		{
			if (this.ExtractDisk(default(global::System.Windows.Point)))
			{
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair in this.syncObjectList)
				{
					PathManager key = keyValuePair.Key;
					bool[] array = (bool[])key.CopyTextFile;
					if (array[1])
					{
						global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle = new global::MivaFen.Graphics.PdfVisualRectangle(key.ExtractDisk.VisualRectangle);
						pdfVisualRectangle.Top = logPosition;
						key.ExtractDisk.VisualRectangle = pdfVisualRectangle;
					}
				}
				this.syncObjectList.Clear();
				this.syncObjectList = null;
			}
		}

		/// <summary>
		/// Centers vertically on logPosition. Height 30 and logPosition 200 give Top 185.
		/// </summary>
		internal void EnableActivator(double logPosition)
		{
			if (this.ExtractDisk(default(global::System.Windows.Point)))
			{
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair in this.syncObjectList)
				{
					PathManager key = keyValuePair.Key;
					bool[] array = (bool[])key.CopyTextFile;
					if (array[1])
					{
						global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle = new global::MivaFen.Graphics.PdfVisualRectangle(key.ExtractDisk.VisualRectangle);
						pdfVisualRectangle.Top = logPosition - pdfVisualRectangle.Height / 2.0;
						key.ExtractDisk.VisualRectangle = pdfVisualRectangle;
					}
				}
				this.syncObjectList.Clear();
				this.syncObjectList = null;
			}
		}

		/// <summary>
		/// Lines up bottom edges at logPosition. Height 30 and logPosition 200 give Top 170.
		/// </summary>
		internal void UncheckAssistant(double logPosition)
		{
			if (this.ExtractDisk(default(global::System.Windows.Point)))
			{
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair in this.syncObjectList)
				{
					PathManager key = keyValuePair.Key;
					bool[] array = (bool[])key.CopyTextFile;
					if (array[1])
					{
						global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle = new global::MivaFen.Graphics.PdfVisualRectangle(key.ExtractDisk.VisualRectangle);
						pdfVisualRectangle.Top = logPosition - pdfVisualRectangle.Height;
						key.ExtractDisk.VisualRectangle = pdfVisualRectangle;
					}
				}
				this.syncObjectList.Clear();
				this.syncObjectList = null;
			}
		}

		/// <summary>
		/// Centers the vertically movable items on the page as one group and keeps their spacing.
		/// The union of their rectangles is placed so its middle sits at half the page height, and
		/// each item keeps its offset from the union's top.
		/// </summary>
		internal void SelectQueue()
		{
			if (this.ExtractDisk(default(global::System.Windows.Point)))
			{
				double height = this.dataAvailable.SplitSelection.Page.Height;
				global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle = null;
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair in this.syncObjectList)
				{
					PathManager key = keyValuePair.Key;
					bool[] array = (bool[])key.CopyTextFile;
					if (array[1])
					{
						if (pdfVisualRectangle == null)
						{
							pdfVisualRectangle = new global::MivaFen.Graphics.PdfVisualRectangle(key.ExtractDisk.VisualRectangle);
						}
						else
						{
							pdfVisualRectangle.Union(key.ExtractDisk.VisualRectangle);
						}
					}
				}
				// Example: page height 800 and a union with top 100 and height 200 give num 300,
				// so an item at top 150 moves to 350.
				double num = (pdfVisualRectangle != null) ? height / 2.0 - pdfVisualRectangle.Height / 2.0 : 0.0;
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair2 in this.syncObjectList)
				{
					PathManager key2 = keyValuePair2.Key;
					bool[] array2 = (bool[])key2.CopyTextFile;
					if (array2[1])
					{
						global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle2 = new global::MivaFen.Graphics.PdfVisualRectangle(key2.ExtractDisk.VisualRectangle);
						pdfVisualRectangle2.Top = num + (pdfVisualRectangle2.Top - pdfVisualRectangle.Top);
						key2.ExtractDisk.VisualRectangle = pdfVisualRectangle2;
					}
				}
				this.syncObjectList.Clear();
				this.syncObjectList = null;
			}
		}

		/// <summary>
		/// Horizontal counterpart of SelectQueue, using the page width and items allowed to move
		/// horizontally.
		/// </summary>
		internal void ListMenu()
		{
			if (this.ExtractDisk(default(global::System.Windows.Point)))
			{
				double width = this.dataAvailable.SplitSelection.Page.Width;
				global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle = null;
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair in this.syncObjectList)
				{
					PathManager key = keyValuePair.Key;
					bool[] array = (bool[])key.CopyTextFile;
					if (array[0])
					{
						if (pdfVisualRectangle == null)
						{
							pdfVisualRectangle = new global::MivaFen.Graphics.PdfVisualRectangle(key.ExtractDisk.VisualRectangle);
						}
						else
						{
							pdfVisualRectangle.Union(key.ExtractDisk.VisualRectangle);
						}
					}
				}
				// Page width 600 and union width 100 put the group's left edge at 250.
				double num = (pdfVisualRectangle != null) ? width / 2.0 - pdfVisualRectangle.Width / 2.0 : 0.0;
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair2 in this.syncObjectList)
				{
					PathManager key2 = keyValuePair2.Key;
					bool[] array2 = (bool[])key2.CopyTextFile;
					if (array2[0])
					{
						global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle2 = new global::MivaFen.Graphics.PdfVisualRectangle(key2.ExtractDisk.VisualRectangle);
						pdfVisualRectangle2.Left = num + (pdfVisualRectangle2.Left - pdfVisualRectangle.Left);
						key2.ExtractDisk.VisualRectangle = pdfVisualRectangle2;
					}
				}
				this.syncObjectList.Clear();
				this.syncObjectList = null;
			}
		}

		/// <summary>
		/// Centers on both axes. Only items allowed to move both horizontally and vertically take
		/// part, both in the union and in the shift.
		/// </summary>
		internal void QuoteProject()
		{
			if (this.ExtractDisk(default(global::System.Windows.Point)))
			{
				double height = this.dataAvailable.SplitSelection.Page.Height;
				double width = this.dataAvailable.SplitSelection.Page.Width;
				global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle = null;
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair in this.syncObjectList)
				{
					PathManager key = keyValuePair.Key;
					bool[] array = (bool[])key.CopyTextFile;
					if (array[0] && array[1])
					{
						if (pdfVisualRectangle == null)
						{
							pdfVisualRectangle = new global::MivaFen.Graphics.PdfVisualRectangle(key.ExtractDisk.VisualRectangle);
						}
						else
						{
							pdfVisualRectangle.Union(key.ExtractDisk.VisualRectangle);
						}
					}
				}
				double num = (pdfVisualRectangle != null) ? width / 2.0 - pdfVisualRectangle.Width / 2.0 : 0.0;
				double num2 = (pdfVisualRectangle != null) ? height / 2.0 - pdfVisualRectangle.Height / 2.0 : 0.0;
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair2 in this.syncObjectList)
				{
					PathManager key2 = keyValuePair2.Key;
					bool[] array2 = (bool[])key2.CopyTextFile;
					if (array2[0] && array2[1])
					{
						global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle2 = new global::MivaFen.Graphics.PdfVisualRectangle(key2.ExtractDisk.VisualRectangle);
						pdfVisualRectangle2.Left = num + (pdfVisualRectangle2.Left - pdfVisualRectangle.Left);
						pdfVisualRectangle2.Top = num2 + (pdfVisualRectangle2.Top - pdfVisualRectangle.Top);
						key2.ExtractDisk.VisualRectangle = pdfVisualRectangle2;
					}
				}
				this.syncObjectList.Clear();
				this.syncObjectList = null;
			}
		}

		/// <summary>
		/// Spreads the vertically movable items so the gaps between them are equal. The topmost
		/// item's top and the bottommost item's bottom stay where they are.
		/// </summary>
		internal void JoinStream()
		{
			if (this.ExtractDisk(default(global::System.Windows.Point)))
			{
				double num = 0.0;
				global::System.Collections.Generic.List<PathManager> list = new global::System.Collections.Generic.List<PathManager>();
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair in this.syncObjectList)
				{
					PathManager key = keyValuePair.Key;
					bool[] array = (bool[])key.CopyTextFile;
					if (array[1])
					{
						list.Add(key);
						// Heights are taken from the snapshot rectangles recorded by ExtractDisk.
						num += keyValuePair.Value.Height;
					}
				}
				// Fewer than three items have nothing to redistribute, because the first and last
				// stay put. Like the align methods, this path clears syncObjectList afterwards,
				// so the next operation rebuilds the move snapshot.
				if (list.Count > 2)
				{
					// Items are sorted by their current Top. Equal tops compare as 0, and
					// List.Sort does not keep the original order of such items.
					list.Sort(new StubProvider.PluginEditor());
					PathManager pathManager = list[0];
					PathManager pathManager2 = list[list.Count - 1];
					// Gap = (bottom of last − top of first − sum of heights) / (count − 1).
					// Example: tops 0, 50 and 200 with heights 20, 20 and 40 give (240 − 0 − 80) /
					// 2 = 80.
					double num2 = (pathManager2.ExtractDisk.VisualRectangle.Top + pathManager2.ExtractDisk.VisualRectangle.Height - pathManager.ExtractDisk.VisualRectangle.Top - num) / (double)(list.Count - 1);
					// Each following item starts one gap below the previous item's bottom. With
					// the numbers above, the middle item moves to 100 and the last to 200, where
					// it already was.
					double num3 = pathManager.ExtractDisk.VisualRectangle.Top + pathManager.ExtractDisk.VisualRectangle.Height + num2;
					for (int i = 1; i < list.Count; i++)
					{
						global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle = new global::MivaFen.Graphics.PdfVisualRectangle(list[i].ExtractDisk.VisualRectangle);
						pdfVisualRectangle.Top = num3;
						list[i].ExtractDisk.VisualRectangle = pdfVisualRectangle;
						num3 = num3 + pdfVisualRectangle.Height + num2;
					}
				}
				this.syncObjectList.Clear();
				this.syncObjectList = null;
			}
		}

		/// <summary>
		/// Horizontal counterpart of JoinStream: it sums widths, sorts by Left and spaces left
		/// edges. Example: lefts 0, 30 and 100 with widths 10, 10 and 20 give a gap of (120 − 0 −
		/// 40) / 2 = 40, so the middle item moves to 50.
		/// </summary>
		internal void RegisterDrive()
		{
			if (this.ExtractDisk(default(global::System.Windows.Point)))
			{
				double num = 0.0;
				global::System.Collections.Generic.List<PathManager> list = new global::System.Collections.Generic.List<PathManager>();
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair in this.syncObjectList)
				{
					PathManager key = keyValuePair.Key;
					bool[] array = (bool[])key.CopyTextFile;
					if (array[0])
					{
						list.Add(key);
						num += keyValuePair.Value.Width;
					}
				}
				if (list.Count > 2)
				{
					list.Sort(new StubProvider.TemplateAttribute());
					PathManager pathManager = list[0];
					PathManager pathManager2 = list[list.Count - 1];
					double num2 = (pathManager2.ExtractDisk.VisualRectangle.Left + pathManager2.ExtractDisk.VisualRectangle.Width - pathManager.ExtractDisk.VisualRectangle.Left - num) / (double)(list.Count - 1);
					double num3 = pathManager.ExtractDisk.VisualRectangle.Left + pathManager.ExtractDisk.VisualRectangle.Width + num2;
					for (int i = 1; i < list.Count; i++)
					{
						global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle = new global::MivaFen.Graphics.PdfVisualRectangle(list[i].ExtractDisk.VisualRectangle);
						pdfVisualRectangle.Left = num3;
						list[i].ExtractDisk.VisualRectangle = pdfVisualRectangle;
						num3 = num3 + pdfVisualRectangle.Width + num2;
					}
				}
				this.syncObjectList.Clear();
				this.syncObjectList = null;
			}
		}

		/// <summary>
		/// Sets the width of each item whose resize check allows horizontal change. HideDisk(true,
		/// false) admits only those items, and the resize snapshot firstId is dropped at the end,
		/// as the move snapshot is.
		/// </summary>
		internal void PrintToolbox(double logPosition)
		{
			if (this.HideDisk(true, false))
			{
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair in this.firstId)
				{
					PathManager key = keyValuePair.Key;
					bool[] array = (bool[])key.CopyTextFile;
					if (array[0])
					{
						global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle = new global::MivaFen.Graphics.PdfVisualRectangle(key.ExtractDisk.VisualRectangle);
						pdfVisualRectangle.Width = logPosition;
						key.ExtractDisk.VisualRectangle = pdfVisualRectangle;
					}
				}
				this.firstId.Clear();
				this.firstId = null;
			}
		}

		/// <summary>
		/// Height counterpart of PrintToolbox, admitting items allowed to resize vertically.
		/// </summary>
		internal void SortGroup(double logPosition)
		{
			if (this.HideDisk(false, true))
			{
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair in this.firstId)
				{
					PathManager key = keyValuePair.Key;
					bool[] array = (bool[])key.CopyTextFile;
					if (array[1])
					{
						global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle = new global::MivaFen.Graphics.PdfVisualRectangle(key.ExtractDisk.VisualRectangle);
						pdfVisualRectangle.Height = logPosition;
						key.ExtractDisk.VisualRectangle = pdfVisualRectangle;
					}
				}
				this.firstId.Clear();
				this.firstId = null;
			}
		}

		/// <summary>
		/// Sets the width to logPosition and the height to managerInitialized. HideDisk(true, true)
		/// admits items that allow either direction, so an item allowed only one direction has only
		/// that dimension changed.
		/// </summary>
		internal void ReplacePath(double logPosition, double managerInitialized)
		{
			if (this.HideDisk(true, true))
			{
				foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair in this.firstId)
				{
					PathManager key = keyValuePair.Key;
					bool[] array = (bool[])key.CopyTextFile;
					global::MivaFen.Graphics.PdfVisualRectangle pdfVisualRectangle = new global::MivaFen.Graphics.PdfVisualRectangle(key.ExtractDisk.VisualRectangle);
					if (array[0])
					{
						pdfVisualRectangle.Width = logPosition;
					}
					if (array[1])
					{
						pdfVisualRectangle.Height = managerInitialized;
					}
					key.ExtractDisk.VisualRectangle = pdfVisualRectangle;
				}
				this.firstId.Clear();
				this.firstId = null;
			}
		}

		/// <summary>
		/// Returns the live selection list, not a copy. Changes made through it skip the overlay
		/// and dataLength calls that ClonePartition and BatchBuild make.
		/// </summary>
		internal global::System.Collections.Generic.List<PathManager> DetachOptions
		{
			get
			{
				return this.lineSet;
			}
		}

		/// <summary>
		/// True while at least one item is selected.
		/// </summary>
		internal bool JoinNode
		{
			get
			{
				return this.lineSet.Count > 0;
			}
		}

		internal bool DisconnectDrive(PathManager logPosition)
		{
			return this.lineSet.Contains(logPosition);
		}

		/// <summary>
		/// Passes the annotation of every selected item to dataLength.LoadNetwork. UpdateStub calls
		/// this for the Delete key.
		/// </summary>
		private void FindStream()
		{
			// The list is copied first. If those calls change lineSet, enumerating the list
			// directly would throw InvalidOperationException.
			PathManager[] array = new PathManager[this.lineSet.Count];
			this.lineSet.CopyTo(array, 0);
			foreach (PathManager pathManager in array)
			{
				this.dataLength.LoadNetwork(pathManager.ExtractDisk);
			}
		}

		/// <summary>
		/// Adds the item to the selection when managerInitialized is true and removes it otherwise.
		/// All selected items share one dataAvailable, so an item from a different one first clears
		/// the whole selection through BatchBuild.
		/// </summary>
		internal void ClonePartition(PathManager logPosition, bool managerInitialized)
		{
			if (this.dataAvailable == null)
			{
				this.dataAvailable = logPosition.BatchBuild;
			}
			else if (this.dataAvailable != logPosition.BatchBuild)
			{
				this.BatchBuild();
				this.dataAvailable = logPosition.BatchBuild;
			}
			CommandSite commandSite = logPosition.QuoteProject as CommandSite;
			if (managerInitialized)
			{
				// Only an item added to an empty selection passes its RebuildOptions() value to
				// its overlay; later ones get 0. The previous current item, if its
				// RebuildOptions() is above 0, is reset and reopened with 0. So once a second item
				// joins, no overlay keeps a positive value.
				int num = (this.lineSet.Count <= 0) ? logPosition.RebuildOptions() : 0;
				commandSite.OpenEmulator(num, true);
				if (this.lineCollection != null && this.lineCollection.RebuildOptions() > 0)
				{
					(this.lineCollection.QuoteProject as CommandSite).AllocateBuilder();
					(this.lineCollection.QuoteProject as CommandSite).OpenEmulator(0, false);
				}
				this.lineSet.Add(logPosition);
				// The newest item becomes lineCollection, the item that the single-item resize
				// methods act on.
				this.lineCollection = logPosition;
				this.dataLength.ClearMemory(logPosition.ExtractDisk);
				return;
			}
			// Deselecting always resets the overlay. dataLength.EditDrive is called only if the
			// item was actually in the list.
			commandSite.AllocateBuilder();
			if (this.lineSet.Remove(logPosition))
			{
				this.dataLength.EditDrive(logPosition.ExtractDisk);
			}
			if (this.lineSet.Count == 0)
			{
				this.lineCollection = null;
				return;
			}
			if (this.lineCollection == logPosition)
			{
				// If the removed item was the current one, the last remaining item takes over.
				this.lineCollection = this.lineSet[this.lineSet.Count - 1];
			}
			// With one item left, its overlay is reopened with its own RebuildOptions() value,
			// replacing the 0 it got while other items were selected.
			if (this.lineSet.Count == 1)
			{
				(this.lineCollection.QuoteProject as CommandSite).AllocateBuilder();
				(this.lineCollection.QuoteProject as CommandSite).OpenEmulator(this.lineCollection.RebuildOptions(), false);
			}
		}

		/// <summary>
		/// Clears the whole selection. Each overlay is reset and dataLength.EditDrive receives each
		/// annotation, and only then is the list emptied and lineCollection cleared.
		/// </summary>
		internal void BatchBuild()
		{
			for (int i = 0; i < this.lineSet.Count; i++)
			{
				(this.lineSet[i].QuoteProject as CommandSite).AllocateBuilder();
				this.dataLength.EditDrive(this.lineSet[i].ExtractDisk);
			}
			this.lineSet.Clear();
			this.lineCollection = null;
		}

		/// <summary>
		/// Builds the move snapshot syncObjectList once per operation: the items that may move,
		/// each with its starting rectangle. It returns whether any item may move. While the
		/// snapshot exists it is reused unchanged, and callers set it to null to end the operation.
		/// </summary>
		internal bool ExtractDisk(global::System.Windows.Point logPosition)
		{
			if (this.syncObjectList == null)
			{
				this.syncObjectList = new global::System.Collections.Generic.Dictionary<PathManager, global::MivaFen.Graphics.PdfVisualRectangle>();
				foreach (PathManager pathManager in this.lineSet)
				{
					global::MivaFen.PdfPage page = this.dataAvailable.SplitSelection.Page;
					// The screen point is converted by dataAvailable.RebuildTextFile to page
					// visual coordinates and then to standard coordinates. The old and new
					// rectangles in the event args are the same, because nothing has moved yet.
					global::MivaFen.Graphics.PdfPoint pdfPoint = this.dataAvailable.RebuildTextFile(logPosition.X, logPosition.Y);
					global::MivaFen.Graphics.PdfPoint newStandardPoint = page.ConvertVisualPointToStandardPoint(pdfPoint);
					PdfVisualAnnotationMoveEventArgs pdfVisualAnnotationMoveEventArgs = new PdfVisualAnnotationMoveEventArgs(pathManager.ExtractDisk, logPosition, pdfPoint, newStandardPoint, pathManager.ExtractDisk.Annotation.VisualRectangle, pathManager.ExtractDisk.Annotation.VisualRectangle);
					this.dataLength.RebuildPackage(pdfVisualAnnotationMoveEventArgs);
					// The Allow flags are read back after dataLength.RebuildPackage has received
					// the args. An item with both directions denied is left out of the snapshot,
					// and its flags are not set.
					if (pdfVisualAnnotationMoveEventArgs.AllowHorizontalMove || pdfVisualAnnotationMoveEventArgs.AllowVerticalMove)
					{
						pathManager.CopyTextFile = new bool[]
						{
							pdfVisualAnnotationMoveEventArgs.AllowHorizontalMove,
							pdfVisualAnnotationMoveEventArgs.AllowVerticalMove
						};
						this.syncObjectList.Add(pathManager, pathManager.ExtractDisk.Annotation.VisualRectangle);
					}
				}
			}
			return this.syncObjectList.Count != 0;
		}

		/// <summary>
		/// Moves every snapshot item by one drag step: horizontally where flag 0 allows and
		/// vertically where flag 1 allows. ExtractDisk must have run first, because syncObjectList
		/// is enumerated directly. The step is added to uriHeader and messageEnabled before any
		/// clamping.
		/// </summary>
		internal void DetachReference(double logPosition, double managerInitialized)
		{
			this.uriHeader += logPosition;
			this.messageEnabled += managerInitialized;
			if (this.dataLength.RestrictAnnotationsToVisiblePageArea)
			{
				// When RestrictAnnotationsToVisiblePageArea is set, the step is narrowed item by
				// item so the boxes stay inside dataAvailable's QuoteProject. Example: an item at
				// left 10 with a step of −25 cuts the step to −10, and every item then moves by
				// −10, which keeps the group's shape.
				global::System.Collections.Generic.Dictionary<PathManager, global::MivaFen.Graphics.PdfVisualRectangle>.Enumerator enumerator2 = this.syncObjectList.GetEnumerator();
				while (enumerator2.MoveNext())
				{
					global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair = enumerator2.Current;
					double left = global::System.Windows.Controls.Canvas.GetLeft(keyValuePair.Key.QuoteProject);
					if (left + logPosition < 0.0)
					{
						logPosition = -left;
					}
					else if (left + keyValuePair.Key.QuoteProject.ActualWidth + logPosition > this.dataAvailable.QuoteProject.ActualWidth)
					{
						logPosition = this.dataAvailable.QuoteProject.ActualWidth - left - keyValuePair.Key.QuoteProject.ActualWidth;
					}
					double top = global::System.Windows.Controls.Canvas.GetTop(keyValuePair.Key.QuoteProject);
					if (top + managerInitialized < 0.0)
					{
						managerInitialized = -top;
					}
					else if (top + keyValuePair.Key.QuoteProject.ActualHeight + managerInitialized > this.dataAvailable.QuoteProject.ActualHeight)
					{
						managerInitialized = this.dataAvailable.QuoteProject.ActualHeight - top - keyValuePair.Key.QuoteProject.ActualHeight;
					}
				}
			}
			foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair2 in this.syncObjectList)
			{
				bool[] array = (bool[])keyValuePair2.Key.CopyTextFile;
				if (array[0])
				{
					// Only canvas positions change here. The annotation's rectangle is written
					// later, in SaveTemplate.
					global::System.Windows.Controls.Canvas.SetLeft(keyValuePair2.Key.QuoteProject, global::System.Windows.Controls.Canvas.GetLeft(keyValuePair2.Key.QuoteProject) + logPosition);
				}
				if (array[1])
				{
					global::System.Windows.Controls.Canvas.SetTop(keyValuePair2.Key.QuoteProject, global::System.Windows.Controls.Canvas.GetTop(keyValuePair2.Key.QuoteProject) + managerInitialized);
				}
			}
		}

		/// <summary>
		/// Ends a group drag. It writes each moved item's canvas position back into its annotation
		/// and reports each move. It then passes one record, holding the annotations' page indexes
		/// and starting rectangles, to dataLength.Document.FindPage. A drag whose totals stay
		/// within 0.1 on both axes writes nothing.
		/// </summary>
		internal void SaveTemplate(global::System.Windows.Point logPosition)
		{
			if (this.syncObjectList != null)
			{
				if (global::System.Math.Abs(this.uriHeader) > 0.1 || global::System.Math.Abs(this.messageEnabled) > 0.1)
				{
					foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair in this.syncObjectList)
					{
						global::MivaFen.Graphics.PdfVisualRectangle visualRectangle = keyValuePair.Key.ExtractDisk.Annotation.VisualRectangle;
						double left = global::System.Windows.Controls.Canvas.GetLeft(keyValuePair.Key.QuoteProject);
						double top = global::System.Windows.Controls.Canvas.GetTop(keyValuePair.Key.QuoteProject);
						// The canvas left and top are converted to page visual coordinates by
						// dataAvailable.QuoteProject.ResolveSelection. The width and height stay
						// those of the annotation.
						global::System.Windows.Point point = this.dataAvailable.QuoteProject.ResolveSelection(left, top);
						global::MivaFen.Graphics.PdfVisualRectangle visualRectangle2 = new global::MivaFen.Graphics.PdfVisualRectangle(point.X, point.Y, visualRectangle.Width, visualRectangle.Height);
						// The canvas position, passed through AdjustSizeWithScreenDpi, is also
						// stored on the item.
						keyValuePair.Key.RegisterDrive = this.dataLength.AdjustSizeWithScreenDpi(left);
						keyValuePair.Key.PrintToolbox = this.dataLength.AdjustSizeWithScreenDpi(top);
						global::MivaFen.Graphics.PdfStandardRectangle newStandardRectangle = keyValuePair.Key.ExtractDisk.Annotation.Page.ConvertVisualRectangleToStandardRectangle(visualRectangle2);
						// The annotation's Rect entry is replaced by an array of lower-left x,
						// lower-left y, upper-right x and upper-right y, the order PDF uses for
						// rectangles.
						keyValuePair.Key.ExtractDisk.Annotation.CosDictionary[global::MivaFen.Core.PdfNames.Rect] = new global::MivaFen.Core.Cos.PdfCosArray(new double[]
						{
							newStandardRectangle.LLX,
							newStandardRectangle.LLY,
							newStandardRectangle.URX,
							newStandardRectangle.URY
						});
						keyValuePair.Key.ExtractDisk.CleanContext(visualRectangle, visualRectangle2);
						global::MivaFen.PdfPage page = this.dataAvailable.SplitSelection.Page;
						global::MivaFen.Graphics.PdfPoint pdfPoint = this.dataAvailable.RebuildTextFile(logPosition.X, logPosition.Y);
						global::MivaFen.Graphics.PdfPoint newStandardPoint = page.ConvertVisualPointToStandardPoint(pdfPoint);
						// The move event gets the snapshot rectangle as the old one and the
						// annotation's updated rectangle as the new one.
						PdfVisualAnnotationMoveEventArgs pdfVisualAnnotationMoveEventArgs = new PdfVisualAnnotationMoveEventArgs(keyValuePair.Key.ExtractDisk, logPosition, pdfPoint, newStandardPoint, keyValuePair.Value, keyValuePair.Key.ExtractDisk.Annotation.VisualRectangle);
						this.dataLength.DisconnectActivity(pdfVisualAnnotationMoveEventArgs);
						// The direction flags are cleared once the item has been written.
						keyValuePair.Key.CopyTextFile = null;
					}
					global::System.Collections.Generic.Dictionary<global::MivaFen.View.Annotations.PdfVisualAnnotation, int> dictionary = new global::System.Collections.Generic.Dictionary<global::MivaFen.View.Annotations.PdfVisualAnnotation, int>();
					global::System.Collections.Generic.Dictionary<global::MivaFen.View.Annotations.PdfVisualAnnotation, global::MivaFen.Graphics.PdfVisualRectangle> dictionary2 = new global::System.Collections.Generic.Dictionary<global::MivaFen.View.Annotations.PdfVisualAnnotation, global::MivaFen.Graphics.PdfVisualRectangle>();
					foreach (global::System.Collections.Generic.KeyValuePair<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> keyValuePair2 in this.syncObjectList)
					{
						// Each index is the annotation's position in the page's VisualAnnotations.
						// It is stored alongside the annotation's rectangle from before the drag.
						int value = this.dataAvailable.SplitSelection.VisualAnnotations.IndexOf(keyValuePair2.Key.ExtractDisk);
						dictionary.Add(keyValuePair2.Key.ExtractDisk, value);
						dictionary2.Add(keyValuePair2.Key.ExtractDisk, keyValuePair2.Value);
					}
					FormLayout formLayout = new FormLayout(TreeNodeType.nextReason, dictionary, this.dataAvailable.SplitSelection, this.dataAvailable.SplitSelection.ProcessAssistant.Pages.IndexOf(this.dataAvailable.SplitSelection));
					formLayout.RegisterMemory = dictionary2;
					this.dataLength.Document.FindPage(formLayout, this.dataLength);
				}
			}
			// This reset runs in every case, including when no drag was in progress, so the next
			// drag starts from a fresh snapshot and zero totals.
			if (this.syncObjectList != null)
			{
				this.syncObjectList.Clear();
			}
			this.syncObjectList = null;
			this.uriHeader = 0.0;
			this.messageEnabled = 0.0;
		}

		/// <summary>
		/// Records a finished single-item resize in the same form SaveTemplate uses for moves. It
		/// uses TreeNodeType.nextHandler, the item's index in dataAvailable.QuoteCommand, and
		/// handlerPosition as the rectangle before the resize. handlerPosition must still hold that
		/// rectangle, so LoadNetwork calls this before clearing it.
		/// </summary>
		private void JoinFunction()
		{
			global::System.Collections.Generic.Dictionary<global::MivaFen.View.Annotations.PdfVisualAnnotation, int> dictionary = new global::System.Collections.Generic.Dictionary<global::MivaFen.View.Annotations.PdfVisualAnnotation, int>();
			dictionary.Add(this.lineCollection.ExtractDisk, this.dataAvailable.QuoteCommand.IndexOf(this.lineCollection));
			global::System.Collections.Generic.Dictionary<global::MivaFen.View.Annotations.PdfVisualAnnotation, global::MivaFen.Graphics.PdfVisualRectangle> dictionary2 = new global::System.Collections.Generic.Dictionary<global::MivaFen.View.Annotations.PdfVisualAnnotation, global::MivaFen.Graphics.PdfVisualRectangle>();
			dictionary2.Add(this.lineCollection.ExtractDisk, this.handlerPosition);
			FormLayout formLayout = new FormLayout(TreeNodeType.nextHandler, dictionary, this.dataAvailable.SplitSelection, this.dataAvailable.SplitSelection.ProcessAssistant.Pages.IndexOf(this.dataAvailable.SplitSelection));
			formLayout.RegisterMemory = dictionary2;
			this.dataLength.Document.FindPage(formLayout, this.dataLength);
		}

		/// <summary>
		/// When the current annotation's ReduceNode is set, turns a corner-drag step into one that
		/// keeps the ratio DetachReference between the horizontal and vertical change. pathHeader
		/// true requires both deltas to share a sign, and false requires opposite signs. If the
		/// signs do not match or either delta is zero, both come back as 0 and the step changes
		/// nothing.
		/// </summary>
		private void CopyTextFile(ref double logPosition, ref double managerInitialized, bool pathHeader)
		{
			if (this.lineCollection.ExtractDisk.ReduceNode)
			{
				double detachReference = this.lineCollection.DetachReference;
				int num = global::System.Math.Sign(logPosition);
				int num2 = global::System.Math.Sign(managerInitialized);
				double num3 = global::System.Math.Abs(logPosition);
				double num4 = global::System.Math.Abs(managerInitialized);
				logPosition = (managerInitialized = 0.0);
				bool flag = pathHeader ? (num == num2) : (num != num2);
				// The axis with the larger magnitude wins and the other is derived from it.
				// Example with ratio 2: steps 10 and 3 with equal signs turn the second into 10 /
				// 2 = 5. Steps 4 and 6 turn the first into 6 × 2 = 12.
				if (num3 != 0.0 && num4 != 0.0 && flag)
				{
					if (num3 > num4)
					{
						num4 = num3 / detachReference;
					}
					else
					{
						num3 = num4 * detachReference;
					}
					logPosition = (double)num * num3;
					managerInitialized = (double)num2 * num4;
				}
			}
		}

		/// <summary>
		/// Builds the resize snapshot firstId once per operation for the size-setting methods. An
		/// item is admitted if any requested direction is allowed after dataLength.DisconnectNode
		/// has seen the event args. Both of its flags are stored as given, even if it was admitted
		/// through only one.
		/// </summary>
		private bool HideDisk(bool logPosition, bool managerInitialized)
		{
			if (this.firstId == null)
			{
				this.firstId = new global::System.Collections.Generic.Dictionary<PathManager, global::MivaFen.Graphics.PdfVisualRectangle>();
				foreach (PathManager pathManager in this.lineSet)
				{
					// handlerPosition carries each rectangle into the event args and is set back
					// to null afterwards. DeploySelection treats a non-null handlerPosition as a
					// resize already under way.
					this.handlerPosition = pathManager.ExtractDisk.VisualRectangle;
					PdfVisualAnnotationResizeEventArgs pdfVisualAnnotationResizeEventArgs = new PdfVisualAnnotationResizeEventArgs(this.lineCollection.ExtractDisk, this.handlerPosition, this.handlerPosition);
					this.dataLength.DisconnectNode(pdfVisualAnnotationResizeEventArgs);
					if ((logPosition && pdfVisualAnnotationResizeEventArgs.AllowHorizontalResize) || (managerInitialized && pdfVisualAnnotationResizeEventArgs.AllowVerticalResize))
					{
						pathManager.CopyTextFile = new bool[]
						{
							pdfVisualAnnotationResizeEventArgs.AllowHorizontalResize,
							pdfVisualAnnotationResizeEventArgs.AllowVerticalResize
						};
						this.firstId.Add(pathManager, pathManager.ExtractDisk.Annotation.VisualRectangle);
					}
				}
				this.handlerPosition = null;
			}
			return this.firstId.Count != 0;
		}

		/// <summary>
		/// Starts a handle resize of the current item unless one is already under way. It keeps the
		/// starting rectangle in handlerPosition, asks dataLength.DisconnectNode which directions
		/// are allowed, stores them as the item's flags, and returns whether either is allowed.
		/// Once a resize has started, it returns true without asking again.
		/// </summary>
		private bool DeploySelection()
		{
			bool result = true;
			if (this.handlerPosition == null)
			{
				this.handlerPosition = this.lineCollection.ExtractDisk.VisualRectangle;
				PdfVisualAnnotationResizeEventArgs pdfVisualAnnotationResizeEventArgs = new PdfVisualAnnotationResizeEventArgs(this.lineCollection.ExtractDisk, this.handlerPosition, this.handlerPosition);
				this.dataLength.DisconnectNode(pdfVisualAnnotationResizeEventArgs);
				this.lineCollection.CopyTextFile = new bool[]
				{
					pdfVisualAnnotationResizeEventArgs.AllowHorizontalResize,
					pdfVisualAnnotationResizeEventArgs.AllowVerticalResize
				};
				result = (pdfVisualAnnotationResizeEventArgs.AllowHorizontalResize || pdfVisualAnnotationResizeEventArgs.AllowVerticalResize);
			}
			return result;
		}

		/// <summary>
		/// Ends a handle resize. It commits the current item's canvas position through
		/// ExitFunction, calls the item's SaveIcon for each index below CopyForm, and raises
		/// FindLine with the old and new rectangles. It then records the change through
		/// JoinFunction and clears handlerPosition so the next DeploySelection starts afresh.
		/// </summary>
		private void LoadNetwork(global::System.Windows.Point logPosition, DatabaseLoader managerInitialized)
		{
			double left = global::System.Windows.Controls.Canvas.GetLeft(this.lineCollection.QuoteProject);
			double top = global::System.Windows.Controls.Canvas.GetTop(this.lineCollection.QuoteProject);
			this.lineCollection.ExitFunction(left, top);
			this.lineCollection.QuoteProject.SelectSolution();
			for (int i = 0; i < this.lineCollection.CopyForm; i++)
			{
				this.lineCollection.SaveIcon(i);
			}
			PdfVisualAnnotationResizeEventArgs pdfVisualAnnotationResizeEventArgs = new PdfVisualAnnotationResizeEventArgs(this.lineCollection.ExtractDisk, this.handlerPosition, this.lineCollection.ExtractDisk.Annotation.VisualRectangle);
			this.dataLength.FindLine(pdfVisualAnnotationResizeEventArgs);
			this.JoinFunction();
			this.handlerPosition = null;
		}

		/// <summary>
		/// Moves the left edge by logPosition: the box shifts and the width shrinks by the same
		/// amount, so the right edge stays put. With the restriction on, the edge stops at 0 and
		/// the width cannot fall below 1. For example, width 50 and a step of 60 become a step of
		/// 49 and a width of 1.
		/// </summary>
		private void SaveIcon(double logPosition)
		{
			double left = global::System.Windows.Controls.Canvas.GetLeft(this.lineCollection.QuoteProject);
			if (this.dataLength.RestrictAnnotationsToVisiblePageArea)
			{
				if (left + logPosition < 0.0)
				{
					logPosition = -left;
				}
				else if (logPosition > this.lineCollection.QuoteProject.ActualWidth - 1.0)
				{
					logPosition = this.lineCollection.QuoteProject.ActualWidth - 1.0;
				}
			}
			global::System.Windows.Controls.Canvas.SetLeft(this.lineCollection.QuoteProject, left + logPosition);
			this.lineCollection.QuoteProject.Width -= logPosition;
		}

		/// <summary>
		/// Moves the right edge by changing only the width. With the restriction on, the width
		/// stays at least 1 and the right edge stays within dataAvailable's QuoteProject width. For
		/// example, width 30 and a step of −40 become a step of −29.
		/// </summary>
		private void ReduceServer(double logPosition)
		{
			double left = global::System.Windows.Controls.Canvas.GetLeft(this.lineCollection.QuoteProject);
			if (this.dataLength.RestrictAnnotationsToVisiblePageArea)
			{
				if (this.lineCollection.QuoteProject.ActualWidth + logPosition < 1.0)
				{
					logPosition = 1.0 - this.lineCollection.QuoteProject.ActualWidth;
				}
				else if (left + this.lineCollection.QuoteProject.ActualWidth + logPosition > this.dataAvailable.QuoteProject.ActualWidth)
				{
					logPosition = this.dataAvailable.QuoteProject.ActualWidth - left - this.lineCollection.QuoteProject.ActualWidth;
				}
			}
			this.lineCollection.QuoteProject.Width += logPosition;
		}

		/// <summary>
		/// Top-edge counterpart of SaveIcon: Top shifts and Height shrinks, with the same limits of
		/// 0 and a height of at least 1.
		/// </summary>
		private void ViewMenu(double logPosition)
		{
			double top = global::System.Windows.Controls.Canvas.GetTop(this.lineCollection.QuoteProject);
			if (this.dataLength.RestrictAnnotationsToVisiblePageArea)
			{
				if (top + logPosition < 0.0)
				{
					logPosition = -top;
				}
				else if (logPosition > this.lineCollection.QuoteProject.ActualHeight - 1.0)
				{
					logPosition = this.lineCollection.QuoteProject.ActualHeight - 1.0;
				}
			}
			global::System.Windows.Controls.Canvas.SetTop(this.lineCollection.QuoteProject, top + logPosition);
			this.lineCollection.QuoteProject.Height -= logPosition;
		}

		/// <summary>
		/// Bottom-edge counterpart of ReduceServer, limited by a height of 1 and by the container's
		/// ActualHeight.
		/// </summary>
		private void DisconnectAssistant(double logPosition)
		{
			double top = global::System.Windows.Controls.Canvas.GetTop(this.lineCollection.QuoteProject);
			if (this.dataLength.RestrictAnnotationsToVisiblePageArea)
			{
				if (this.lineCollection.QuoteProject.ActualHeight + logPosition < 1.0)
				{
					logPosition = 1.0 - this.lineCollection.QuoteProject.ActualHeight;
				}
				else if (top + this.lineCollection.QuoteProject.ActualHeight + logPosition > this.dataAvailable.QuoteProject.ActualHeight)
				{
					logPosition = this.dataAvailable.QuoteProject.ActualHeight - top - this.lineCollection.QuoteProject.ActualHeight;
				}
			}
			this.lineCollection.QuoteProject.Height += logPosition;
		}

		/// <summary>
		/// Resize handlers come in threes: a start method that calls DeploySelection, a delta
		/// method that moves edges, and an end method that calls LoadNetwork. This triple works the
		/// left and top edges together.
		/// </summary>
		internal void UpdateConnection(global::System.Windows.Point logPosition)
		{
			bool flag = this.DeploySelection();
		}

		/// <summary>
		/// Both the left and top edges grow with negative steps, so the ratio rule requires
		/// matching signs. Each edge moves only if its flag allows it.
		/// </summary>
		internal void GenerateXmlFile(double logPosition, double managerInitialized)
		{
			this.CopyTextFile(ref logPosition, ref managerInitialized, true);
			bool[] array = (bool[])this.lineCollection.CopyTextFile;
			if (array[0])
			{
				this.SaveIcon(logPosition);
			}
			if (array[1])
			{
				this.ViewMenu(managerInitialized);
			}
		}

		/// <summary>
		/// Ends the left-and-top resize.
		/// </summary>
		internal void ClearMemory(global::System.Windows.Point logPosition)
		{
			this.LoadNetwork(logPosition, DatabaseLoader.addressInstance);
		}

		/// <summary>
		/// Starts a top-edge resize.
		/// </summary>
		internal void EditDrive(global::System.Windows.Point logPosition)
		{
			bool flag = this.DeploySelection();
		}

		/// <summary>
		/// Moves only the top edge. The horizontal step is ignored.
		/// </summary>
		internal void LoadServer(double logPosition, double managerInitialized)
		{
			bool[] array = (bool[])this.lineCollection.CopyTextFile;
			if (array[1])
			{
				this.ViewMenu(managerInitialized);
			}
		}

		/// <summary>
		/// Ends the top-edge resize.
		/// </summary>
		internal void DisposeActivator(global::System.Windows.Point logPosition)
		{
			this.LoadNetwork(logPosition, DatabaseLoader.generatorDisposed);
		}

		/// <summary>
		/// Starts a resize of the right and top edges.
		/// </summary>
		internal void RemoveAssistant(global::System.Windows.Point logPosition)
		{
			bool flag = this.DeploySelection();
		}

		/// <summary>
		/// The right edge grows with a positive step and the top edge with a negative one, so the
		/// ratio rule requires opposite signs.
		/// </summary>
		internal void PublishDrive(double logPosition, double managerInitialized)
		{
			this.CopyTextFile(ref logPosition, ref managerInitialized, false);
			bool[] array = (bool[])this.lineCollection.CopyTextFile;
			if (array[0])
			{
				this.ReduceServer(logPosition);
			}
			if (array[1])
			{
				this.ViewMenu(managerInitialized);
			}
		}

		/// <summary>
		/// Ends the right-and-top resize.
		/// </summary>
		internal void RebuildPackage(global::System.Windows.Point logPosition)
		{
			this.LoadNetwork(logPosition, DatabaseLoader.filterMap);
		}

		/// <summary>
		/// Starts a right-edge resize.
		/// </summary>
		internal void DisconnectActivity(global::System.Windows.Point logPosition)
		{
			bool flag = this.DeploySelection();
		}

		/// <summary>
		/// Moves only the right edge. The vertical step is ignored.
		/// </summary>
		internal void DisconnectNode(double logPosition, double managerInitialized)
		{
			bool[] array = (bool[])this.lineCollection.CopyTextFile;
			if (array[0])
			{
				this.ReduceServer(logPosition);
			}
		}

		/// <summary>
		/// Ends the right-edge resize.
		/// </summary>
		internal void FindLine(global::System.Windows.Point logPosition)
		{
			this.LoadNetwork(logPosition, DatabaseLoader.lockMap);
		}

		/// <summary>
		/// Starts a resize of the right and bottom edges.
		/// </summary>
		internal void DisconnectSolution(global::System.Windows.Point logPosition)
		{
			bool flag = this.DeploySelection();
		}

		/// <summary>
		/// Both edges grow with positive steps, so the ratio rule requires matching signs.
		/// </summary>
		internal void DetachStore(double logPosition, double managerInitialized)
		{
			this.CopyTextFile(ref logPosition, ref managerInitialized, true);
			bool[] array = (bool[])this.lineCollection.CopyTextFile;
			if (array[0])
			{
				this.ReduceServer(logPosition);
			}
			if (array[1])
			{
				this.DisconnectAssistant(managerInitialized);
			}
		}

		/// <summary>
		/// Ends the right-and-bottom resize.
		/// </summary>
		internal void ViewForm(global::System.Windows.Point logPosition)
		{
			this.LoadNetwork(logPosition, DatabaseLoader.nextHandler);
		}

		/// <summary>
		/// Starts a bottom-edge resize.
		/// </summary>
		internal void ViewDatabase(global::System.Windows.Point logPosition)
		{
			bool flag = this.DeploySelection();
		}

		/// <summary>
		/// Moves only the bottom edge.
		/// </summary>
		internal void UnregisterIcon(double logPosition, double managerInitialized)
		{
			bool[] array = (bool[])this.lineCollection.CopyTextFile;
			if (array[1])
			{
				this.DisconnectAssistant(managerInitialized);
			}
		}

		/// <summary>
		/// Ends the bottom-edge resize.
		/// </summary>
		internal void ListQueue(global::System.Windows.Point logPosition)
		{
			this.LoadNetwork(logPosition, DatabaseLoader.nextPath);
		}

		/// <summary>
		/// Starts a resize of the left and bottom edges.
		/// </summary>
		internal void AttachStream(global::System.Windows.Point logPosition)
		{
			bool flag = this.DeploySelection();
		}

		/// <summary>
		/// The left edge grows with a negative step and the bottom edge with a positive one, hence
		/// opposite signs.
		/// </summary>
		internal void DeployMenuItem(double logPosition, double managerInitialized)
		{
			this.CopyTextFile(ref logPosition, ref managerInitialized, false);
			bool[] array = (bool[])this.lineCollection.CopyTextFile;
			if (array[0])
			{
				this.SaveIcon(logPosition);
			}
			if (array[1])
			{
				this.DisconnectAssistant(managerInitialized);
			}
		}

		/// <summary>
		/// Ends the left-and-bottom resize.
		/// </summary>
		internal void FreeRegistry(global::System.Windows.Point logPosition)
		{
			this.LoadNetwork(logPosition, DatabaseLoader.nextReason);
		}

		/// <summary>
		/// Starts a left-edge resize.
		/// </summary>
		internal void ReplaceClient(global::System.Windows.Point logPosition)
		{
			bool flag = this.DeploySelection();
		}

		/// <summary>
		/// Moves only the left edge.
		/// </summary>
		internal void AddReference(double logPosition, double managerInitialized)
		{
			bool[] array = (bool[])this.lineCollection.CopyTextFile;
			if (array[0])
			{
				this.SaveIcon(logPosition);
			}
		}

		/// <summary>
		/// Ends the left-edge resize.
		/// </summary>
		internal void CheckDockingPane(global::System.Windows.Point logPosition)
		{
			this.LoadNetwork(logPosition, DatabaseLoader.firstWindow);
		}

		/// <summary>
		/// Starts a resize like the other start methods. If any direction is allowed, it also sets
		/// every child of the current item's CommandSite to Hidden.
		/// </summary>
		internal void HideDrive(global::System.Windows.Point logPosition)
		{
			if (this.DeploySelection())
			{
				CommandSite commandSite = this.lineCollection.QuoteProject as CommandSite;
				for (int i = 0; i < commandSite.Children.Count; i++)
				{
					commandSite.Children[i].Visibility = global::System.Windows.Visibility.Hidden;
				}
			}
		}

		/// <summary>
		/// Sets to 0 whichever delta the current item's flags forbid, changing the values in place
		/// through the ref parameters. It does not move anything itself.
		/// </summary>
		internal void BuildDeployment(ref double logPosition, ref double managerInitialized)
		{
			bool[] array = (bool[])this.lineCollection.CopyTextFile;
			if (!array[0])
			{
				logPosition = 0.0;
			}
			if (!array[1])
			{
				managerInitialized = 0.0;
			}
		}

		/// <summary>
		/// Ends this gesture through LoadNetwork, as SortContext does.
		/// </summary>
		internal void ConnectPage(global::System.Windows.Point logPosition)
		{
			this.LoadNetwork(logPosition, DatabaseLoader.pathHeader);
		}

		/// <summary>
		/// Same steps as HideDrive: it starts the resize and hides the overlay's children when a
		/// direction is allowed.
		/// </summary>
		internal void DisconnectTextFile(global::System.Windows.Point logPosition)
		{
			if (this.DeploySelection())
			{
				CommandSite commandSite = this.lineCollection.QuoteProject as CommandSite;
				for (int i = 0; i < commandSite.Children.Count; i++)
				{
					commandSite.Children[i].Visibility = global::System.Windows.Visibility.Hidden;
				}
			}
		}

		internal void SortContext(global::System.Windows.Point logPosition)
		{
			this.LoadNetwork(logPosition, DatabaseLoader.pathHeader);
		}

		/// <summary>
		/// Home, End, Page Up (Key.Prior) and Page Down (Key.Next) return true and do nothing else
		/// here. Delete passes every selected annotation on through FindStream but still returns
		/// false, as any other key does.
		/// </summary>
		internal override bool UpdateStub(global::System.Windows.Input.KeyEventArgs logPosition)
		{
			bool result = false;
			switch (logPosition.Key)
			{
			case global::System.Windows.Input.Key.End:
			case global::System.Windows.Input.Key.Home:
			case global::System.Windows.Input.Key.Prior:
			case global::System.Windows.Input.Key.Next:
				result = true;
				break;
			case global::System.Windows.Input.Key.Delete:
				this.FindStream();
				break;
			}
			return result;
		}

		/// <summary>
		/// The answer comes entirely from caption.
		/// </summary>
		internal override bool QuoteCommand(global::System.Windows.Point logPosition, global::System.Windows.Input.MouseButton managerInitialized)
		{
			return this.caption.QuoteCommand(logPosition, managerInitialized);
		}

		internal override void SplitSelection(ConnectionEditor logPosition, global::System.Windows.Point managerInitialized, global::System.Windows.Point pathHeader, global::System.Windows.Input.MouseButton firstWindow)
		{
			// The base handler runs first, then caption.
			base.SplitSelection(logPosition, managerInitialized, pathHeader, firstWindow);
			this.caption.SplitSelection(logPosition, managerInitialized, pathHeader, firstWindow);
		}

		internal override void DeployBuilder(ConnectionEditor logPosition, global::System.Windows.Point managerInitialized, global::System.Windows.Point pathHeader, global::System.Windows.Input.MouseButton firstWindow)
		{
			base.DeployBuilder(logPosition, managerInitialized, pathHeader, firstWindow);
			this.caption.DeployBuilder(logPosition, managerInitialized, pathHeader, firstWindow);
		}

		/// <summary>
		/// Replaces the selection with what caption's rectangle covers. The selection is cleared
		/// first. caption.DisposeTemplate is read before caption.OpenEmulator runs, so the editor
		/// searched is the one in place before that call.
		/// </summary>
		internal override void OpenEmulator(ConnectionEditor logPosition, global::System.Windows.Point managerInitialized, global::System.Windows.Point pathHeader, global::System.Windows.Input.MouseButton firstWindow)
		{
			base.OpenEmulator(logPosition, managerInitialized, pathHeader, firstWindow);
			this.BatchBuild();
			ConnectionEditor disposeTemplate = this.caption.DisposeTemplate;
			this.caption.OpenEmulator(logPosition, managerInitialized, pathHeader, firstWindow);
			if (disposeTemplate != null)
			{
				global::System.Windows.Rect deletePane = this.caption.DeletePane;
				for (int i = 0; i < disposeTemplate.QuoteCommand.Count; i++)
				{
					if (disposeTemplate.QuoteCommand[i].ProcessRegistry(deletePane))
					{
						// Widget annotations are taken only when pathHandle is set and
						// ShowFormFields is on. Other annotations are taken only when pathHandle
						// is clear and ShowAnnotations is on. So one instance selects either form
						// fields or other annotations, never both.
						if ((disposeTemplate.QuoteCommand[i].ExtractDisk.Annotation.Type == global::MivaFen.Annotations.PdfAnnotationType.Widget && this.pathHandle && this.dataLength.ShowFormFields) || (disposeTemplate.QuoteCommand[i].ExtractDisk.Annotation.Type != global::MivaFen.Annotations.PdfAnnotationType.Widget && !this.pathHandle && this.dataLength.ShowAnnotations))
						{
							this.ClonePartition(disposeTemplate.QuoteCommand[i], true);
						}
					}
				}
			}
		}

		/// <summary>
		/// The base handler runs, then the whole selection is cleared.
		/// </summary>
		internal override void AllocateBuilder()
		{
			base.AllocateBuilder();
			this.BatchBuild();
		}

		/// <summary>
		/// Created with the view's AnnotationSelectionRectangleAppearance. Its DeletePane rectangle
		/// decides what OpenEmulator selects.
		/// </summary>
		private StreamScope caption;

		/// <summary>
		/// Chooses between widget annotations (true) and all other kinds (false) for rectangle
		/// selection.
		/// </summary>
		private bool pathHandle;

		/// <summary>
		/// Selected items in the order they were added. The last one takes over as current when the
		/// current item is removed.
		/// </summary>
		private global::System.Collections.Generic.List<PathManager> lineSet;

		/// <summary>
		/// Sum of the horizontal drag steps since the last SaveTemplate, taken before clamping.
		/// </summary>
		private double uriHeader;

		/// <summary>
		/// Sum of the vertical drag steps since the last SaveTemplate, taken before clamping.
		/// </summary>
		private double messageEnabled;

		/// <summary>
		/// Rectangle of the current item before the running handle resize. Null means no resize is
		/// under way.
		/// </summary>
		private global::MivaFen.Graphics.PdfVisualRectangle handlerPosition;

		/// <summary>
		/// Move snapshot mapping each item to its rectangle when the snapshot was taken. It is null
		/// between operations.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> syncObjectList;

		/// <summary>
		/// Resize snapshot used by PrintToolbox, SortGroup and ReplacePath. It is null between
		/// operations.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<PathManager, global::MivaFen.Graphics.PdfVisualRectangle> firstId;

		/// <summary>
		/// Orders items by ascending Top; JoinStream uses it.
		/// </summary>
		private class PluginEditor : global::System.Collections.Generic.IComparer<PathManager>
		{
			public int Compare(PathManager x, PathManager y)
			{
				int result;
				if (x.ExtractDisk.VisualRectangle.Top < y.ExtractDisk.VisualRectangle.Top)
				{
					result = -1;
				}
				else if (x.ExtractDisk.VisualRectangle.Top > y.ExtractDisk.VisualRectangle.Top)
				{
					result = 1;
				}
				else
				{
					result = 0;
				}
				return result;
			}
		}

		/// <summary>
		/// Orders items by ascending Left; RegisterDrive uses it.
		/// </summary>
		private class TemplateAttribute : global::System.Collections.Generic.IComparer<PathManager>
		{
			public int Compare(PathManager x, PathManager y)
			{
				int result;
				if (x.ExtractDisk.VisualRectangle.Left < y.ExtractDisk.VisualRectangle.Left)
				{
					result = -1;
				}
				else if (x.ExtractDisk.VisualRectangle.Left > y.ExtractDisk.VisualRectangle.Left)
				{
					result = 1;
				}
				else
				{
					result = 0;
				}
				return result;
			}
		}
	}
}
