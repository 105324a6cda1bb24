/*
 * Holds a template tree loaded from a stream, together with stored flags and arrays. ListTemplate
 * builds the instance, tries to load the tree and records one flag. A failed load leaves
 * DeleteProcess null rather than throwing. SortToolbar returns a matrix-transformed copy of the
 * DeleteOptions coordinates.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class MenuService
	{
		private TemplateTree firstGenerator;

		private bool childData;

		private bool addressDisposed;

		private bool sessionList;

		private double[] nextOptions;

		private bool currentNames;

		private BoundingBox[] childManager;

		private int[] rootMessage;

		internal TemplateTree DeleteProcess
		{
			get
			{
				return firstGenerator;
			}
			set
			{
				firstGenerator = value;
			}
		}

		internal bool ToggleNode
		{
			get
			{
				return childData;
			}
			set
			{
				childData = value;
			}
		}

		internal bool QuoteBookmark
		{
			get
			{
				return addressDisposed;
			}
			set
			{
				addressDisposed = value;
			}
		}

		internal bool EditDomain
		{
			get
			{
				return sessionList;
			}
			set
			{
				sessionList = value;
			}
		}

		internal double[] DeleteOptions
		{
			get
			{
				return nextOptions;
			}
			set
			{
				nextOptions = value;
			}
		}

		internal bool LoadDevice
		{
			get
			{
				return currentNames;
			}
			set
			{
				currentNames = value;
			}
		}

		internal BoundingBox[] OrderView
		{
			get
			{
				return childManager;
			}
			set
			{
				childManager = value;
			}
		}

		internal int[] DeleteFile
		{
			get
			{
				return rootMessage;
			}
			set
			{
				rootMessage = value;
			}
		}

		internal double[] SortToolbar(int firstGenerator, PdfMatrix childData, double[] addressDisposed)
		{
			// Transforms a clone so the stored DeleteOptions values stay untouched across calls;
			// DeleteOptions must be set first.
			addressDisposed = (double[])nextOptions.Clone();
			childData.TransformPoints(addressDisposed);
			return addressDisposed;
		}

		internal static MenuService ListTemplate(Stream firstGenerator, string childData, string addressDisposed, int sessionList, bool nextOptions, bool currentNames, bool childManager)
		{
			MenuService menuService = new MenuService();
			try
			{
				// Any exception from loading is swallowed, so the service is still returned with
				// DeleteProcess null; ViewAttribute.ClearOptions checks for that null.
				menuService.DeleteProcess = TemplateTree.LoadXmlFile(firstGenerator, childData, addressDisposed, sessionList, currentNames, childManager);
			}
			catch
			{
			}
			menuService.LoadDevice = nextOptions;
			return menuService;
		}
	}
}
