/*
 * Pairs a MenuScope built from a stream with several flags, a bounding-box array, an int array and
 * a double coordinate array, all exposed through plain get/set properties. AttachMenu is the
 * factory: it tries to build the scope and sets the removeReference flag whether or not that
 * succeeds. InsertToolbox maps the stored coordinates through a PDF matrix without changing them.
 */
using System.IO;

using Foundation;
using CoreGraphics;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// INTERNAL. DO NOT USE.
	/// </summary>
	internal class ComponentType
	{
		private MenuScope searchTreeNode;
		private bool freePane = false;
		private bool connectPage;
		private bool removePlugin;
		private double[] navigateCommand;
		private bool removeReference;
		private MivaFen.Rendering.Core.BoundingBox[] disconnectFunction;
		private int[] updatePartition;

		internal MenuScope SearchTreeNode
		{
			get
			{
				return this.searchTreeNode;
			}
			set
			{
				this.searchTreeNode = value;
			}
		}
		internal bool FreePane
		{
			get
			{
				return this.freePane;
			}
			set
			{
				this.freePane = value;
			}
		}
		internal bool ConnectPage
		{
			get
			{
				return this.connectPage;
			}
			set
			{
				this.connectPage = value;
			}
		}
		internal bool RemovePlugin
		{
			get
			{
				return this.removePlugin;
			}
			set
			{
				this.removePlugin = value;
			}
		}
		internal double[] NavigateCommand
		{
			get
			{
				return this.navigateCommand;
			}
			set
			{
				this.navigateCommand = value;
			}
		}
		internal bool RemoveReference
		{
			get
			{
				return this.removeReference;
			}
			set
			{
				this.removeReference = value;
			}
		}
		internal MivaFen.Rendering.Core.BoundingBox[] DisconnectFunction
		{
			get
			{
				return this.disconnectFunction;
			}
			set
			{
				this.disconnectFunction = value;
			}
		}
		internal int[] UpdatePartition
		{
			get
			{
				return this.updatePartition;
			}
			set
			{
				this.updatePartition = value;
			}
		}

		/// <summary>
		/// The incoming points value is replaced before use and index is not read, so the result is
		/// always a fresh clone of navigateCommand; transforming the clone leaves the stored
		/// coordinates unchanged, and a null navigateCommand throws.
		/// </summary>
		internal double[] InsertToolbox(int index, MivaFen.Graphics.PdfMatrix matrix, double[] points)
		{
			points = (double[])this.navigateCommand.Clone();
			matrix.TransformPoints(points);
			return points;
		}

		/// <summary>
		/// Any exception from MenuScope.IncreaseMemory is swallowed, leaving SearchTreeNode null;
		/// OutlineLoader.ExtractAssistant checks for that null rather than catching anything.
		/// </summary>
		internal static ComponentType AttachMenu(Stream stream, string firstName, string secondName, int index, bool removeReference, bool firstOption, bool secondOption)
		{
			var component = new ComponentType();
			try
			{
				component.SearchTreeNode = MenuScope.IncreaseMemory(stream, firstName, secondName, index, firstOption, secondOption);
			}
			catch
			{
			}
			component.RemoveReference = removeReference;
			return component;
		}

	}
}
