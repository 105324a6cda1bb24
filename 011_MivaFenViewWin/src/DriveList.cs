/*
 * Describes one rendered tile, of a page or of an annotation, and owns its drawing surface. The
 * tile's identity is packed into one 64-bit key, and the getters read each field back from it. Row
 * and column turn into document coordinates in steps of 512. A tile starts pending; AddControl
 * creates and clears a surface, FindWindow copies pixels into it row by row, and Dispose releases
 * it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace MivaFen.View.Win
{
	class DriveList : IDisposable
	{
		internal const int versionAvailable = 512;
		const int ByteMask = 255;
		const int RowShift = 8;
		const int KeyShift = 16;
		const int KeyMask = 65535;
		const int IdShift = 32;
		const int IdMask = 16777215;
		const int DocumentShift = 56;
		const int DocumentMask = 127;
		internal const int nameCollection = 63;
		internal const int pathPosition = 1;

		bool isPageTile;
		int id;
		long key;
		int width;
		int height;
		bool isPending;
		int[] data;
		bool disposed;

		bool flag;
		SolutionCollection surface;


		internal DriveList(ProcessService service, int kind, int tileKey, int row, int column, int width, int height)
		{
			this.isPageTile = true;
			this.width = width;
			this.height = height;
			this.isPending = true;

			// Key layout from high to low bits: kind at bit 63, document id in bits 56-62, page id
			// in bits 32-55, tile key in bits 16-31, row in bits 8-15 and column in bits 0-7.
			// Values are OR-ed without masking, so each must fit its width or it spills into the
			// next field.
			this.key = ((long)kind << DriveList.nameCollection) | ((long)service.SplitStore.DocumentID << DriveList.DocumentShift);
			this.key |= ((long)service.SortStub.GenerateTreeNode << DriveList.IdShift) | ((long)tileKey << DriveList.KeyShift) | ((long)row << 8) | (long)column;

			this.id = service.UpdateXmlFile;
		}

		internal DriveList(ContextScope scope, int kind, int tileKey, int row, int column, int width, int height)
		{
			this.isPageTile = false;
			this.width = width;
			this.height = height;
			this.isPending = true;

			// Uses the same layout as the page constructor, with the annotation's id in the 24-bit
			// id field.
			this.key = ((long)kind << DriveList.nameCollection) | ((long)scope.OpenProcess.SplitStore.DocumentID << DriveList.DocumentShift);
			this.key |= ((long)scope.CheckMemory.CheckTeltanex << DriveList.IdShift) | ((long)tileKey << DriveList.KeyShift) | ((long)row << 8) | (long)column;

			this.id = scope.UpdateXmlFile;
			this.isPending = true;
		}

		internal bool DeployTeltanex
		{
			get
			{
				return this.isPageTile;
			}
		}

		/// <summary>
		/// Id 
		/// </summary>
		internal int SaveMenu
		{
			get { return this.id; }
			set { this.id = value; }
		}

		internal long CheckTeltanex
		{
			get { return this.key; }
		}

		internal int TogglePartition
		{
			// A key with bit 63 set is negative and shifts right to -1, so the mask is needed to
			// yield 0 or 1.
			get { return (int)((this.key >> DriveList.nameCollection) & 0x1L); }
		}

		internal int FormatConfig
		{
			get { return (int)((this.key >> DriveList.DocumentShift) & 0x7FL); }
		}

		internal int InsertControl
		{
			get { return (int)((this.key >> DriveList.IdShift) & 0xFFFFFFL); }
		}

		internal int SearchXmlFile
		{
			get { return (int)((this.key >> DriveList.KeyShift) & 0xFFFFL); }
		}

		internal int ListServer
		{
			get { return (int)((this.key >> 8) & 0xFFL); }
		}

		internal int RebuildFile
		{
			get { return (int)(this.key & 0xFFL); }
		}

		/// <summary>
		/// Document X
		/// </summary>
		internal int DeleteDrive
		{
			// Column times 512; for example, column 3 gives x = 1536.
			get { return this.RebuildFile * DriveList.versionAvailable; }
		}

		/// <summary>
		/// Document Y
		/// </summary>
		internal int CleanBuilder
		{
			// Row times 512; for example, row 2 gives y = 1024.
			get { return this.ListServer * DriveList.versionAvailable; }
		}

		internal int PrintPage
		{
			get { return this.width; }
		}

		internal int ResolveProject
		{
			get { return this.height; }
		}

		internal bool UnregisterConnection
		{
			get { return this.isPending; }
			set { this.isPending = value; }
		}

		internal int[] ViewMethod
		{
			get { return this.data; }
			set { this.data = value; }
		}

		internal bool UpdateAspect
		{
			get { return this.disposed; }
		}

		internal bool HideIcon
		{
			get { return this.flag; }
			set { this.flag = value; }
		}

		/// <summary>
		/// Copies identity and size from another tile, but keeps this tile's pending state, flag
		/// and surface.
		/// </summary>
		internal void QuoteStore(DriveList other)
		{
			this.key = other.CheckTeltanex;
			this.width = other.PrintPage;
			this.height = other.ResolveProject;
			this.id = other.SaveMenu;
		}

		#region ( IDisposable )

		public void Dispose()
		{
			DisconnectOutline(true);
		}

		#endregion

		#region ( )


		internal SolutionCollection ResolveStub
		{
			get { return this.surface; }
		}

		internal void AddControl(bool transparent, double scale, MenuItemEventArgs args)
		{
			SolutionCollection newSurface = new SolutionCollection(this.width, this.height, (float)scale, args);
			this.ToggleTemplate(newSurface, transparent);
			this.surface = newSurface;
		}

		internal bool SelectView
		{
			get
			{
				return (this.surface != null);
			}
		}

		internal void SelectBuilder()
		{
		}

		internal void OrderTemplate()
		{
		}

		internal void FindWindow(int[] pixels, int offsetX, int offsetY, int stride)
		{
			// Copies width ints per row from the source buffer, starting at index (row + offsetY)
			// * stride + offsetX, into surface rows packed at width*4 bytes. For example, stride
			// 1280, offset (512, 0) and row 1 read from index 1792. The surface must exist.
			for (int row = 0; row < this.height; row++)
			{
				Marshal.Copy(pixels, ((row + offsetY) * stride) + offsetX,
					IntPtr.Add(this.surface.GenerateTreeNode, row * this.width * 4), this.width);
			}
		}

		#endregion

		protected virtual void DisconnectOutline(bool disposing)
		{
			// The guard releases the surface only on the first call; repeated Dispose calls do
			// nothing.
			if (!this.disposed)
			{
				if (this.surface != null)
				{
					this.surface.Dispose();
					this.surface = null;
				}
				this.disposed = true;
			}
		}

		internal void ToggleTemplate(SolutionCollection target, bool transparent)
		{
			if (target != null)
			{
				using (Graphics graphics = Graphics.FromImage(target.OrderStub))
				{
					graphics.Clear(transparent ? System.Drawing.Color.Transparent : System.Drawing.Color.White);
				}
			}
		}
	}
}
