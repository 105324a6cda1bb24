/*
 * Editor classes derived from ContextScope, one per visual annotation kind, each passing its
 * annotation and renderer to the base constructor. Each overrides AddAction to return an Int32
 * code, which is 0x00 for locked annotations and for the ink, polyline, text and text markup kinds
 * in every case. Other kinds return 0xFF when unlocked, and the rubber stamp returns 0xAA instead
 * when InsertControl is set. The text markup editor also rewrites the pixel buffers of highlight
 * annotations in JoinCommand.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Default annotation editor implementation.
	/// </summary>
	class Activity : ContextScope
	{
		#region Constructors

		internal Activity(PdfVisualFieldWidget version, ProcessService renderer)
			: base(version, renderer)
		{
		}

		#endregion

		protected override bool ListStub
		{
			get
			{
				// Follows the ShowFormFields setting held by the base-class urlInitialized field.
				return urlInitialized.ShowFormFields;
			}
		}

		protected override Int32 AddAction()
		{
			// An unlocked annotation yields 0xFF; a locked one falls through to 0x00.
			if (!uriCollection.Annotation.Locked)
				return 0xFF;

			return 0x00;
		}
	}

	/// <summary>
	/// Default annotation editor implementation.
	/// </summary>
	class ProcessTable : ContextScope
	{
		#region Constructors

		internal ProcessTable(PdfVisualFreeTextAnnotation version, ProcessService renderer)
			: base(version, renderer)
		{
		}

		#endregion Constructors

		protected override Int32 AddAction()
		{
			if (!uriCollection.Annotation.Locked)
				return 0xFF;

			return 0x00;
		}

	}

	/// <summary>
	/// Default annotation editor implementation.
	/// </summary>
	class MenuItemType : ContextScope
	{
		#region Constructors

		internal MenuItemType(PdfVisualInkAnnotation version, ProcessService renderer)
			: base(version, renderer)
		{
		}

		#endregion

		protected override Int32 AddAction()
		{
			// Ink annotations get 0x00 whether or not they are locked.
			return 0x00;
		}

	}

	/// <summary>
	/// Default annotation editor implementation.
	/// </summary>
	class GroupScope : ContextScope
	{
		#region Constructors

		internal GroupScope(PdfVisualPolylineAnnotation version, ProcessService renderer)
			: base(version, renderer)
		{
		}

		#endregion Constructors

		protected override Int32 AddAction()
		{
			return 0x00;
		}
	}

	/// <summary>
	/// Default annotation editor implementation.
	/// </summary>
	class PackageTree : ContextScope
	{
		#region Constructors

		internal PackageTree(PdfVisualRubberStampAnnotation version, ProcessService renderer)
			: base(version, renderer)
		{
		}

		#endregion

		protected override Int32 AddAction()
		{
			// Worked cases: unlocked with InsertControl set gives 0xAA, unlocked without it gives
			// 0xFF, and locked gives 0x00 whichever InsertControl is.
			Int32 statusAfter = 0xFF;

			if (uriCollection.InsertControl)
				statusAfter = 0xAA;

			if (!uriCollection.Annotation.Locked)
				return statusAfter;

			return 0x00;
		}
	}

	/// <summary>
	/// Default annotation editor implementation.
	/// </summary>
	class AspectQueue : ContextScope
	{
		#region Constructors

		internal AspectQueue(PdfVisualSquareAnnotation version, ProcessService renderer)
			: base(version, renderer)
		{
		}

		#endregion

		protected override Int32 AddAction()
		{
			if (!uriCollection.Annotation.Locked)
				return 0xFF;

			return 0x00;
		}
	}

	/// <summary>
	/// Default annotation editor implementation.
	/// </summary>
	class ReferenceScope : ContextScope
	{
		#region Constructors

		internal ReferenceScope(PdfVisualTextAnnotation version, ProcessService renderer)
			: base(version, renderer)
		{
		}

		#endregion Constructors

		protected override Int32 AddAction()
		{
			return 0x00;
		}
	}

	class ConfigQueue : ContextScope
	{
		internal ConfigQueue(PdfVisualTextMarkupAnnotation version, ProcessService renderer)
			: base(version, renderer)
		{
		}

		protected override Int32 AddAction()
		{
			return 0x00;
		}

		protected override void JoinCommand(IEnumerable<DriveList> version)
		{
			// The cast requires the annotation to be a PdfTextMarkupAnnotation; for markup types
			// other than Highlight the buffers are left unchanged.
			if (((PdfTextMarkupAnnotation)uriCollection.Annotation).TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
			{
				foreach (DriveList region in version)
				{
					// Scratch buffer for a single row, PrintPage values wide, reused for every row
					// of the region.
					Int32[] supportFs = new Int32[region.PrintPage];

					// Rows are treated as packed back to back, so with PrintPage 100 row 2 starts
					// 800 bytes past GenerateTreeNode.
					for (Int32 i = 0; i < region.ResolveProject; i++)
					{
						Marshal.Copy(IntPtr.Add(region.ResolveStub.GenerateTreeNode, i * region.PrintPage * sizeof(Int32)), supportFs, 0,
							region.PrintPage);

						for (Int32 j = 0; j < region.PrintPage; j++)
							supportFs[j] = supportFs[j] & 0x40FFFFFF;

						// Writes the masked row back to the same address it was read from.
						Marshal.Copy(supportFs, 0, IntPtr.Add(region.ResolveStub.GenerateTreeNode, i * region.PrintPage * sizeof(Int32)), region.PrintPage);
					}
				}
			}
		}
	}
}
