/*
 * Holds a ToolbarSettings built from a stream, plus flags, a point array, bounding boxes and an
 * int array, and can map its points through a PdfMatrix. AttachAspect is the factory: it builds
 * the settings, sets the open flag and returns the instance. DriveTree reads the settings through
 * NavigateRegistry to remap codes.
 */
using System.IO;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DeploymentManager
	{
		private ToolbarSettings settings;
		private bool firstFlag;
		private bool secondFlag;
		private bool thirdFlag;
		private double[] points;
		private bool openFlag;
		private MivaFen.Rendering.Core.BoundingBox[] optionsMap;
		private int[] values;

		public DeploymentManager ()
		{
		}

		internal ToolbarSettings NavigateRegistry
		{
			get
			{
				return settings;
			}
			set
			{
				settings = value;
			}
		}

		internal bool RemoveStream
		{
			get
			{
				return firstFlag;
			}
			set
			{
				firstFlag = value;
			}
		}

		internal bool SplitTextFile
		{
			get
			{
				return secondFlag;
			}
			set
			{
				secondFlag = value;
			}
		}

		internal bool AttachDatabase
		{
			get
			{
				return thirdFlag;
			}
			set
			{
				thirdFlag = value;
			}
		}

		internal double[] ExtractMethod
		{
			get
			{
				return points;
			}
			set
			{
				points = value;
			}
		}

		internal bool OpenTreeNode
		{
			get
			{
				return openFlag;
			}
			set
			{
				openFlag = value;
			}
		}

		internal MivaFen.Rendering.Core.BoundingBox[] OpenReference
		{
			get
			{
				return optionsMap;
			}
			set
			{
				optionsMap = value;
			}
		}

		internal int[] SortContext
		{
			get
			{
				return values;
			}
			set
			{
				values = value;
			}
		}

		internal double[] SearchView (int index, MivaFen.Graphics.PdfMatrix matrix, double[] result)
		{
			// Cloning leaves the stored points untouched, so repeated calls with different
			// matrices all start from the same coordinates. Points must be set first, or Clone
			// throws.
			result = (double[])points.Clone ();
			matrix.TransformPoints (result);
			return result;
		}

		internal static DeploymentManager AttachAspect (Stream stream, string firstText, string secondText, int number, bool open, bool firstOption, bool secondOption)
		{
			DeploymentManager manager = new DeploymentManager ();

			// Any exception while building the settings is swallowed, which leaves
			// NavigateRegistry null; DriveTree.ConnectRegistry then returns codes without
			// remapping them.
			try {
				manager.NavigateRegistry = ToolbarSettings.IncreaseProject (stream, firstText, secondText, number, firstOption, secondOption);
			} catch {
			}

			manager.OpenTreeNode = open;
			return manager;
		}
	}
}
