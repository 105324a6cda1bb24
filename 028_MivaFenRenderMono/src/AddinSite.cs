/*
 * Keeps a singly linked chain of PdfRenderNode objects through a head and a tail reference, and
 * declares virtual hooks that take graphics state, paths, shadings, images, patterns and
 * transparency groups. In this class every hook is empty, so calling one records nothing.
 * ProjectFactory overrides the hooks to build a node and link it after the tail. Head and tail
 * both start at one sentinel node, so anything walking the chain from the head meets the sentinel
 * first.
 */
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Subclasses use the two node fields directly, while the properties below give other code in
	/// the assembly read access and replacement of the head.
	/// </summary>
	internal class AddinSite
	{
		/// <summary>
		/// First node of the chain. After construction it is the sentinel whose command is None.
		/// </summary>
		protected PdfRenderNode lockHandle;
		/// <summary>
		/// Last node of the chain, after which the next recorded node is linked. It equals
		/// lockHandle while nothing has been appended.
		/// </summary>
		protected PdfRenderNode nextWrapper;

		/// <summary>
		/// Builds the one-node chain, which a subclass constructor may replace.
		/// </summary>
		internal AddinSite()
		{
			this.lockHandle = new PdfRenderNode(PdfRenderCommand.None);
			// The sentinel gets a matrix built with no arguments, so the head carries a CTM of its
			// own.
			this.lockHandle.CTM = new PdfMatrix();
			// Head and tail sharing the sentinel is what marks the chain as empty.
			this.nextWrapper = lockHandle;
		}

		/// <summary>
		/// Reads or replaces the head of the chain.
		/// </summary>
		internal PdfRenderNode SplitProcess
		{
			get
			{
				return lockHandle;
			}
			set
			{
				// Only the head changes here and SortFile keeps returning the earlier tail, so
				// nodes appended later are reachable from a new head only if that head already
				// leads to that tail.
				this.lockHandle = value;
			}
		}

		/// <summary>
		/// Read-only view of the tail: the last node recorded so far, or the sentinel if nothing
		/// has been recorded.
		/// </summary>
		internal PdfRenderNode SortFile
		{
			get
			{
				return nextWrapper;
			}
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CloneView(PdfRenderingGraphicsState rootPath)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void NavigateImage(PdfRenderingGraphicsState rootPath)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SearchBitmap(PdfRenderingGraphicsState rootPath)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AllocateProject(ExtensibleGraphicPath rootPath, PdfRenderingGraphicsState captionCollection, bool addressHeader)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ReplacePane(ExtensibleGraphicPath rootPath, PdfRenderingGraphicsState captionCollection, PdfFillMode addressHeader, bool lockHandle)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void IncreaseToolbox(ExtensibleGraphicPath rootPath, PdfRenderingGraphicsState captionCollection, PdfFillMode addressHeader, bool lockHandle)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ConnectDrive(ExtensibleGraphicPath rootPath, PdfRenderingGraphicsState captionCollection, PdfFillMode addressHeader, bool lockHandle)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ShowBuilder(ExtensibleGraphicPath rootPath, PdfRenderingGraphicsState captionCollection)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ProcessSymbol()
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EnableDirectory(GraphicShading rootPath, PdfRenderingGraphicsState captionCollection, bool addressHeader, bool lockHandle)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ViewOutline(GraphicImage rootPath, PdfRenderingGraphicsState captionCollection)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DeleteActivator(GraphicImage rootPath, PdfRenderingGraphicsState captionCollection)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ReduceReference(GraphicPattern rootPath, PdfRenderingGraphicsState captionCollection)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void PrintFile(GraphicPattern rootPath)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UpdateNetwork(ExtensibleGraphicPath rootPath, PdfRenderingGraphicsState captionCollection, PdfMatrix addressHeader, bool lockHandle)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void InsertTeltanex(double[] rootPath, PdfRenderingGraphicsState captionCollection)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DeleteConfig(PdfRenderingGraphicsState rootPath)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FormatSymbol(PdfRenderingGraphicsState rootPath)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisconnectPartition(double[] rootPath, PdfRenderingGraphicsState captionCollection)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UpdateDirectory(PdfRenderingGraphicsState rootPath)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisposeNetwork(double[] rootPath, double[] captionCollection, PdfRenderingGraphicsState addressHeader, PdfTransparencyGroup lockHandle)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CleanIcon(PdfRenderingGraphicsState rootPath, PdfTransparencyGroup captionCollection)
		{
		}

		//empty implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void PrintQueue()
		{
		}
	}
}
