/*
 * Builds and maintains the WPF visual for one document page: a bordered EditorContext holding the
 * page's ServerInfo items, with a markup layer and a search-results layer added after it so they
 * draw on top. ConnectPartition sizes and places everything from DPI-adjusted page metrics, while
 * CheckTeltanex only resizes. AllocateRegistry and ChangeProject convert between this element's
 * coordinates and page coordinates, which SelectionInfo uses to place highlights. Most lifecycle
 * overrides run the base helper on the page canvas and then repeat the call on every ServerInfo
 * child.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.View.Content;
using MivaFen.Graphics;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
	internal class PartitionEditor : QueueProvider
	{
		private Border border;

		private TextFileDesigner markupLayer;

		private SelectionInfo searchResultsLayer;

		private EditorContext pageCanvas;

		internal EditorContext RegisterTreeNode => pageCanvas;

		/// <summary>
		/// Counts the unbroken run of ImageProvider children at the front of the canvas; e.g.
		/// [ImageProvider, ImageProvider, ServerInfo] gives 2.
		/// </summary>
		internal int LoadMemory
		{
			get
			{
				int count = 0;
				while (count < pageCanvas.Children.Count && pageCanvas.Children[count] is ImageProvider)
				{
					count++;
				}
				return count;
			}
		}

		internal PartitionEditor(DialogSettings page)
			: base(page)
		{
			border = new Border();
			base.Children.Add(border);
			pageCanvas = new EditorContext(page);
			border.Child = pageCanvas;
			// Items are added in ShowTextFile order, which is also their drawing order.
			for (int i = 0; i < page.ShowTextFile.Count; i++)
			{
				ServerInfo item = page.ShowTextFile[i].RegisterContext();
				pageCanvas.Children.Add(item);
			}
			markupLayer = new TextFileDesigner(this);
			base.Children.Add(markupLayer);
			searchResultsLayer = new SelectionInfo(this);
			base.Children.Add(searchResultsLayer);
		}

		internal override void ConnectPartition()
		{
			DialogSettings dialogSettings = containerMap as DialogSettings;
			ConditionLayout layout = dialogSettings.GenerateRegistry;
			pageCanvas.Width = layout.AdjustSizeWithScreenDpi(dialogSettings.InsertMenuItem);
			pageCanvas.Height = layout.AdjustSizeWithScreenDpi(dialogSettings.CloneDeployment);
			// Shifted up-left by 1 and grown by 2 so the 1-pixel border sits outside the page
			// area; e.g. a 600x800 canvas at (50,40) gives a 602x802 element at (49,39), with the
			// canvas at (1,1) inside it.
			Canvas.SetLeft(this, layout.AdjustSizeWithScreenDpi(dialogSettings.DeployImage) - 1);
			Canvas.SetTop(this, layout.AdjustSizeWithScreenDpi(dialogSettings.RegisterComponent) - 1);
			base.Width = 2.0 + pageCanvas.Width;
			base.Height = 2.0 + pageCanvas.Height;
			base.Background = Brushes.White;
			border.Width = base.Width;
			border.Height = base.Height;
			border.BorderBrush = Brushes.Black;
			border.BorderThickness = new Thickness(1.0);
			Canvas.SetLeft(pageCanvas, 1.0);
			Canvas.SetTop(pageCanvas, 1.0);
			for (int i = 0; i < pageCanvas.Children.Count; i++)
			{
				if (pageCanvas.Children[i] is ServerInfo serverInfo)
				{
					serverInfo.ConnectPartition();
				}
			}
			// Reapplies the current search results so the highlights follow the new size.
			CleanForm((containerMap as DialogSettings).HideNode);
		}

		internal void CheckTeltanex()
		{
			DialogSettings dialogSettings = containerMap as DialogSettings;
			// Unlike ConnectPartition, this leaves position, brushes and border thickness as they
			// are.
			pageCanvas.Width = dialogSettings.GenerateRegistry.AdjustSizeWithScreenDpi(dialogSettings.InsertMenuItem);
			pageCanvas.Height = dialogSettings.GenerateRegistry.AdjustSizeWithScreenDpi(dialogSettings.CloneDeployment);
			base.Width = 2.0 + pageCanvas.Width;
			base.Height = 2.0 + pageCanvas.Height;
			border.Width = base.Width;
			border.Height = base.Height;
			for (int i = 0; i < pageCanvas.Children.Count; i++)
			{
				if (pageCanvas.Children[i] is ServerInfo serverInfo)
				{
					serverInfo.RegisterContext(true);
				}
			}
			CleanForm((containerMap as DialogSettings).HideNode);
		}

		internal override Point AllocateRegistry(double x, double y)
		{
			// Scales by the ratio of page size to element size; e.g. width 602 and page width 612
			// map x = 301 to 306. ChangeProject is the inverse.
			x = x / base.Width * (containerMap as DialogSettings).RegisterTreeNode.Page.Width;
			y = y / base.Height * (containerMap as DialogSettings).RegisterTreeNode.Page.Height;
			return new Point(x, y);
		}

		internal Point ChangeProject(double x, double y)
		{
			x = x / (containerMap as DialogSettings).RegisterTreeNode.Page.Width * base.Width;
			y = y / (containerMap as DialogSettings).RegisterTreeNode.Page.Height * base.Height;
			return new Point(x, y);
		}

		internal override void IncreaseEditor()
		{
			DialogSettings dialogSettings = containerMap as DialogSettings;
			// Old ServerInfo items are removed first so LoadMemory sees only the leading
			// ImageProvider run; new items are inserted right after that run, which keeps the
			// images underneath.
			ResolvePackage();
			int loadMemory = LoadMemory;
			for (int i = 0; i < dialogSettings.ShowTextFile.Count; i++)
			{
				ServerInfo item = dialogSettings.ShowTextFile[i].RegisterContext();
				pageCanvas.Children.Insert(loadMemory, item);
				loadMemory++;
			}
		}

		internal void ShowMenu(PdfTextMarkupAnnotationType markupType, PdfTextFragmentCollection fragments, int startFragmentIndex, int startGlyphIndex, int endFragmentIndex, int endGlyphIndex)
		{
			markupLayer.DeleteConnection(markupType, fragments, startFragmentIndex, startGlyphIndex, endFragmentIndex, endGlyphIndex);
		}

		internal void SaveDisk()
		{
			markupLayer.OrderAssistant();
		}

		internal void CleanForm(List<PdfVisualTextSearchResult> results)
		{
			searchResultsLayer.DeployPartition(results);
			// Forces a re-render after the highlight geometry is rebuilt.
			searchResultsLayer.InvalidateVisual();
		}

		internal void ReplaceCommand()
		{
			searchResultsLayer.DeleteBookmark();
		}

		internal void OrderResource(int first, int second, int third)
		{
			// Always passes 0 as the first argument to the container.
			containerMap.ReplaceFunction(0, first, second, third);
		}

		internal override void FreeBitmap(IEnumerable<AssistantOptions> items)
		{
			FreeBitmap(pageCanvas, items, 0);
		}

		internal override void SavePartition(Dictionary<long, AssistantOptions> items)
		{
			SavePartition(pageCanvas, items);
		}

		internal override void DisconnectProcess()
		{
			// The base helper runs before the per-item calls, as in QuoteIcon, JoinXmlFile and
			// ClearXmlFile.
			DisconnectProcess(pageCanvas);
			for (int i = 0; i < pageCanvas.Children.Count; i++)
			{
				if (pageCanvas.Children[i] is ServerInfo serverInfo)
				{
					serverInfo.DisconnectProcess();
				}
			}
		}

		internal override void IncreaseComponent()
		{
			IncreaseComponent(pageCanvas);
		}

		internal override void QuoteIcon()
		{
			QuoteIcon(pageCanvas);
			for (int i = 0; i < pageCanvas.Children.Count; i++)
			{
				if (pageCanvas.Children[i] is ServerInfo serverInfo)
				{
					serverInfo.QuoteIcon();
				}
			}
		}

		internal override void FormatMenu(Dictionary<long, AssistantOptions> items)
		{
			FormatMenu(pageCanvas, items);
		}

		internal override void JoinXmlFile()
		{
			JoinXmlFile(pageCanvas);
			for (int i = 0; i < pageCanvas.Children.Count; i++)
			{
				if (pageCanvas.Children[i] is ServerInfo serverInfo)
				{
					serverInfo.JoinXmlFile();
				}
			}
		}

		internal override void ClearXmlFile()
		{
			ClearXmlFile(pageCanvas);
			for (int i = 0; i < pageCanvas.Children.Count; i++)
			{
				if (pageCanvas.Children[i] is ServerInfo serverInfo)
				{
					serverInfo.ClearXmlFile();
				}
			}
		}

		internal override void TestDialog()
		{
			// Each ServerInfo is told before the canvas is emptied; afterwards both the canvas
			// children and reasonAvailable are empty.
			for (int i = 0; i < pageCanvas.Children.Count; i++)
			{
				if (pageCanvas.Children[i] is ServerInfo serverInfo)
				{
					serverInfo.TestDialog();
				}
			}
			pageCanvas.Children.Clear();
			reasonAvailable.Clear();
		}

		internal void ResolvePackage()
		{
			// Walks backwards so RemoveAt does not shift indices not yet visited; children that
			// are not ServerInfo, such as ImageProvider items, stay.
			for (int i = pageCanvas.Children.Count - 1; i >= 0; i--)
			{
				if (pageCanvas.Children[i] is ServerInfo)
				{
					pageCanvas.Children.RemoveAt(i);
				}
			}
		}
	}
}
