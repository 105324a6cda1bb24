/*
 * Holds one page bitmap. A rendering task fills a raw pixel array through ChangeWindow, and a
 * WriteableBitmap is built lazily from that array and shown through the Image in ConnectNode.
 * lastModified records the OpenTreeNode value the bitmap was made for.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;



namespace MivaFen.View.Wpf
{
	internal class TreeNodeManager
	{
		WriteableBitmap token;

		Image image;

		internal ActivatorEventArgs data;

		int[] parentPageTreeNode;

		internal double lastModified;

		internal TreeNodeManager(ActivatorEventArgs data)
		{
			this.data = data;
		}

		internal WriteableBitmap UncheckDisk
		{
			get
			{
				// Built on first read. When data.handlerCache is false, a one-pixel border is cut
				// from each side: a 102 by 52 buffer becomes 100 by 50, with row r copied from
				// byte offset ((r+1)*102+1)*4. The pixel array is then dropped, so later reads use
				// only the bitmap.
				if (token == null)
				{
					int columns = (data.urlPosition - data.colorDisposed);

					int width = columns;
					int height = (data.nameHandle - data.filterEnabled);

					if (!data.handlerCache)
					{
						width -= 2;
						height -= 2;
					}

					int[] bits = parentPageTreeNode;

					if (!data.handlerCache)
					{
						bits = new int[width * height];

						for (int row = 0; row < height; row++)
						{
							Buffer.BlockCopy(parentPageTreeNode, (((((row + 1) * columns) + 1) * 4)), bits, (row * width * 4), width * 4);
						}
					}

					token = new WriteableBitmap(width, height, 96, 96, System.Windows.Media.PixelFormats.Bgra32, null);

					token.WritePixels(new Int32Rect(0, 0, width, height), bits, width * 4, 0);
					parentPageTreeNode = null;
				}

				return token;
			}
		}

		internal Image ConnectNode
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
			}
		}

		internal void ShowAspect(object[] parentDisk)
		{

		}

		/// <summary>
		/// Releases the bitmap, detaches the image from its source, and clears data.UpdateDialog.
		/// </summary>
		internal void DetachAssembly()
		{
			if (token != null)
			{
				token = null;
			}

			if (image != null)
			{
				image.Source = null;
				image = null;

				data.UpdateDialog = null;
			}
		}

		internal int[] ChangeWindow
		{
			get
			{
				return parentPageTreeNode;
			}
			set
			{
				parentPageTreeNode = value;
			}
		}
	}
}
