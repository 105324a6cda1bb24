/*
 * Wraps a loaded font object together with flags and geometry data. PrintFile builds it through
 * MenuStack.ToggleTextFile and returns a wrapper even when loading throws, leaving SearchBitmap
 * null. ReduceReference returns a transformed copy of the stored showBuilder points.
 */
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	class ProjectInfo
	{
		MenuStack searchBitmap;
		bool allocateProject;
		bool replacePane;
		bool connectDrive;
		double[] showBuilder;
		bool enableDirectory;
		BoundingBox[] viewOutline;
		int[] deleteActivator;

		internal MenuStack SearchBitmap
		{
			get { return searchBitmap; }
			set { searchBitmap = value; }
		}

		internal bool AllocateProject
		{
			get { return allocateProject; }
			set { allocateProject = value; }
		}

		internal bool ReplacePane
		{
			get { return replacePane; }
			set { replacePane = value; }
		}

		internal bool ConnectDrive
		{
			get { return connectDrive; }
			set { connectDrive = value; }
		}

		internal double[] ShowBuilder
		{
			get { return showBuilder; }
			set { showBuilder = value; }
		}

		internal bool EnableDirectory
		{
			get { return enableDirectory; }
			set { enableDirectory = value; }
		}

		internal BoundingBox[] ViewOutline
		{
			get { return viewOutline; }
			set { viewOutline = value; }
		}

		internal int[] DeleteActivator
		{
			get { return deleteActivator; }
			set { deleteActivator = value; }
		}

		/// <summary>
		/// rootPath and the incoming addressHeader are ignored. Cloning leaves showBuilder
		/// untouched, and showBuilder must be non-null.
		/// </summary>
		internal double[] ReduceReference(int rootPath, PdfMatrix captionCollection, double[] addressHeader)
		{
			addressHeader = (double[])showBuilder.Clone();
			captionCollection.TransformPoints(addressHeader);
			return addressHeader;
		}

		/// <summary>
		/// nextWrapper only sets EnableDirectory. queryHandle and messageMap go to the factory's
		/// nextWrapper and queryHandle parameters.
		/// </summary>
		internal static ProjectInfo PrintFile(Stream rootPath, string captionCollection, string addressHeader, int lockHandle, bool nextWrapper, bool queryHandle, bool messageMap)
		{
			ProjectInfo tParameterList = new ProjectInfo();

			try
			{
				tParameterList.SearchBitmap = MenuStack.ToggleTextFile(rootPath, captionCollection, addressHeader, lockHandle, queryHandle, messageMap);
			}
			catch
			{
			}

			tParameterList.EnableDirectory = nextWrapper;

			return tParameterList;
		}
	}
}
