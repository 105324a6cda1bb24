/*
 * A FileSerializer variant built the same four ways, with different checks. Its bitmap
 * constructors use PathSite.OrderPackage instead of BuildDomain, and its invoker constructor does
 * not set currentId. FormInvoker.AllocatePane recognizes this type and stores its payload under
 * currentHandler rather than categoryAvailable.
 */
using System;
using System.Drawing;
using System.IO;

namespace MivaFen.Inspector
{
	public class TreeNodeLoader : FileSerializer
	{
		/// <summary>
		/// Calls the protected parameterless FileSerializer constructor, so the payload field is
		/// set only at the end of each constructor.
		/// </summary>
		public TreeNodeLoader (FormInvoker firstContainer)
		{
			if (firstContainer == null) {
				throw new ArgumentNullException (ImageOptionsAspectDesigner.BuildDomain (94983));
			}
			if (firstContainer.SearchConnection == null) {
				throw new ArgumentNullException (ImageOptionsAspectDesigner.BuildDomain (95040));
			}
			// FreeCommand is compared with a single value first; only in one outcome does
			// SearchConnection.RemoveEmulator decide whether to throw.
			if (firstContainer.FreeCommand != PaneScopeAspectDesigner.HideSolution (1391601)
				? PaneScopeAspectDesigner.HideSolution (1391613) != 0
				: (firstContainer.SearchConnection.RemoveEmulator == PaneScopeAspectDesigner.HideSolution (1391605) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution (1391609)) {
				throw new ArgumentOutOfRangeException (ImageOptionsAspectDesigner.BuildDomain (95119), ImageOptionsAspectDesigner.BuildDomain (95142));
			}

			// The setter also writes the new object's QuoteView into the invoker's collection
			// under previousManager.
			firstContainer.SearchConnection = new IconEventArgs ();
			// Shares the invoker's live collection rather than copying it.
			userDataDisposed = firstContainer.PrintNetwork;
		} // End Constructor TreeNodeLoader

		public TreeNodeLoader (string firstContainer)
		{
			// The bitmap is disposed when the block ends, after OrderPackage has built the
			// payload.
			using (Bitmap addressIndex = new Bitmap (firstContainer)) {
				if (((int)addressIndex.PixelFormat == PaneScopeAspectDesigner.HideSolution (1391617) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution (1391621)) {
					throw new ArgumentOutOfRangeException (ImageOptionsAspectDesigner.BuildDomain (95239), ImageOptionsAspectDesigner.BuildDomain (95142));
				}
				userDataDisposed = PathSite.OrderPackage (addressIndex);
			}
		} // End Constructor TreeNodeLoader

		public TreeNodeLoader (Stream firstContainer)
		{
			using (Bitmap addressIndex = new Bitmap (firstContainer)) {
				if (((int)addressIndex.PixelFormat == PaneScopeAspectDesigner.HideSolution (1391625) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution (1391629)) {
					throw new ArgumentOutOfRangeException (ImageOptionsAspectDesigner.BuildDomain (263), ImageOptionsAspectDesigner.BuildDomain (95142));
				}
				userDataDisposed = PathSite.OrderPackage (addressIndex);
			}
		} // End Constructor TreeNodeLoader

		/// <summary>
		/// The caller's bitmap is left undisposed; ownership stays with the caller.
		/// </summary>
		public TreeNodeLoader (Bitmap firstContainer)
		{
			if (((int)firstContainer.PixelFormat == PaneScopeAspectDesigner.HideSolution (1391633) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution (1391637)) {
				throw new ArgumentOutOfRangeException (ImageOptionsAspectDesigner.BuildDomain (95256), ImageOptionsAspectDesigner.BuildDomain (95142));
			}
			userDataDisposed = PathSite.OrderPackage (firstContainer);
		} // End Constructor TreeNodeLoader
	}
} // Namespace MivaFen.Inspector
