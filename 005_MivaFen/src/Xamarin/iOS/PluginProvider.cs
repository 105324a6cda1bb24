/*
 * Holds one parsed element: its identifier value, its content length and offset, and a copy of the
 * whole encoded element. It also has a child list, which IconInfo fills for constructed elements.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
	internal class PluginProvider
	{
		private int sessionCount;
		private int activePath;
		private int filterInitialized;
		private byte[] parentQuery;
		private List<PluginProvider> optionsCollection;

		/// <summary>
		/// The arguments, in order, are the identifier value, the content length, the content
		/// offset within the element bytes, and the element bytes.
		/// </summary>
		internal PluginProvider(int sessionCount, int activePath, int filterInitialized, byte[] parentQuery)
		{
			this.filterInitialized = sessionCount;
			this.sessionCount = activePath;
			this.activePath = filterInitialized;
			this.parentQuery = parentQuery;
			optionsCollection = new List<PluginProvider>();
		}

		internal int DisposeDialog
		{
			get
			{
				return filterInitialized;
			}
		}
		internal byte[] BatchBuildAction
		{
			get
			{
				return parentQuery;
			}
		}
		/// <summary>
		/// Copies out only the content, as a fresh array on every access.
		/// </summary>
		internal byte[] LoadDialog
		{
			get
			{
				byte[] numArray = new byte[sessionCount];
				Array.Copy(parentQuery, activePath, numArray, 0, sessionCount);
				return numArray;
			}
		}
		internal List<PluginProvider> FindClient
		{
			get
			{
				return optionsCollection;
			}
		}

	}
}
