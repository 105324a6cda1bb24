/*
 * Describes one rendered tile: a packed 64-bit key naming its source, a pixel size, a revision, an
 * optional frozen bitmap and several state flags. Two constructors build the key, one from a page
 * site and one from an annotation node. The getters unpack the key's fields, and the row and
 * column fields times 0x200 give the tile's pixel origin. ClearTeltanex creates and zeroes the
 * bitmap, FormatStub fills it from a larger pixel buffer, and Dispose drops the bitmap reference.
 */
using System;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Rendering;
using System.Collections.Concurrent;

namespace MivaFen.View.Wpf
{
	class DockingPaneSettings : IDisposable
	{
		FileLoader bitmap;
		double scale;
		bool renderFlag;
		nint nativeHandle = IntPtr.Zero;
		internal const int activeVersion = 0x200;
		const int byteMask = 0xff;
		const int byteShift = 8;
		const int wordShift = 16;
		const int wordMask = 0xffff;
		const int pageShift = 32;
		const int pageMask = 0xffffff;
		const int documentShift = 56;
		const int documentMask = 0x7f;
		internal const int currentCategory = 63;
		internal const int variableCount = 1;
		bool fromPage;
		int revision;
		long key;
		int width;
		int height;
		bool needsRender;
		int [] markers;
		bool disposed;
		bool pending;
		internal DockingPaneSettings (EditorSite site, int kind, int level, int row, int column, int width, int height)
		{
			this.fromPage = true;
			this.width = width;
			this.height = height;
			this.needsRender = true;
			// Key layout: bit 63 is kind, bits 56–62 document id, bits 32–55 page or annotation
			// field, 16–31 level, 8–15 row, 0–7 column. Nothing masks the inputs, so each must fit
			// its field. For example, row 2 and column 3 give low bits 0x0203.
			this.key = (long)kind << 63 | (long)site.DisposeXmlFile.DocumentID << 56;
			this.key |= (long)site.RegisterOptions.ListBitmap << 32 | (long)level << 16 | (long)row << 8 | (long)column;
			this.revision = site.NavigateAction;
		}

		internal DockingPaneSettings (TreeNodeLayout node, int kind, int level, int row, int column, int width, int height)
		{
			this.fromPage = false;
			this.width = width;
			this.height = height;
			this.needsRender = true;
			this.key = (long)kind << 63 | (long)node.HideDatabase.DisposeXmlFile.DocumentID << 56;
			this.key |= (long)node.HideCommand.JoinConfig << 32 | (long)level << 16 | (long)row << 8 | (long)column;
			this.revision = node.NavigateAction;
			this.needsRender = true;
		}

		internal FileLoader ReplaceDirectory {
			get { return bitmap; }
		}

		/// <summary>
		/// Stores the flag and scale, creates a width×height bitmap at that scale, freezes it, then
		/// zeroes its pixels through UncheckTextFile.
		/// </summary>
		internal void ClearTeltanex (bool flag, double scale, GroupContext context)
		{
			this.renderFlag = flag;
			this.scale = scale;
			this.bitmap = new FileLoader (width, height, scale);
			this.bitmap.Freeze ();
			UncheckTextFile (this.bitmap, flag);
		}

		internal bool DetachDevice {
			get { return this.bitmap != null; }
		}

		/// <summary>
		/// Sets every marker to ~0xff00, which is 0xFFFF00FF as unsigned. Does nothing when no
		/// marker array is set.
		/// </summary>
		internal void ExtractPlugin ()
		{
			if (markers != null) {
				var i = 0;
				while (i < markers.Length) {
					markers [i] = ~0xff00;
					i++;
				}
			}
		}

		internal void FreeAssistant ()
		{
		}

		/// <summary>
		/// Copies this tile's rows out of source, starting at (x, y), where stride is ints per row.
		/// Offsets are in bytes, hence the ×4. For example, with x 512, stride 1024 and width 256,
		/// row 1 reads from byte (1×1024+512)×4 = 6144 and writes at byte 1024. The bitmap must
		/// exist first.
		/// </summary>
		internal void FormatStub (int [] source, int x, int y, int stride)
		{
			var rowBytes = width * 4;
			var row = 0;
			while (row < height) {
				Buffer.BlockCopy (source, ((row + y) * stride + x) * 4, this.bitmap.ListBitmap, row * rowBytes, rowBytes);
				row++;
			}
		}

		/// <summary>
		/// Runs once; later calls return at once. It only clears references and never reads the
		/// disposing argument.
		/// </summary>
		protected virtual void OpenWindow (bool disposing)
		{
			if (!disposed) {
				if (this.bitmap != null) {
					this.bitmap = null;
					nativeHandle = IntPtr.Zero;
				}

				disposed = true;
			}
		}

		internal void UncheckTextFile (FileLoader target, bool flag)
		{
			if (target != null) {
				Array.Clear (target.ListBitmap, 0, target.ListBitmap.Length);
			}
		}

		internal bool IncreasePlugin {
			get { return fromPage; }
		}

		internal int DeployControl {
			get { return revision; }
			set { revision = value; }
		}

		internal long CloneDisk {
			get { return key; }
		}

		internal int RemoveActivity {
			// Shifting a negative key right fills with ones, so the mask with 1 keeps the result 0
			// or 1.
			get { return (int)((key >> 63) & 0x1L); }
		}

		internal int SaveLine {
			get { return (int)((key >> 56) & 0x7fL); }
		}

		internal int EnableFunction {
			get { return (int)((key >> 32) & 0xffffffL); }
		}

		internal int ViewBookmark {
			get { return (int)((key >> 16) & 0xffffL); }
		}

		internal int ChangeBuilder {
			get { return (int)((key >> 8) & 0xffL); }
		}

		internal int ShowMenu {
			get { return (int)((key >> 0) & 0xffL); }
		}

		internal int AttachActivator {
			// Pixel x origin is the column field times 512; for example, column 3 gives 1536.
			// NavigateDomain does the same with the row.
			get { return ShowMenu * activeVersion; }
		}

		internal int NavigateDomain {
			get { return ChangeBuilder * activeVersion; }
		}

		internal int ToggleCondition {
			get { return width; }
		}

		internal int ClonePane {
			get { return height; }
		}

		internal bool SortXmlFile {
			get { return needsRender; }
			set { needsRender = value; }
		}

		internal int [] DisposeCondition {
			get { return markers; }
			set { markers = value; }
		}

		internal bool ResolveView {
			get { return disposed; }
		}

		internal bool HideNetwork {
			get { return pending; }
			set { pending = value; }
		}

		/// <summary>
		/// Copies key, size and revision from another tile. Bitmap, flags and markers stay
		/// unchanged.
		/// </summary>
		internal void AttachTextFile (DockingPaneSettings other)
		{
			key = other.CloneDisk;
			width = other.ToggleCondition;
			height = other.ClonePane;
			revision = other.DeployControl;
		}

		public void Dispose ()
		{
			OpenWindow (true);
		}
	}
}
