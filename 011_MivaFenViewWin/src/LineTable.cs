/*
 * A base layout: a rectangle with position (colorToken, nodeSet) and size (variableLength,
 * keywordsSet), used for overlap and hit tests. It also holds an array of page caches keyed by
 * long, and DeployBuilder picks the slot that HidePartition inspects (0 here). Virtual members
 * have empty or constant defaults for derived layouts to replace. Dispose disposes every cached
 * page once.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MivaFen.View.Win
{
	internal class LineTable : IDisposable
	{
		protected bool reasonSet;

		protected bool wrapperSet;

		protected int queryID;
		protected bool containerHeader;
		protected MenuItemManager valuesSet;
		protected Dictionary<long, ProjectContext>[] dataPosition;
		protected ProcessProvider messageMap;

		protected int colorToken;

		protected int nodeSet;

		protected int variableLength;

		protected int keywordsSet;

		protected int containerToken;

		protected int session;

		protected int versionList;

		internal LineTable()
		{
			this.versionList = 0;
			wrapperSet = false;
			messageMap = new ProcessProvider();
			containerHeader = true;
			// This is a virtual call from the constructor, so an override runs before a derived
			// constructor's body.
			DetachCondition();
		}

		internal bool AddAction
		{
			get
			{
				return wrapperSet;
			}
		}


		internal int HideCommand
		{
			get
			{
				return queryID;
			}
		}


		internal bool RebuildImage
		{
			get
			{
				return containerHeader;
			}
			set
			{
				containerHeader = value;
			}
		}


		internal MenuItemManager ConnectClient
		{
			get
			{
				return valuesSet;
			}
			set
			{
				valuesSet = value;
			}
		}


		internal ProcessProvider DisconnectTemplate
		{
			get
			{
				return messageMap;
			}
		}

		/// <summary>
		/// True when no page in the current slot has AttachPage set; an empty slot also gives true.
		/// </summary>
		internal bool HidePartition
		{
			get
			{
				bool retval = true;
				int index = DeployBuilder();
				foreach (var cacheItem in dataPosition[index])
				{
					retval &= !cacheItem.Value.AttachPage;
				}
				return retval;
			}
		}

		internal int HideStore
		{
			get
			{
				return colorToken;
			}
			set
			{
				colorToken = value;
			}
		}

		internal int DeletePane
		{
			get
			{
				return nodeSet;
			}
			set
			{
				nodeSet = value;
			}
		}

		internal int UncheckSolution
		{
			get
			{
				return variableLength;
			}
			set
			{
				variableLength = value;
			}
		}

		internal int OpenTextFile
		{
			get
			{
				return keywordsSet;
			}
			set
			{
				keywordsSet = value;
			}
		}

		internal int ResolvePackage
		{
			get
			{
				return containerToken;
			}
		}

		internal int UpdateMenu
		{
			get
			{
				return session;
			}
		}

		internal virtual PdfStandardRectangle LoadPartition
		{
			get
			{
				return null;
			}
		}

		internal virtual int ShowDockingPane
		{
			get
			{
				return 0;
			}
		}

		internal int ConnectFile
		{
			get
			{
				return versionList;
			}
			set
			{
				versionList = value;
			}
		}

		internal virtual int DisposeFile
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// The low sides use strict &lt;. With x 0 and width 10 against areaX 10, the test 10 &lt;
		/// 10 is false, so touching edges count as overlap. An x equal to areaX + areaWidth does
		/// not overlap.
		/// </summary>
		internal static bool ExtractOptions(int x, int y, int width, int height,
			int areaX, int areaY, int areaWidth, int areaHeight)
		{
			return !(x + width < areaX ||
					 y + height < areaY ||
					 y >= areaY + areaHeight ||
					 x >= areaX + areaWidth);
		}

		internal virtual bool ExtractOptions(int areaWidth, int areaHeight)
		{
			return ExtractOptions(colorToken, nodeSet, variableLength, keywordsSet, 0, 0, areaWidth, areaHeight);
		}

		internal virtual void QuoteWindow(System.Drawing.Graphics graphics)
		{
		}

		internal virtual void FreeDatabase(IEnumerable<ProjectContext> pages, bool redraw, int pageIndex,
			object state)
		{
		}

		/// <summary>
		/// Marks every page with AttachPage before FormatMethod runs with redraw false.
		/// </summary>
		internal void ExtractProcess(List<ProjectContext> pages, int index)
		{
			for (int i = 0; i < pages.Count; i++)
			{
				pages[i].AttachPage = true;
			}

			FormatMethod(pages, false, index);
		}

		protected virtual void DetachCondition()
		{
			dataPosition = new Dictionary<long, ProjectContext>[1];
			dataPosition[0] = new Dictionary<long, ProjectContext>();
		}

		internal virtual int DeployBuilder()
		{
			return 0;
		}

		internal virtual void FindFunction(int index, double scale)
		{
		}

		internal virtual void GenerateResource(int x, int y, int width, int height)
		{
		}

		/// <summary>
		/// Hands each cached page of the slot to the pane's IncreaseStream, then empties the slot.
		/// valuesSet must be set and its TileManager must be a PaneScope, or the cast throws.
		/// </summary>
		internal virtual void InsertConnection(int index)
		{
			foreach (var cacheCouple in dataPosition[index])
			{
				((PaneScope)valuesSet.TileManager).IncreaseStream.ProcessResource(cacheCouple.Value);
			}
			dataPosition[index].Clear();
			messageMap.InsertOutline(index);
		}

		/// <summary>
		/// Offsets the page by the layout position and tests it against an area at the origin.
		/// InsertBookmark and ClearTemplate serve as width and height.
		/// </summary>
		internal virtual bool BatchBuildMemory(ProjectContext page, int areaWidth, int areaHeight)
		{
			return ExtractOptions(page.NavigateView + colorToken, page.PrintMenu + nodeSet,
				page.InsertBookmark, page.ClearTemplate, 0, 0, areaWidth, areaHeight);
		}

		/// <summary>
		/// A half-open test: with colorToken 10 and variableLength 5, x values from 10 to 14 hit.
		/// </summary>
		internal virtual bool CleanTreeNode(int x, int y)
		{
			return x >= colorToken &&
				x < colorToken + variableLength &&
				y >= nodeSet &&
				y < nodeSet + keywordsSet;
		}

		protected virtual void FormatMethod(IEnumerable<ProjectContext> pages, bool redraw, int index)
		{
		}

		/// <summary>
		/// reasonSet makes this run once; every page in every slot is disposed and each slot is
		/// cleared.
		/// </summary>
		protected virtual void DeployReference(bool disposing)
		{
			if (!this.reasonSet)
			{
				foreach (var cacheSet in dataPosition)
				{
					foreach (var cacheItem in cacheSet)
					{
						cacheItem.Value.Dispose();
					}
					cacheSet.Clear();
				}
			}
			this.reasonSet = true;
		}

		public void Dispose()
		{
			DeployReference(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
