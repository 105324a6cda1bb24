/*
 * Runs the batch pipeline that turns requested tiles into rendered ones. QuotePage asks the
 * FileTree cache for each tile and collects those that still need drawing. It then computes their
 * joint pixel bounds, sizes a shared int buffer, picks the render list for the page or annotation,
 * and passes a numbered ConnectionList to the FileHelper. The helper's events come back through
 * ExitNode, TestStream and RegisterDialog, which reset the tile flags, notify the owner, return
 * finished tiles to the cache and refresh the view.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Win;
using MivaFen.Rendering.Win;

namespace MivaFen.View.Win
{
	internal class DockingPaneFactory : IDisposable
	{
		/// <summary>
		/// Sequence number stamped on each batch; it is incremented once per ConnectionList.
		/// </summary>
		private uint valuesCount;

		private PdfDocumentView handlerCollection;

		private FileHelper userDataLength;

		/// <summary>
		/// Shared pixel buffer, kept between batches and grown by IncreaseTemplate.
		/// </summary>
		private int[] keywordsID;

		private FileTree lastCaption;

		internal PdfDocumentView FormatNetwork => handlerCollection;

		internal FileTree AttachStream => lastCaption;

		internal IGraphicRendererFactory EditOptions
		{
			get
			{
				return userDataLength.ShowPage;
			}
			set
			{
				userDataLength.ShowPage = value;
			}
		}

		internal bool JoinPage => userDataLength.QuoteMethod;

		/// <summary>
		/// Wires three helper events to this object's handlers; the batch counter starts at zero.
		/// </summary>
		internal DockingPaneFactory(PdfDocumentView valuesCount)
		{
			handlerCollection = valuesCount;
			lastCaption = new FileTree();
			userDataLength = new FileHelper(this);
			userDataLength.variableToken += ExitNode;
			userDataLength.uriCount += TestStream;
			userDataLength.nodeInitialized += RegisterDialog;
			this.valuesCount = 0u;
		}

		/// <summary>
		/// Returns a new dictionary of the tiles to display. Tiles that need rendering are keyed by
		/// their possibly recycled key, and all others keep their incoming key. A tile goes into
		/// the batch only when the BitmapTable's ClearPath returns false for it. Tiles that need
		/// rendering but pass ClearPath are still keyed under their new key and are not rendered
		/// again here.
		/// </summary>
		internal Dictionary<long, ComponentAttribute> QuotePage(Dictionary<long, ComponentAttribute> valuesCount, BitmapTable handlerCollection, int userDataLength, double keywordsID, double lastCaption)
		{
			Dictionary<long, ComponentAttribute> updated = new Dictionary<long, ComponentAttribute>();
			List<ComponentAttribute> pending = new List<ComponentAttribute>();
			using (Dictionary<long, ComponentAttribute>.Enumerator enumerator = valuesCount.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<long, ComponentAttribute> current = enumerator.Current;
					ComponentAttribute componentAttribute = this.lastCaption.JoinPage(current.Value);
					if (componentAttribute.ChangePlugin)
					{
						if (!handlerCollection.ClearPath(current.Value))
						{
							pending.Add(componentAttribute);
							componentAttribute.ExitEditor();
							handlerCollection.DisposePackage(componentAttribute);
						}
						updated.Add(componentAttribute.NavigateComponent, componentAttribute);
					}
					else
					{
						updated.Add(current.Key, componentAttribute);
					}
				}
			}
			// The first pending tile's owner decides the source for the whole batch, so every tile
			// in one call is expected to share an owner type.
			if (pending.Count > 0)
			{
				ProcessTree processTree = pending[0].RemoveXmlFile as ProcessTree;
				if (processTree != null)
				{
					processTree.PrintNetwork();
				}
				int[] bounds = AttachBuilder(pending);
				PackageStack packageStack = null;
				PdfRenderList renderList = null;
				if (processTree != null)
				{
					packageStack = this.handlerCollection.Document.AttachBuilder(this.handlerCollection, processTree.UncheckSolution.Page);
					renderList = packageStack.CloseProject;
				}
				else
				{
					MenuSite menuSite = pending[0].RemoveXmlFile as MenuSite;
					PdfPage page = menuSite.OpenBookmark.VisualPage.Page;
					PdfAnnotation annotation = menuSite.OpenBookmark.Annotation;
					int annotationIndex = page.Annotations.IndexOf(annotation);
					// The OpenBookmark flag requests a fresh annotation-level build; it is cleared
					// straight away so the next batch for this annotation falls back to the page's
					// stack.
					if (menuSite.OpenBookmark.NavigateComponent)
					{
						packageStack = this.handlerCollection.Document.IncreaseTemplate(this.handlerCollection, annotation);
						menuSite.OpenBookmark.NavigateComponent = false;
					}
					else
					{
						packageStack = this.handlerCollection.Document.AttachBuilder(this.handlerCollection, page);
					}
					// Render lists are stored in pairs per annotation, so index 2 * i + 0 is the
					// normal list and 2 * i + 1 is the mouse-down list, matching the layout
					// PathScope fills; the int argument selects the slot.
					renderList = packageStack.FormatNetwork[2 * annotationIndex + userDataLength];
				}
				this.keywordsID = IncreaseTemplate(bounds);
				ConnectionList connectionList = new ConnectionList(this.handlerCollection.FindDisk, pending, bounds, keywordsID, lastCaption, packageStack, renderList, this.keywordsID);
				connectionList.QuoteMethod = userDataLength;
				connectionList.ClearDirectory = this.valuesCount++;
				this.userDataLength.ResolveSelection(connectionList, new PdfDocumentView.ImageScope(this.handlerCollection.IncreaseServer, this.handlerCollection.Zoom, this.handlerCollection.TestNetwork, this.handlerCollection.ProcessActivator));
			}
			return updated;
		}

		/// <summary>
		/// Handler for a finished batch: notifies the owner of all tiles in the batch, then offers
		/// each tile back to the cache.
		/// </summary>
		private void TestStream(object valuesCount)
		{
			ConnectionList connectionList = (ConnectionList)valuesCount;
			connectionList.RegisterDialog[0].RemoveXmlFile.ListActivity(connectionList.RegisterDialog, connectionList.QuoteMethod);
			lastCaption.AttachStream(connectionList.RegisterDialog);
		}

		/// <summary>
		/// Handler that clears both the needs-render and in-flight flags on every tile in the batch
		/// before notifying the owner, so FileTree will accept these tiles afterwards.
		/// </summary>
		private void ExitNode(object valuesCount)
		{
			ConnectionList connectionList = (ConnectionList)valuesCount;
			using (List<ComponentAttribute>.Enumerator enumerator = connectionList.RegisterDialog.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ComponentAttribute current = enumerator.Current;
					current.ChangePlugin = false;
					current.AllocateActivator = false;
				}
			}
			connectionList.RegisterDialog[0].RemoveXmlFile.ExitToolbox(connectionList.RegisterDialog, true, connectionList.QuoteMethod, handlerCollection.DisableMenu);
		}

		private void RegisterDialog(object valuesCount)
		{
			handlerCollection.ProcessClient();
		}

		/// <summary>
		/// Marks every cached tile whose 24-bit field in bits 32-55 equals the value as needing
		/// rendering again.
		/// </summary>
		internal void ClearDirectory(int valuesCount)
		{
			lastCaption.QuotePage(valuesCount);
		}

		internal void DisconnectImage()
		{
			lastCaption.TestStream();
		}

		/// <summary>
		/// Returns {minX, minY, maxX, maxY} in pixels, where max is the origin plus the size. For
		/// example, tiles at x 0 and 512 with widths 512 and 300 give minX 0 and maxX 812. An empty
		/// list would return the int extremes, but QuotePage only calls this with at least one
		/// tile.
		/// </summary>
		private int[] AttachBuilder(List<ComponentAttribute> valuesCount)
		{
			int minX = int.MaxValue;
			int minY = int.MaxValue;
			int maxX = int.MinValue;
			int maxY = int.MinValue;
			using (List<ComponentAttribute>.Enumerator enumerator = valuesCount.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ComponentAttribute current = enumerator.Current;
					if (current.ListTextFile < minX)
					{
						minX = current.ListTextFile;
					}
					if (current.FreeSelection < minY)
					{
						minY = current.FreeSelection;
					}
					if (current.ListTextFile + current.SearchConfig > maxX)
					{
						maxX = current.ListTextFile + current.SearchConfig;
					}
					if (current.FreeSelection + current.EnableDevice > maxY)
					{
						maxY = current.FreeSelection + current.EnableDevice;
					}
				}
			}
			return new int[4]
			{
				minX,
				minY,
				maxX,
				maxY
			};
		}

		/// <summary>
		/// Reuses the shared buffer when it holds at least width * height ints; otherwise it
		/// allocates one with 256 spare on each dimension. For example, bounds 812 x 512 allocate
		/// 1068 * 768 = 820,224 ints.
		/// </summary>
		internal int[] IncreaseTemplate(int[] valuesCount)
		{
			int width = valuesCount[2] - valuesCount[0];
			int height = valuesCount[3] - valuesCount[1];
			if (keywordsID == null || keywordsID.Length < width * height)
			{
				keywordsID = new int[(width + 256) * (height + 256)];
			}
			return keywordsID;
		}

		/// <summary>
		/// Blocks until the helper signals the handle from ClearTemplate, so no batch is still
		/// using the cache when it is disposed below.
		/// </summary>
		public void Dispose()
		{
			ManualResetEventSlim handle = new ManualResetEventSlim(false);
			userDataLength.ClearTemplate(handle);
			handle.Wait();
			handle.Dispose();
			userDataLength.variableToken -= ExitNode;
			userDataLength.uriCount -= TestStream;
			userDataLength = null;
			lastCaption.Dispose();
		}
	}
}
