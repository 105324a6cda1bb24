/*
 * Holds two integers and an optional link to another DirectoryTree, so instances can be chained
 * through AttachServer; each value is a plain read-write property.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	class DirectoryTree
	{
		private DirectoryTree sessionCount;

		private Int32 activePath;
		private Int32 filterInitialized;

		/// <summary>
		/// The first argument is stored as EnableToolbar and the second as DisposeDialog, while
		/// AttachServer stays null until it is set.
		/// </summary>
		internal DirectoryTree(Int32 sessionCount, Int32 activePath)
		{
			this.activePath = sessionCount;
			filterInitialized = activePath;
		}

		internal DirectoryTree AttachServer
		{
			get
			{
				return sessionCount;
			}
			set
			{
				sessionCount = value;
			}
		}

		internal Int32 EnableToolbar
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

		internal Int32 DisposeDialog
		{
			get
			{
				return filterInitialized;
			}
			set
			{
				filterInitialized = value;
			}
		}
	}
}
