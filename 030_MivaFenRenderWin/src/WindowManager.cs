#if NETFX40 || NET20 || NET40
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace MivaFen.Render.Win
{
	internal class WindowManager
	{
		protected PdfRenderNode userDataCollection;
		protected PdfRenderNode lastManager;

		internal WindowManager()
		{
			userDataCollection = new PdfRenderNode(PdfRenderCommand.None);
			userDataCollection.CTM = new PdfMatrix();
			lastManager = userDataCollection;
		}

		internal PdfRenderNode SelectToolbar
		{
			get
			{
				return userDataCollection;
			}
			set
			{
				userDataCollection = value;
			}
		}

		internal PdfRenderNode SortBookmark
		{
			get
			{
				return lastManager;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ConnectMemory(PdfRenderingGraphicsState lastFont)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ChangePlugin(PdfRenderingGraphicsState lastFont)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EditDatabase(PdfRenderingGraphicsState lastFont)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisposeSymbol(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath, bool wrapperCount)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UpdateTemplate(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath, PdfFillMode wrapperCount, bool propStoreHeader)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SearchMenu(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath, PdfFillMode wrapperCount, bool propStoreHeader)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FindSolution(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath, PdfFillMode wrapperCount, bool propStoreHeader)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RemoveAssistant(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DeployEmulator()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RegisterGroup(GraphicShading lastFont, PdfRenderingGraphicsState lastPath, bool wrapperCount, bool propStoreHeader)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void PrintToolbar(GraphicImage lastFont, PdfRenderingGraphicsState lastPath)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SortSolution(GraphicImage lastFont, PdfRenderingGraphicsState lastPath)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AttachStream(GraphicPattern lastFont, PdfRenderingGraphicsState lastPath)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SortControl(GraphicPattern lastFont)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ListComponent(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath, PdfMatrix wrapperCount, bool propStoreHeader)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AttachSolution(double[] lastFont, PdfRenderingGraphicsState lastPath)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ReplaceStream(PdfRenderingGraphicsState lastFont)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EnableTemplate(PdfRenderingGraphicsState lastFont)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DeleteOptions(double[] lastFont, PdfRenderingGraphicsState lastPath)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CleanDialog(PdfRenderingGraphicsState lastFont)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisconnectPartition(double[] lastFont, double[] lastPath, PdfRenderingGraphicsState wrapperCount, PdfTransparencyGroup propStoreHeader)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void LoadOptions(PdfRenderingGraphicsState lastFont, PdfTransparencyGroup lastPath)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void InsertComponent()
		{
		}
	}
}

#endif
