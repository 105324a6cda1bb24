/*
 * Supplies a property store to PluginToken.ExitToolbar through RebuildAddin. It either adopts
 * another token's store, after checking the token and giving it a new DialogDictionary as
 * SaveAspect, or converts a Bitmap from a path, stream or object with
 * TeltanexScope.NavigateXmlFile after a PixelFormat check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace MivaFen.Inspector
{
	public class SymbolProvider : ConnectionScope
	{
		/// <summary>
		/// Returned as-is by RebuildAddin. When it comes from a token, it is that token's own store
		/// object, so changes made through either one are shared.
		/// </summary>
		protected WindowType activeMessage;

		protected SymbolProvider()
		{
		}
		public SymbolProvider(PluginToken lineAvailable)
		{
			if (lineAvailable == null)
			{
				throw new global::System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(95313));
			}
			if (lineAvailable.SaveAspect == null)
			{
				throw new global::System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(95370));
			}
			// Compares the product of the token's OrderComponent and its options' SelectMenuItem
			// with a fixed value, and throws when the product fails the test.
			if ((lineAvailable.OrderComponent * lineAvailable.SaveAspect.SelectMenuItem == PaneManagerContextEditor.SaveLine(1391590) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391594))
			{
				throw new global::System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(95586), IconConverterContextEditor.NavigateXmlFile(95597));
			}
			// Assigning through SaveAspect also writes the new options' CloneMenuItem into the
			// token's firstMessage.
			lineAvailable.SaveAspect = new DialogDictionary();
			lineAvailable.ProcessMenu[SelectionLoader.sessionPosition] = new StubResolver(PaneManagerContextEditor.SaveLine(1391598) != 0);
			activeMessage = lineAvailable.ProcessMenu;
		}
		public SymbolProvider(string lineAvailable)
		{
			using (global::System.Drawing.Bitmap bitmap = new global::System.Drawing.Bitmap(lineAvailable))
			{
				// Each bitmap constructor checks PixelFormat against one fixed format and throws
				// ArgumentOutOfRangeException when the test fails, before any conversion.
				if ((bitmap.PixelFormat == (global::System.Drawing.Imaging.PixelFormat)PaneManagerContextEditor.SaveLine(1391602) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391606))
				{
					throw new global::System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(95569), IconConverterContextEditor.NavigateXmlFile(95597));
				}
				activeMessage = TeltanexScope.NavigateXmlFile(bitmap, PaneManagerContextEditor.SaveLine(1391610));
			}
		}
		public SymbolProvider(global::System.IO.Stream lineAvailable)
		{
			// Disposed in finally, so a failed format check or conversion still releases it.
			global::System.Drawing.Bitmap bitmap = new global::System.Drawing.Bitmap(lineAvailable);
			try
			{
				if ((bitmap.PixelFormat == (global::System.Drawing.Imaging.PixelFormat)PaneManagerContextEditor.SaveLine(1391614) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391618))
				{
					throw new global::System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(263), IconConverterContextEditor.NavigateXmlFile(95597));
				}
				activeMessage = TeltanexScope.NavigateXmlFile(bitmap, PaneManagerContextEditor.SaveLine(1391622));
			}
			finally
			{
				if (bitmap != null)
				{
					((global::System.IDisposable)bitmap).Dispose();
				}
			}
		}
		public SymbolProvider(global::System.Drawing.Bitmap lineAvailable)
		{
			if ((lineAvailable.PixelFormat == (global::System.Drawing.Imaging.PixelFormat)PaneManagerContextEditor.SaveLine(1391626) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391630))
			{
				throw new global::System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(95586), IconConverterContextEditor.NavigateXmlFile(95597));
			}
			// This overload leaves the caller's Bitmap undisposed.
			activeMessage = TeltanexScope.NavigateXmlFile(lineAvailable, PaneManagerContextEditor.SaveLine(1391634));
		}

		internal override OptionsConverter RebuildAddin()
		{
			return activeMessage;
		}
	}
}
