/*
 * Holds five int values, a short and a byte behind read/write properties. OpenAspect zeroes every
 * one of them except the value behind HideActivity, which it leaves as it is.
 */
using System;

namespace MivaFen.Wpf
{
	internal class ControlToken
	{
		#region Fields

		private int valuesEnabled;
		private int optionsCollection;
		private int currentMessage;
		private int currentLog;
		private int firstId;
		private short parentFilter;
		private byte colorHandle;

		#endregion
		#region Properties

		internal int HideActivity
		{
			get { return valuesEnabled; }
			set { valuesEnabled = value; }
		}

		internal int BatchBuildForm
		{
			get { return optionsCollection; }
			set { optionsCollection = value; }
		}

		internal int Build
		{
			get { return currentMessage; }
			set { currentMessage = value; }
		}

		internal int ExitView
		{
			get { return currentLog; }
			set { currentLog = value; }
		}

		internal int SelectGroup
		{
			get { return firstId; }
			set { firstId = value; }
		}

		internal short ToggleStore
		{
			get { return parentFilter; }
			set { parentFilter = value; }
		}

    internal byte OrderTreeNode
		{
			get { return colorHandle; }
			set { colorHandle = value; }
		}

		#endregion
		internal void OpenAspect()
		{
			optionsCollection = 0;
			currentMessage = 0;
			currentLog = 0;
			firstId = 0;
			parentFilter = 0;
			colorHandle = 0;
		}

		#region Overridden methods

		/// <summary>
		/// Formats ExitView, SelectGroup, BatchBuildForm and Build, in that order, through a format
		/// string from AssemblyDesigner.ViewDomain. ToggleStore, OrderTreeNode and HideActivity are
		/// left out.
		/// </summary>
		public override string ToString()
		{
      return String.Format(AssemblyDesigner.ViewDomain(81881), currentLog,
        firstId, optionsCollection, currentMessage);
		}

		#endregion
	}
}
