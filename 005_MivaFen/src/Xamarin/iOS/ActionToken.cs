/*
 * Holds a list of VectorProvider.NetworkInvoker entries that GenerateRegistry builds from a
 * FormInvoker, plus a flag that CloseBookmark passes on to TreeNodeOptions.ExitDatabase.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
	internal class ActionToken
	{
		private bool optionsToken;
		private List<VectorProvider.NetworkInvoker> variableHandle;

		public ActionToken()
		{
		}

		internal void GenerateRegistry(VectorProvider optionsToken, FormInvoker variableHandle, bool nodeSet)
		{
			this.optionsToken = nodeSet;
			this.variableHandle = optionsToken.AllocatePath(0u, optionsToken.BatchBuildBitmap(0u, variableHandle));
		}

		/// <summary>
		/// Returns true at the first entry that ExitDatabase accepts, and false for an empty list.
		/// GenerateRegistry must run first, because the foreach fails on a null list.
		/// </summary>
		internal bool CloseBookmark(int[] optionsToken, int variableHandle, int nodeSet, MivaFen.Graphics.Fonts.Otf.OtfFont reasonPosition)
		{
			foreach (VectorProvider.NetworkInvoker current in this.variableHandle)
			{
				if (TreeNodeOptions.ExitDatabase(reasonPosition, current.optionsToken, optionsToken, variableHandle, nodeSet, this.optionsToken))
				{
					return true;
				}
			}
			return false;
		}
	}
}
