/*
 * A text-markup tool that, on each left press on a node, chooses a delegate: a TreeNodeToken built
 * with the markup appearance and type, or a ProjectAttribute selection-rectangle tool. The chosen
 * delegate is held in uriHandle and receives later move, release, key and other calls. When there
 * is no delegate, key and EnableGroup queries answer true. Before a new delegate is created,
 * ExtractAddin replays a press and release on the old one and then calls its SelectToolbox.
 */
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Annotations;
using System.Windows.Input; // KeyEventArgs
using System.Windows.Controls; // Canvas
using System.Windows; // Point

namespace MivaFen.View.Wpf
{
	internal class SelectionAttribute : PackageTable
	{
		/// <summary>
		/// The current delegate; it is null until the first left press on a node.
		/// </summary>
		private PackageTable uriHandle;
		private PathVisualAppearance keywordsAvailable;
		private PdfTextMarkupAnnotationType sessionCount;

		internal SelectionAttribute(PdfDocumentView userDataAvailable, PathVisualAppearance userDataInitialized, PdfTextMarkupAnnotationType valuesAvailable)
			: base(userDataAvailable)
		{
			keywordsAvailable = userDataInitialized;
			sessionCount = valuesAvailable;
		}

		internal override bool PublishForm(KeyEventArgs userDataAvailable)
		{
			if (uriHandle == null)
			{
				return true;
			}

			return uriHandle.PublishForm(userDataAvailable);
		}

		internal void ReplacePlugin(Point userDataAvailable, Point userDataInitialized)
		{
			// Only the text-markup delegate receives this call; with the rectangle delegate or no
			// delegate, it does nothing.
			if (uriHandle is TreeNodeToken)
			{
				(uriHandle as TreeNodeToken).ReplacePlugin(userDataAvailable, userDataInitialized);
			}
		}

		internal override bool EnableGroup(Point userDataAvailable, MouseButton userDataInitialized)
		{
			if (uriHandle == null)
			{
				return true;
			}

			return uriHandle.EnableGroup(userDataAvailable, userDataInitialized);
		}

		internal override void ClearQueue(NodeFactory userDataAvailable, Point userDataInitialized, Point valuesAvailable, MouseButton colorHandle)
		{
			// Pressing on a different node while one is stored makes the current delegate run
			// SelectToolbox.
			if (userDataAvailable != generatorMap)
			{
				if (generatorMap != null)
				{
					uriHandle?.SelectToolbox();
				}
			}

			// Only a left press on a node replaces the delegate; any other press neither changes
			// uriHandle nor forwards the press.
			if (colorHandle == MouseButton.Left && userDataAvailable != null)
			{
				generatorMap = userDataAvailable;
				// Runs after generatorMap has been switched, so the old delegate's closing press
				// and release use the new node's DeleteMethod and UncheckFile position.
				ExtractAddin();

				PdfTextFragmentCollection textFragments = colorPosition.Document.DisposePane(colorPosition, userDataAvailable.SelectToolbox.Page).TestAssembly;
				int fragmentFirstIndex;
				var lineSet = TreeNodeToken.RegisterServer(userDataAvailable, textFragments, userDataInitialized, out fragmentFirstIndex);
				// A result of -1 selects the rectangle tool; any other value selects the
				// text-markup tool.
				if (lineSet != -1)
				{
					uriHandle = new TreeNodeToken(colorPosition, keywordsAvailable, sessionCount);
				}
				else
				{
					uriHandle = new ProjectAttribute(colorPosition, colorPosition.SelectionRectangleAppearance, true);
				}

				// The new delegate receives the same press so that it starts from this point.
				uriHandle.ClearQueue(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
			}
		}

		internal override void DetachReference(NodeFactory userDataAvailable, Point userDataInitialized, Point valuesAvailable, MouseButton colorHandle)
		{
			uriHandle?.DetachReference(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
		}

		internal override void UncheckToolbar(NodeFactory userDataAvailable, Point userDataInitialized, Point valuesAvailable, MouseButton colorHandle)
		{
			uriHandle?.UncheckToolbar(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
		}

		internal override void DisconnectSelection(NodeFactory userDataAvailable, Point userDataInitialized, Point valuesAvailable, MouseButton colorHandle)
		{
			uriHandle?.DisconnectSelection(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
		}

		internal override void BatchBuildStore(int userDataAvailable)
		{
			uriHandle?.BatchBuildStore(userDataAvailable);
		}

		internal override void SelectToolbox()
		{
			ExtractAddin();
		}

		/// <summary>
		/// Closes the current delegate by replaying a left press and release at generatorMap's
		/// DeleteMethod and UncheckFile coordinates, then calls its SelectToolbox. It is skipped
		/// when uriHandle or generatorMap is null, and uriHandle stays assigned afterwards.
		/// </summary>
		private void ExtractAddin()
		{
			if (uriHandle != null)
			{
				if (generatorMap != null)
				{
					Point point = new Point(generatorMap.DeleteMethod, generatorMap.UncheckFile);
					uriHandle.ClearQueue(generatorMap, point, point, MouseButton.Left);
					uriHandle.UncheckToolbar(generatorMap, point, point, MouseButton.Left);
					uriHandle.SelectToolbox();
				}
			}
		}
	}
}
