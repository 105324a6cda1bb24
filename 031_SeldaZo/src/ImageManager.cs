/*
 * Holds the serializer for one font together with flags and arrays that other code sets;
 * ShowDockingPane creates it from a stream, and ActionLayout reads its serializer through
 * ListDrive.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
namespace SeldaZo
{
	internal class ImageManager
	{
		private TextFileSerializer colorAvailable;

		private bool outputCount;

		private bool session;

		private bool generatorHandle;

		private double[] fontToken;

		private bool rootFilter;

		private BoundingBox[] wrapperPosition;

		private int[] handlerDisposed;

		internal TextFileSerializer ListDrive
		{
			get
			{
				return colorAvailable;
			}
			set
			{
				colorAvailable = value;
			}
		}

		internal bool HideResource
		{
			get
			{
				return outputCount;
			}
			set
			{
				outputCount = value;
			}
		}

		internal bool InsertMenu
		{
			get
			{
				return session;
			}
			set
			{
				session = value;
			}
		}

		internal bool SearchToolbar
		{
			get
			{
				return generatorHandle;
			}
			set
			{
				generatorHandle = value;
			}
		}

		internal double[] CloneDialog
		{
			get
			{
				return fontToken;
			}
			set
			{
				fontToken = value;
			}
		}

		internal bool CheckView
		{
			get
			{
				return rootFilter;
			}
			set
			{
				rootFilter = value;
			}
		}

		internal BoundingBox[] UncheckDomain
		{
			get
			{
				return wrapperPosition;
			}
			set
			{
				wrapperPosition = value;
			}
		}

		internal int[] FindProcess
		{
			get
			{
				return handlerDisposed;
			}
			set
			{
				handlerDisposed = value;
			}
		}

		internal double[] Disconnect(int colorAvailable, PdfMatrix outputCount, double[] session)
		{
			// The incoming array is replaced by a copy of CloneDialog, so the stored values stay
			// untouched while the copy is transformed by the matrix; CloneDialog must be set
			// first.
			session = (double[])fontToken.Clone();
			outputCount.TransformPoints(session);
			return session;
		}

		internal static ImageManager ShowDockingPane(Stream colorAvailable, string outputCount, string session, int generatorHandle, bool fontToken, bool rootFilter, bool wrapperPosition)
		{
			ImageManager result = new ImageManager();
			// If ReplaceClient throws, the exception is discarded and ListDrive stays null, which
			// RebuildDialog in ActionLayout treats as no serializer; CheckView is set either way.
			try
			{
				result.ListDrive = TextFileSerializer.ReplaceClient(colorAvailable, outputCount, session, generatorHandle, rootFilter, wrapperPosition);
			}
			catch
			{
			}
			result.CheckView = fontToken;
			return result;
		}
	}
}
