/*
 * Holds settings and data for one document: a TemplateLayout loaded from a stream with passwords
 * and permissions, several flags, bounding boxes, an int array, and a point array that PublishPath
 * returns transformed.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
	internal class RegistryProvider
	{
		internal TemplateLayout ResolveXmlFile
		{
			get
			{
				return this.keywordsEnabled;
			}
			set
			{
				this.keywordsEnabled = value;
			}
		}

		internal bool BatchBuildFunction
		{
			get
			{
				return this.colorAvailable;
			}
			set
			{
				this.colorAvailable = value;
			}
		}

		internal bool CleanAspect
		{
			get
			{
				return this.childUserData;
			}
			set
			{
				this.childUserData = value;
			}
		}

		internal bool RebuildVector
		{
			get
			{
				return this.outputEnabled;
			}
			set
			{
				this.outputEnabled = value;
			}
		}

		internal double[] EditClient
		{
			get
			{
				return this.generatorInstance;
			}
			set
			{
				this.generatorInstance = value;
			}
		}

		internal bool DeployProject
		{
			get
			{
				return this.childManager;
			}
			set
			{
				this.childManager = value;
			}
		}

		internal BoundingBox[] LoadForm
		{
			get
			{
				return this.lastId;
			}
			set
			{
				this.lastId = value;
			}
		}

		internal int[] CloseMenu
		{
			get
			{
				return this.previousValues;
			}
			set
			{
				this.previousValues = value;
			}
		}

		internal double[] PublishPath(int index, PdfMatrix matrix, double[] points)
		{
			// Clones the stored EditClient array and transforms the clone in place with the
			// matrix, so the stored points keep their original values.
			points = (double[])this.generatorInstance.Clone();
			matrix.TransformPoints(points);
			return points;
		}

		internal static RegistryProvider ViewOutline(Stream stream, string userPassword, string masterPassword, int permissions, bool management, bool user, bool enterprise)
		{
			RegistryProvider registryProvider = new RegistryProvider();
			try
			{
				// If loading throws, the exception is discarded and ResolveXmlFile keeps its
				// default null, but the instance is still returned with DeployProject set.
				registryProvider.ResolveXmlFile = TemplateLayout.ClearActivity(stream, userPassword, masterPassword, permissions, user, enterprise);
			}
			catch
			{
			}
			// management is not passed to ClearActivity; it is only stored in DeployProject.
			registryProvider.DeployProject = management;
			return registryProvider;
		}

		private TemplateLayout keywordsEnabled;

		private bool colorAvailable;

		private bool childUserData;

		private bool outputEnabled;

		private double[] generatorInstance;

		private bool childManager;

		private BoundingBox[] lastId;

		private int[] previousValues;
	}
}
