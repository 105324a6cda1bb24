/*
 * Event data carrying a PathLoader plus a settable flag, which starts true only when the loader's
 * RegisterToolbar value is an AspectTable.
 */
using System;

namespace MivaFen.Inspector
{
	public class StoreSettings : EventArgs
	{
		#region Private members

		private PathLoader lineAvailable;
		private bool managerInitialized;

		#endregion

		#region Constructor

		internal StoreSettings(PathLoader lineAvailable)
		{
			this.lineAvailable = lineAvailable;

			// Computed once at construction, so later changes to RegisterToolbar don't update it;
			// handlers can overwrite it through RebuildAddin.
			this.managerInitialized = this.lineAvailable.RegisterToolbar is AspectTable;
		}

		#endregion

		#region Public properties

		public PathLoader SaveLine
		{
			get
			{ 
				return lineAvailable;
			}
		}

		public bool RebuildAddin
		{
			get
			{
				return managerInitialized;
			}
			set
			{
				managerInitialized = value;
			}
		}

		#endregion
	}
}
