/*
 * Models the handles around a selected rectangle: a flag word says which of eight corner and edge
 * handles exist, and the Round, Square or Diamond subclass chosen by SortControl draws them.
 * IncreaseSelection paints the selection frame. For each set flag it then asks OrderEditor for
 * that handle's square and passes it to the subclass's DisconnectFile override. The brush it uses
 * comes from AttachStream and stays in the appearance's SelectSolution only while drawing.
 * AllocatePartition repeats the same flag-to-rectangle mapping to find which handle a point falls
 * in.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Base class for marker/resize handles.
	/// </summary>
	internal class DialogToken
	{
		/// <summary>
		/// Indicates marker draw size.
		/// </summary>
		internal const int lastFont = 12;
		/// <summary>
		/// Indicates that marker located on the left and top side of selected object.
		/// </summary>
		internal const int lastPath = 0x0080;
		/// <summary>
		/// Indicates that marker located on the top side of selected object.
		/// </summary>
		internal const int wrapperCount = 0x0040;
		/// <summary>
		/// Indicates that marker located on the right and top side of selected object.
		/// </summary>
		internal const int propStoreHeader = 0x0020;
		/// <summary>
		/// Indicates that marker located on the right side of selected object.
		/// </summary>
		internal const int handlerHandle = 0x0010;
		/// <summary>
		/// Indicates that marker located on the right and bottom side of selected object.
		/// </summary>
		internal const int wrapperMap = 0x0008;
		/// <summary>
		/// Indicates that marker located on the bottom side of selected object.
		/// </summary>
		internal const int rootUrl = 0x0004;
		/// <summary>
		/// Indicates that marker located on the left and bottom side of selected object.
		/// </summary>
		internal const int urlHandle = 0x0002;
		/// <summary>
		/// Indicates that marker located on the left side of selected object.
		/// </summary>
		internal const int previousNode = 0x0001;
		/// <summary>
		/// Indicates that markers located on all sides of selected object.
		/// </summary>
		internal const int handlerInstance = 0x01 | 0x02 | 0x04 | 0x08 | 0x10 | 0x20 | 0x40 | 0x80;
		/// <summary>
		/// Indicates current marker document position flags.
		/// </summary>
		protected int nameHandle;
		/// <summary>
		/// Indicates half of marker draw size.
		/// </summary>
		protected int pathSet;
		protected int lockEnabled;

		/// <summary>
		/// Takes the position flags (any OR of the bit constants, 0 for none) and a second value
		/// stored as is; the half size is fixed at 6, half the 12-pixel draw size.
		/// </summary>
		internal DialogToken(int lastFont, int lastPath)
		{
			nameHandle = lastFont;
			lockEnabled = lastPath;
			pathSet = 6;
		}

		internal int ChangePlugin
		{
			get { return nameHandle; }
			set { nameHandle = value; }
		}
		/// <summary>
		/// Each property below tests one bit, e.g. with flags 0x80 | 0x01 only EditDatabase and
		/// SortSolution are true.
		/// </summary>
		internal bool EditDatabase
		{
			get { return (nameHandle & lastPath) == lastPath; }
		}
		internal bool DisposeSymbol
		{
			get { return (nameHandle & wrapperCount) == wrapperCount; }
		}
		internal bool UpdateTemplate
		{
			get { return (nameHandle & propStoreHeader) == propStoreHeader; }
		}
		internal bool FindSolution
		{
			get { return (nameHandle & handlerHandle) == handlerHandle; }
		}
		internal bool RemoveAssistant
		{
			get { return (nameHandle & wrapperMap) == wrapperMap; }
		}
		internal bool RegisterGroup
		{
			get { return (nameHandle & rootUrl) == rootUrl; }
		}
		internal bool PrintToolbar
		{
			get { return (nameHandle & urlHandle) == urlHandle; }
		}
		internal bool SortSolution
		{
			get { return (nameHandle & previousNode) == previousNode; }
		}

		/// <summary>
		/// Builds the brush used to fill handles, which the caller must dispose: an opaque copy of
		/// the fill colour, replaced when an outline exists by the outline colour placed 64/255 of
		/// the way from white, and plain gray when neither is set.
		/// </summary>
		internal SolidBrush AttachStream(PathVisualAppearance lastFont)
		{
			SolidBrush result = lastFont.Fill;

			if (result != null)
			{
				// FromArgb with three components drops the fill's alpha, so this brush is opaque.
				result = new SolidBrush(Color.FromArgb(result.Color.R, result.Color.G, result.Color.B));
			}
			if (lastFont.Outline != null)
			{
				Color lastPath = lastFont.Outline.Color;
				// Worked value: a black outline gives 191 + 0 per channel, a light gray
				// (191,191,191); a pure red outline gives (255,191,191).
				double wrapperCount = 64.0 / 255.0;
				double propStoreHeader = 1.0 - wrapperCount;
				byte handlerHandle = (byte)(255.0 * propStoreHeader + lastPath.R * wrapperCount);
				byte lockEnabled = (byte)(255.0 * propStoreHeader + lastPath.G * wrapperCount);
				byte nameHandle = (byte)(255.0 * propStoreHeader + lastPath.B * wrapperCount);

				result = new SolidBrush(Color.FromArgb(handlerHandle, lockEnabled, nameHandle));
			}
			if (result == null)
			{
				result = new SolidBrush(Color.Gray);
			}
			return result;
		}

		/// <summary>
		/// Hit-tests point (lastFont, lastPath) against the handles of rectangle wrapperCount. Only
		/// set flags contribute, in the fixed order top-left, top, top-right, right, bottom-right,
		/// bottom, bottom-left, left. previousNode records each one's index into rootUrl, so the
		/// context returned is the one its rectangle was built from.
		/// </summary>
		internal virtual RegistryContext AllocatePartition(int lastFont, int lastPath, Rectangle wrapperCount)
		{
			RegistryContext[] rootUrl = new RegistryContext[] { RegistryContext.urlHandle, RegistryContext.wrapperMap, RegistryContext.previousNode, RegistryContext.handlerHandle, RegistryContext.nameHandle, RegistryContext.rootUrl, RegistryContext.handlerInstance, RegistryContext.propStoreHeader };
			List<Rectangle[]> urlHandle = new List<Rectangle[]>();
			List<int> previousNode = new List<int>();
			Rectangle[] nextNode = null;

			if (EditDatabase)
			{
				nextNode = OrderEditor(wrapperCount, RegistryContext.urlHandle);
				urlHandle.Add(nextNode);
				previousNode.Add(0);
			}
			if (DisposeSymbol)
			{
				nextNode = OrderEditor(wrapperCount, RegistryContext.wrapperMap);
				urlHandle.Add(nextNode);
				previousNode.Add(1);
			}
			if (UpdateTemplate)
			{
				nextNode = OrderEditor(wrapperCount, RegistryContext.previousNode);
				urlHandle.Add(nextNode);
				previousNode.Add(2);
			}
			if (FindSolution)
			{
				nextNode = OrderEditor(wrapperCount, RegistryContext.handlerHandle);
				urlHandle.Add(nextNode);
				previousNode.Add(3);
			}
			if (RemoveAssistant)
			{
				nextNode = OrderEditor(wrapperCount, RegistryContext.nameHandle);
				urlHandle.Add(nextNode);
				previousNode.Add(4);
			}
			if (RegisterGroup)
			{
				nextNode = OrderEditor(wrapperCount, RegistryContext.rootUrl);
				urlHandle.Add(nextNode);
				previousNode.Add(5);
			}
			if (PrintToolbar)
			{
				nextNode = OrderEditor(wrapperCount, RegistryContext.handlerInstance);
				urlHandle.Add(nextNode);
				previousNode.Add(6);
			}
			if (SortSolution)
			{
				nextNode = OrderEditor(wrapperCount, RegistryContext.propStoreHeader);
				urlHandle.Add(nextNode);
				previousNode.Add(7);
			}
			// nextNode stays null only when no flag is set; the scan is then skipped and
			// RegistryContext.lastFont is returned, as for a point that hits no handle.
			if (nextNode != null)
			{
				for (int index = 0; index < urlHandle.Count; index++)
				{
					nextNode = urlHandle[index];
					for (int i = 0; i < nextNode.Length; i++)
					{
						// Contains counts the right and bottom edges as outside, and where handles
						// overlap the first in the order above wins.
						if (nextNode[i].Contains(lastFont, lastPath))
						{
							return rootUrl[previousNode[index]];
						}
					}
				}
			}
			return RegistryContext.lastFont;
		}

		/// <summary>
		/// Returns a one-element array holding the 12-pixel square for one handle, placed just
		/// outside rectangle lastFont; middle handles are centred on their edge by subtracting the
		/// half size 6. Example: for (100,50,40,20) the top-left square starts at (88,38), the top
		/// one at (114,38), the right one at (140,54) and the bottom-right one at (140,70).
		/// </summary>
		internal virtual Rectangle[] OrderEditor(Rectangle lastFont, RegistryContext lastPath)
		{
			// WindowFactory inherits the 12-pixel size constant, so this is the same draw size.
			int wrapperCount = WindowFactory.lastFont;
			Rectangle[] propStoreHeader = new Rectangle[1];

			switch (lastPath)
			{
				case RegistryContext.urlHandle:
					{
						propStoreHeader[0] = new Rectangle(lastFont.X - wrapperCount, lastFont.Y - wrapperCount, wrapperCount, wrapperCount);
						break;
					}
				case RegistryContext.wrapperMap:
					{
						propStoreHeader[0] = new Rectangle(lastFont.X + lastFont.Width / 2 - pathSet, lastFont.Y - wrapperCount, wrapperCount, wrapperCount);
						break;
					}
				case RegistryContext.previousNode:
					{
						propStoreHeader[0] = new Rectangle(lastFont.X + lastFont.Width, lastFont.Y - wrapperCount, wrapperCount, wrapperCount);
						break;
					}
				case RegistryContext.handlerHandle:
					{
						propStoreHeader[0] = new Rectangle(lastFont.X + lastFont.Width, lastFont.Y + lastFont.Height / 2 - pathSet, wrapperCount, wrapperCount);
						break;
					}
				case RegistryContext.nameHandle:
					{
						propStoreHeader[0] = new Rectangle(lastFont.X + lastFont.Width, lastFont.Y + lastFont.Height, wrapperCount, wrapperCount);
						break;
					}
				case RegistryContext.rootUrl:
					{
						propStoreHeader[0] = new Rectangle(lastFont.X + lastFont.Width / 2 - pathSet, lastFont.Y + lastFont.Height, wrapperCount, wrapperCount);
						break;
					}
				case RegistryContext.handlerInstance:
					{
						propStoreHeader[0] = new Rectangle(lastFont.X - wrapperCount, lastFont.Y + lastFont.Height, wrapperCount, wrapperCount);
						break;
					}
				case RegistryContext.propStoreHeader:
					{
						propStoreHeader[0] = new Rectangle(lastFont.X - wrapperCount, lastFont.Y + lastFont.Height / 2 - pathSet, wrapperCount, wrapperCount);
						break;
					}
			}
			return propStoreHeader;
		}

		/// <summary>
		/// Paints the selection for rectangle propStoreHeader with the appearance's Fill and
		/// Outline. With handles on, the frame is widened by 6 on every side so it runs through the
		/// handle centres, while the handles themselves are placed from the unwidened rectangle.
		/// </summary>
		internal virtual void IncreaseSelection(Graphics lastFont, Rectangle propStoreHeader, PathVisualAppearance wrapperCount)
		{
			if (nameHandle != 0)
			{
				propStoreHeader.Inflate(pathSet, pathSet);
				if (wrapperCount.Fill != null)
				{
					lastFont.FillRectangle(wrapperCount.Fill, propStoreHeader);
				}
				if (wrapperCount.Outline != null)
				{
					lastFont.DrawRectangle(wrapperCount.Outline, propStoreHeader);
				}
				// Shrinking back restores the object's bounds, so OrderEditor puts handles just
				// outside the object and not outside the widened frame.
				propStoreHeader.Inflate(-pathSet, -pathSet);

				Rectangle[] lastPath = null;
				// The brush lives only inside this using block; SelectSolution is cleared before
				// the block ends so the appearance does not keep the brush after it is disposed.
				using (SolidBrush previousNode = AttachStream(wrapperCount))
				{
					wrapperCount.SelectSolution = previousNode;
					if (EditDatabase)
					{
						lastPath = OrderEditor(propStoreHeader, RegistryContext.urlHandle);
						DisconnectFile(lastFont, lastPath, wrapperCount);
					}
					if (DisposeSymbol)
					{
						lastPath = OrderEditor(propStoreHeader, RegistryContext.wrapperMap);
						DisconnectFile(lastFont, lastPath, wrapperCount);
					}
					if (UpdateTemplate)
					{
						lastPath = OrderEditor(propStoreHeader, RegistryContext.previousNode);
						DisconnectFile(lastFont, lastPath, wrapperCount);
					}
					if (FindSolution)
					{
						lastPath = OrderEditor(propStoreHeader, RegistryContext.handlerHandle);
						DisconnectFile(lastFont, lastPath, wrapperCount);
					}
					if (RemoveAssistant)
					{
						lastPath = OrderEditor(propStoreHeader, RegistryContext.nameHandle);
						DisconnectFile(lastFont, lastPath, wrapperCount);
					}
					if (RegisterGroup)
					{
						lastPath = OrderEditor(propStoreHeader, RegistryContext.rootUrl);
						DisconnectFile(lastFont, lastPath, wrapperCount);
					}
					if (PrintToolbar)
					{
						lastPath = OrderEditor(propStoreHeader, RegistryContext.handlerInstance);
						DisconnectFile(lastFont, lastPath, wrapperCount);
					}
					if (SortSolution)
					{
						lastPath = OrderEditor(propStoreHeader, RegistryContext.propStoreHeader);
						DisconnectFile(lastFont, lastPath, wrapperCount);
					}
					wrapperCount.SelectSolution = null;
				}
			}
			else
			{
				// With no flags the frame is drawn at the object's exact bounds and no handle
				// brush is made.
				if (wrapperCount.Fill != null)
				{
					lastFont.FillRectangle(wrapperCount.Fill, propStoreHeader);
				}
				if (wrapperCount.Outline != null)
				{
					lastFont.DrawRectangle(wrapperCount.Outline, propStoreHeader);
				}
			}
		}
		/// <summary>
		/// Draw hooks for a handle centred on a point or for the first rectangle from OrderEditor;
		/// the base draws nothing, and the subclasses fill with SelectSolution, which
		/// IncreaseSelection sets before calling them.
		/// </summary>
		internal virtual void DisconnectFile(Graphics lastFont, int lastPath, int wrapperCount, PathVisualAppearance propStoreHeader)
		{

		}
		internal virtual void DisconnectFile(Graphics lastFont, Rectangle[] lastPath, PathVisualAppearance wrapperCount)
		{

		}

		/// <summary>
		/// Picks the handle subclass for a style and passes the flags and second value through; any
		/// other style yields null.
		/// </summary>
		internal static DialogToken SortControl(ResizeHandleStyle lastFont, int lastPath, int wrapperCount)
		{
			DialogToken handlerHandle = null;
			switch (lastFont)
			{
				case ResizeHandleStyle.Round:
					{
						handlerHandle = new WindowFactory(lastPath, wrapperCount);
						break;
					}
				case ResizeHandleStyle.Square:
					{
						handlerHandle = new BookmarkManager(lastPath, wrapperCount);
						break;
					}
				case ResizeHandleStyle.Diamond:
					{
						handlerHandle = new TemplateResolver(lastPath, wrapperCount);
						break;
					}
			}
			return handlerHandle;
		}
	}
}
