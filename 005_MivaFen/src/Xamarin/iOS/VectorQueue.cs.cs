/*
 * Mutable holder for a ReferenceSite array, two integers and two MethodInvoker references, each
 * exposed as a read-write property that stores and returns the value as given, with no validation.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal class VectorQueue 
	{
		/// <summary>
		/// The getter hands out this same array reference, so element changes made by callers
		/// through DisposeDialog also change this instance.
		/// </summary>
		private ReferenceSite[] sessionCount;
		private Int32 activePath;
		private Int32 filterInitialized;
		private MethodInvoker parentQuery;
		private MethodInvoker optionsCollection;

		internal ReferenceSite[] DisposeDialog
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

		internal Int32 BatchBuildAction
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

		internal Int32 LoadDialog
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

		internal MethodInvoker FindClient
		{
			get
			{
				return parentQuery;
			}
			set
			{
				parentQuery = value;
			}
		}

		internal MethodInvoker OpenAddin
		{
			get
			{
				return optionsCollection;
			}
			set
			{
				optionsCollection = value;
			}
		}
	}
}
