/*
 * Holds a loaded SolutionEditor for one item, together with flags, a double array, bounding boxes
 * and an int array, and builds that holder from a stream or from names through SortEditor.
 * SortEditor asks SolutionEditor.ShowContext for the editor and carries on even when that call
 * throws, so callers must allow RegisterQueue to be null. DisposePane then maps the stored doubles
 * through a matrix.
 */
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.ImageManipulation;
using MivaFen.RenderingProxy;
using MivaFen.Graphics;
using MivaFen.Common;

namespace SeldaZo
{
	internal class ActionEventArgs
	{
		private SolutionEditor userDataAvailable;
		private bool userDataInitialized;
		private bool valuesAvailable;
		private bool colorHandle;
		private double[] timerDisposed;
		private bool activePath;
		private BoundingBox[] rootHandler;
		private int[] urlMap;

		public ActionEventArgs()
		{
		}

		internal SolutionEditor RegisterQueue
		{
			get
			{
				return userDataAvailable;
			}
			set
			{
				userDataAvailable = value;
			}
		}

		internal bool ProcessBuilder
		{
			get
			{
				return userDataInitialized;
			}
			set
			{
				userDataInitialized = value;
			}
		}

		internal bool JoinReference
		{
			get
			{
				return valuesAvailable;
			}
			set
			{
				valuesAvailable = value;
			}
		}

		internal bool OpenAddin
		{
			get
			{
				return colorHandle;
			}
			set
			{
				colorHandle = value;
			}
		}

		internal double[] EnableMethod
		{
			get
			{
				return timerDisposed;
			}
			set
			{
				timerDisposed = value;
			}
		}

		internal bool UncheckStore
		{
			get
			{
				return activePath;
			}
			set
			{
				activePath = value;
			}
		}

		internal BoundingBox[] ReplaceForm
		{
			get
			{
				return rootHandler;
			}
			set
			{
				rootHandler = value;
			}
		}

		internal int[] InsertForm
		{
			get
			{
				return urlMap;
			}
			set
			{
				urlMap = value;
			}
		}

		/// <summary>
		/// Clones EnableMethod before TransformPoints, so the stored array keeps its untransformed
		/// values. EnableMethod must be set first or the Clone call fails.
		/// </summary>
		internal double[] DisposePane(int userDataAvailable, PdfMatrix userDataInitialized, double[] valuesAvailable)
		{
			valuesAvailable = (double[])timerDisposed.Clone();
			userDataInitialized.TransformPoints(valuesAvailable);
			return valuesAvailable;
		}

		internal static ActionEventArgs SortEditor(Stream userDataAvailable, string userDataInitialized, string valuesAvailable, int colorHandle, bool timerDisposed, bool activePath, bool rootHandler)
		{
			ActionEventArgs urlMap = new ActionEventArgs();
			try
			{
				SolutionEditor firstVersion = SolutionEditor.ShowContext(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle, activePath, rootHandler);
				urlMap.RegisterQueue = firstVersion;
			}
			catch { }
			urlMap.UncheckStore = timerDisposed;
			return (urlMap);
		}
	}
}
