/*
 * Bundles an OptionsLoader with flags, a coordinate array, bounding boxes and an integer array,
 * all held as plain settable properties. CheckTextFile builds an instance from a stream, and
 * ExtractDeployment returns the stored coordinates passed through a matrix transform.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ConditionOptions
	{
		private OptionsLoader activeValues;

		private bool urlDisposed;

		private bool keywordsMap;

		private bool versionSet;

		private double[] valuesLength;

		private bool nextData;

		private MivaFen.Rendering.Core.BoundingBox[] variable;

		private int[] handlerInstance;

		public ConditionOptions()
		{
		}

		internal OptionsLoader OpenContext
		{
			get
			{
				return activeValues;
			}
			set
			{
				activeValues = value;
			}
		}

		internal bool RemoveDirectory
		{
			get
			{
				return urlDisposed;
			}
			set
			{
				urlDisposed = value;
			}
		}

		internal bool ShowActivity
		{
			get
			{
				return keywordsMap;
			}
			set
			{
				keywordsMap = value;
			}
		}

		internal bool FindXmlFile
		{
			get
			{
				return versionSet;
			}
			set
			{
				versionSet = value;
			}
		}

		internal double[] ExtractImage
		{
			get
			{
				return valuesLength;
			}
			set
			{
				valuesLength = value;
			}
		}

		internal bool JoinVector
		{
			get
			{
				return nextData;
			}
			set
			{
				nextData = value;
			}
		}

		internal MivaFen.Rendering.Core.BoundingBox[] EditIcon
		{
			get
			{
				return variable;
			}
			set
			{
				variable = value;
			}
		}

		internal int[] PublishTreeNode
		{
			get
			{
				return handlerInstance;
			}
			set
			{
				handlerInstance = value;
			}
		}

		/// <summary>
		/// Transforms a clone of ExtractImage rather than the stored array, so repeated calls with
		/// different matrices all start from the same coordinates; ExtractImage must be set before
		/// this is called.
		/// </summary>
		internal double[] ExtractDeployment(int index, PdfMatrix matrix, double[] points)
		{
			points = (double[])valuesLength.Clone();
			matrix.TransformPoints(points);
			return points;
		}

		internal static ConditionOptions CheckTextFile(System.IO.Stream stream, string firstName, string secondName, int index, bool joinVector, bool firstOption, bool secondOption)
		{
			ConditionOptions conditionOptions = new ConditionOptions();
			// Any exception from DisposeGroup is swallowed, which leaves OpenContext null;
			// ProcessEditor.SaveResource checks OpenContext for null and then returns codes
			// without remapping them.
			try
			{
				conditionOptions.OpenContext = OptionsLoader.DisposeGroup(stream, firstName, secondName, index, firstOption, secondOption);
			}
			catch
			{
			}
			conditionOptions.JoinVector = joinVector;
			return conditionOptions;
		}
	}
}
