/*
 * Bundles a MethodService loaded from a stream with several flags, a point array, bounding boxes
 * and an integer array, and maps the stored points through a matrix on demand. DetachDomain is the
 * factory: it loads the service and records one flag, and ServerEditor later reads the service
 * through its ListDevice property.
 */
using MivaFen.Rendering.Core;
using System;
using System.IO;
using MivaFen.Graphics;
namespace SeldaZo
{
	internal class PageTree
	{
		internal MethodService BatchBuildForm
		{
			get
			{
				return this.valuesEnabled;
			}
			set
			{
				this.valuesEnabled = value;
			}
		}
		internal Boolean Build
		{
			get
			{
				return this.optionsCollection;
			}
			set
			{
				this.optionsCollection = value;
			}
		}
		internal Boolean ExitView
		{
			get
			{
				return this.currentMessage;
			}
			set
			{
				this.currentMessage = value;
			}
		}
		internal Boolean SelectGroup
		{
			get
			{
				return this.currentLog;
			}
			set
			{
				this.currentLog = value;
			}
		}
		internal Double[] ToggleStore
		{
			get
			{
				return this.firstId;
			}
			set
			{
				this.firstId = value;
			}
		}
		internal Boolean OrderTreeNode
		{
			get
			{
				return this.parentFilter;
			}
			set
			{
				this.parentFilter = value;
			}
		}
		internal BoundingBox[] OpenAspect
		{
			get
			{
				return this.colorHandle;
			}
			set
			{
				this.colorHandle = value;
			}
		}
		internal Int32[] ListCondition
		{
			get
			{
				return this.fontInitialized;
			}
			set
			{
				this.fontInitialized = value;
			}
		}
		private MethodService valuesEnabled;
		private bool optionsCollection;
		private bool currentMessage;
		private bool currentLog;
		private double[] firstId;
		private bool parentFilter;
		private BoundingBox[] colorHandle;
		private int[] fontInitialized;
		/// <summary>
		/// Returns a copy of ToggleStore passed through the matrix. Cloning first means the matrix
		/// works on the copy, so the stored array is unchanged and repeated calls start from the
		/// same points. ToggleStore must be set before this is called.
		/// </summary>
		internal Double[] ProcessPane(Int32 valuesEnabled, PdfMatrix optionsCollection, Double[] currentMessage)
		{
			currentMessage = (Double[])this.firstId.Clone();
			optionsCollection.TransformPoints(currentMessage);
			return currentMessage;
		}
		internal static PageTree DetachDomain(Stream valuesEnabled, String optionsCollection, String currentMessage, Int32 currentLog, Boolean firstId, Boolean parentFilter, Boolean colorHandle)
		{
			PageTree document = new PageTree();
			// Any exception from loading is swallowed, which leaves BatchBuildForm null.
			// ServerEditor.CleanBitmap checks for that null and then returns its input unchanged.
			try {
				document.BatchBuildForm = MethodService.FindDirectory(valuesEnabled, optionsCollection, currentMessage, currentLog, parentFilter, colorHandle);
			}
			catch {;}
			document.OrderTreeNode = firstId;
			return document;
		}
	}
}
