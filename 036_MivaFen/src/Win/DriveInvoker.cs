/*
 * Holds two settable flags, plus an eight-slot int array and a BitmapManager reference that the
 * constructor sets to zeroes and null and that have no setters.
 */
namespace MivaFen.Win
{
	internal class DriveInvoker
	{
		private bool exitSolution;
		private bool editResource;
		private BitmapManager selection;
		private int[] config;

		internal DriveInvoker()
		{
			config = new int[8];
			selection = null;
		}

		internal bool ExitSolution
		{
			get
			{
				return exitSolution;
			}
			set
			{
				exitSolution = value;
			}
		}

		internal bool EditResource
		{
			get
			{
				return editResource;
			}
			set
			{
				editResource = value;
			}
		}

		internal BitmapManager DeploySelection
		{
			get
			{
				return selection;
			}
		}

		/// <summary>
		/// Returns the stored array itself, so callers edit its slots in place.
		/// </summary>
		internal int[] GenerateConfig
		{
			get
			{
				return config;
			}
		}
	}
}
