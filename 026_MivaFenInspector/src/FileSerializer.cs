/*
 * A QueueLayout whose payload is an ImageCollection. It is either borrowed from an existing
 * FormInvoker after validation, or built from a bitmap loaded from a path, a stream or a Bitmap
 * via PathSite.BuildDomain. OrderPackage returns the collection, and FormInvoker.AllocatePane
 * reads it and places it in its own collection.
 */
using System;
using System.Drawing;
using System.IO;

namespace MivaFen.Inspector
{
	public class FileSerializer : QueueLayout
	{
		/// <summary>
		/// Null only after the protected parameterless constructor, which subclasses such as
		/// TreeNodeLoader use before assigning it.
		/// </summary>
		protected ImageCollection userDataDisposed;

		protected FileSerializer ()
		{
		}

		/// <summary>
		/// Throws ArgumentNullException when the invoker or its SearchConnection is null, and
		/// ArgumentOutOfRangeException depending on the product of FreeCommand and
		/// SearchConnection.RemoveEmulator.
		/// </summary>
		public FileSerializer (FormInvoker firstContainer)
		{
			if (firstContainer == null) {
				throw new ArgumentNullException (ImageOptionsAspectDesigner.BuildDomain (94983));
			}
			if (firstContainer.SearchConnection == null) {
				throw new ArgumentNullException (ImageOptionsAspectDesigner.BuildDomain (95040));
			}
			if ((firstContainer.FreeCommand * firstContainer.SearchConnection.RemoveEmulator == PaneScopeAspectDesigner.HideSolution (1391641) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution (1391645)) {
				throw new ArgumentOutOfRangeException (ImageOptionsAspectDesigner.BuildDomain (95256), ImageOptionsAspectDesigner.BuildDomain (95267));
			}

			// Going through the SearchConnection setter also writes the new object's QuoteView
			// into the invoker's collection under previousManager.
			firstContainer.SearchConnection = new IconEventArgs ();
			firstContainer.PrintNetwork [SolutionEventArgs.currentId] = new OptionsInvoker (PaneScopeAspectDesigner.HideSolution (1391649) != 0);
			// PrintNetwork returns the invoker's own collection, so later changes here or there
			// are seen by both.
			userDataDisposed = firstContainer.PrintNetwork;
		} // End Constructor FileSerializer

		public FileSerializer (string firstContainer)
		{
			// The using block disposes the bitmap once the collection has been built.
			using (Bitmap addressIndex = new Bitmap (firstContainer)) {
				// The pixel format is checked before any conversion, so an unsupported image fails
				// fast with ArgumentOutOfRangeException.
				if (((int)addressIndex.PixelFormat == PaneScopeAspectDesigner.HideSolution (1391653) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution (1391657)) {
					throw new ArgumentOutOfRangeException (ImageOptionsAspectDesigner.BuildDomain (95239), ImageOptionsAspectDesigner.BuildDomain (95267));
				}
				userDataDisposed = PathSite.BuildDomain (addressIndex, PaneScopeAspectDesigner.HideSolution (1391661));
			}
		} // End Constructor FileSerializer

		public FileSerializer (Stream firstContainer)
		{
			using (Bitmap addressIndex = new Bitmap (firstContainer)) {
				if (((int)addressIndex.PixelFormat == PaneScopeAspectDesigner.HideSolution (1391665) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution (1391669)) {
					throw new ArgumentOutOfRangeException (ImageOptionsAspectDesigner.BuildDomain (263), ImageOptionsAspectDesigner.BuildDomain (95267));
				}
				userDataDisposed = PathSite.BuildDomain (addressIndex, PaneScopeAspectDesigner.HideSolution (1391673));
			}
		} // End Constructor FileSerializer

		/// <summary>
		/// The caller's bitmap is not disposed; the caller keeps ownership.
		/// </summary>
		public FileSerializer (Bitmap firstContainer)
		{
			if (((int)firstContainer.PixelFormat == PaneScopeAspectDesigner.HideSolution (1391677) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution (1391681)) {
				throw new ArgumentOutOfRangeException (ImageOptionsAspectDesigner.BuildDomain (95256), ImageOptionsAspectDesigner.BuildDomain (95267));
			}
			userDataDisposed = PathSite.BuildDomain (firstContainer, PaneScopeAspectDesigner.HideSolution (1391685));
		} // End Constructor FileSerializer

		/// <summary>
		/// For a plain FileSerializer, AllocatePane resets currentId and previousManager in this
		/// collection before storing it under categoryAvailable.
		/// </summary>
		internal override WindowLoader OrderPackage ()
		{
			return userDataDisposed;
		}
	}
}
