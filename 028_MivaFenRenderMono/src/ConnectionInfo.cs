/*
 * Holds a loaded BitmapInfo together with several flags, an array of point coordinates, bounding
 * boxes and integers. DeployControl builds an instance by loading through BitmapInfo.CheckPath.
 * SaveDisk maps the stored coordinates through a matrix.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.Core;using MivaFen.Graphics;


namespace MivaFen.Render.Mono
{
	internal class ConnectionInfo
	{
		BitmapInfo dataEnabled;
		bool wrapperDisposed;
		bool wrapperHandle;
		bool wrapperList;
		double[] address;
		bool previousOutput;
		BoundingBox[] variableID;
		int[] timerList;

		public ConnectionInfo ()
		{
		}

		internal BitmapInfo ListRegistry
		{
			get
			{
				return (dataEnabled);
			}

			set
			{
				dataEnabled = value;
			}
		}

		internal bool UnregisterView
		{
			get
			{
				return (wrapperDisposed);
			}

			set
			{
				wrapperDisposed = value;
			}
		}

		internal bool AddOptions
		{
			get
			{
				return (wrapperHandle);
			}

			set
			{
				wrapperHandle = value;
			}
		}

		internal bool HideNode
		{
			get
			{
				return (wrapperList);
			}

			set
			{
				wrapperList = value;
			}
		}

		internal double[] UpdateDialog
		{
			get
			{
				return (address);
			}

			set
			{
				address = value;
			}
		}

		internal bool ReduceClient
		{
			get
			{
				return (previousOutput);
			}

			set
			{
				previousOutput = value;
			}
		}

		internal BoundingBox[] BuildNetwork
		{
			get
			{
				return (variableID);
			}

			set
			{
				variableID = value;
			}
		}

		internal int[] TestCommand
		{
			get
			{
				return (timerList);
			}

			set
			{
				timerList = value;
			}
		}

		/// <summary>
		/// Transforms a clone, so the stored array stays unchanged. The int argument and the passed
		/// array's contents are not used. A null stored array makes Clone throw.
		/// </summary>
		internal double[] SaveDisk(int dataEnabled , PdfMatrix wrapperDisposed , double[] wrapperHandle)
		{
			wrapperHandle = (double[])address.Clone();
			wrapperDisposed.TransformPoints(wrapperHandle);
			return wrapperHandle;
		}

		internal static ConnectionInfo DeployControl(Stream dataEnabled , string wrapperDisposed , string wrapperHandle , int wrapperList , bool address , bool previousOutput , bool variableID )
		{
			ConnectionInfo retVal = new ConnectionInfo();

			// Any exception from loading is swallowed and ListRegistry stays null, so callers must
			// check it.
			try
			{
				// The second and third bool arguments go to CheckPath's last two parameters. The
				// first bool is only stored in ReduceClient.
				retVal.ListRegistry = BitmapInfo.CheckPath(dataEnabled , wrapperDisposed , wrapperHandle , wrapperList , previousOutput , variableID);
			}
			catch
			{
			}

			retVal.ReduceClient = address;
			return retVal;

		}
	}
}
