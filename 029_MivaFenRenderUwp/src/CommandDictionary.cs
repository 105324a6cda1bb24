/*
 * Holds the image and editor a pixel source works from, plus a fill byte and starting values of
 * 0.5 and 128 for its numeric settings; subclasses override the two empty hooks.
 */
using MivaFen.Content;

namespace MivaFen.Render.Uwp
{
	internal class CommandDictionary
	{
		internal CommandDictionary(PdfVisualImage image, DatabaseEditor editor, byte fillValue)
		{
			previousWindow = image;
			currentUri = editor;
			syncObjectInstance = fillValue;
			wrapperLength = parentId = 0.5;
			outputID = categorySet = 128;
		}

		protected const int cancelMap = 256;
		protected const int queryCollection = 8;
		protected const int currentCancel = 255;
		protected DatabaseEditor currentUri;
		protected PdfVisualImage previousWindow;
		protected int outputID;
		protected int categorySet;
		protected double wrapperLength;
		protected double parentId;
		protected int outputCache;
		protected byte syncObjectInstance;

		internal virtual void SearchWindow()
		{
		}

		/// <summary>
		/// DockingPaneDesigner calls SearchWindow once before a fill and this method once per span,
		/// then reads count pixels from line at offset 0 for the run starting at x, y.
		/// </summary>
		internal virtual void CloneBitmap(int[] line, int offset, int x, int y, int count)
		{
		}

		internal DatabaseEditor PublishGroup
		{
			get
			{
				return currentUri;
			}
			set
			{
				currentUri = value;
			}
		}

		internal PdfVisualImage PrintMethod
		{
			get
			{
				return previousWindow;
			}
		}
	}
}
