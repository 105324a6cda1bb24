/*
 * Acts as a callback sink that does nothing by default: every drawing callback is an empty
 * virtual, so a subclass overrides only the events it handles and the rest are ignored. It owns
 * one render node that subclasses reuse for every command. The constructor creates that node with
 * command None and a fresh matrix, and keeps a second reference to it. DialogManager leaves
 * ListAddin, RemoveTemplate, RegisterImage and InsertOutline as no-ops.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DirectoryQueue
	{
		/// <summary>
		/// The current node: subclasses overwrite its command and fields for each event. Through
		/// DeleteBookmark, outside code can read or replace it.
		/// </summary>
		protected PdfRenderNode versionSet;

		/// <summary>
		/// Points to the node created in the constructor and keeps doing so even after versionSet
		/// is replaced, for example by DialogManager.ClearConfig.
		/// </summary>
		protected PdfRenderNode valuesLength;

		internal PdfRenderNode DeleteBookmark
		{
			get
			{
				return versionSet;
			}
			set
			{
				versionSet = value;
			}
		}

		/// <summary>
		/// Read-only, unlike DeleteBookmark, so the initial node cannot be swapped from outside.
		/// </summary>
		internal PdfRenderNode GenerateDeployment
		{
			get
			{
				return valuesLength;
			}
		}

		internal DirectoryQueue()
		{
			versionSet = new PdfRenderNode(PdfRenderCommand.None);
			// Setting the matrix here guarantees a non-null CTM when subclasses call
			// CTM.UpdateFrom on this node.
			versionSet.CTM = new PdfMatrix();
			valuesLength = versionSet;
		}

		/// <summary>
		/// Calling any of these on a plain instance has no effect.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void OpenPlugin(PdfRenderingGraphicsState activeValues)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void ReplaceToolbar(PdfRenderingGraphicsState activeValues)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void OpenContext(PdfRenderingGraphicsState activeValues)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void RemoveDirectory(ExtensibleGraphicPath activeValues, PdfRenderingGraphicsState urlDisposed, bool keywordsMap)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void ShowActivity(ExtensibleGraphicPath activeValues, PdfRenderingGraphicsState urlDisposed, PdfFillMode keywordsMap, bool versionSet)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void ListAddin(ExtensibleGraphicPath activeValues, PdfRenderingGraphicsState urlDisposed, PdfFillMode keywordsMap, bool versionSet)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void FindXmlFile(ExtensibleGraphicPath activeValues, PdfRenderingGraphicsState urlDisposed, PdfFillMode keywordsMap, bool versionSet)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void ExtractImage(ExtensibleGraphicPath activeValues, PdfRenderingGraphicsState urlDisposed)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void RemoveTemplate()
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void JoinVector(GraphicShading activeValues, PdfRenderingGraphicsState urlDisposed, bool keywordsMap, bool versionSet)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void EditIcon(GraphicImage activeValues, PdfRenderingGraphicsState urlDisposed)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void PublishTreeNode(GraphicImage activeValues, PdfRenderingGraphicsState urlDisposed)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void ExtractDeployment(GraphicPattern activeValues, PdfRenderingGraphicsState urlDisposed)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void CheckTextFile(GraphicPattern activeValues)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void SearchActivity(ExtensibleGraphicPath activeValues, PdfRenderingGraphicsState urlDisposed, PdfMatrix keywordsMap, bool versionSet)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void IncreaseTextFile(double[] activeValues, PdfRenderingGraphicsState urlDisposed)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void SaveProcess(PdfRenderingGraphicsState activeValues)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void BatchBuildEditor(PdfRenderingGraphicsState activeValues)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void RegisterImage(double[] activeValues, PdfRenderingGraphicsState urlDisposed)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void InsertOutline(PdfRenderingGraphicsState activeValues)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void JoinLine(double[] activeValues, double[] urlDisposed, PdfRenderingGraphicsState keywordsMap, PdfTransparencyGroup versionSet)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void HideServer(PdfRenderingGraphicsState activeValues, PdfTransparencyGroup urlDisposed)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal virtual void ClearConfig()
		{
		}
	}
}
