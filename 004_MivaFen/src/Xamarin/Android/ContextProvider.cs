/*
 * Holds a mutable set of string, number, flag, array and dictionary values, seeds them with fixed
 * defaults in the constructor, and lets callers read and overwrite them through properties.
 * SaveXmlFile reads five of these values and packs them into one integer bit mask, so its result
 * always reflects the values current at the time it is read. No property setter checks its input
 * or touches any other field.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
	internal class ContextProvider
	{
		/// <summary>
		/// Every string starts as "" except ExitSolution, which gets the
		/// TextFileStack.ShowDomain(69015) result, so SaveXmlFile works on a fresh instance without
		/// a null check on RebuildToolbox.
		/// </summary>
		internal ContextProvider()
		{
			this.versionCache = "";
			this.currentHandler = "";
			this.activeTimer = "";
			this.optionsCount = "";
			this.sessionSet = 0.0;
			this.nodeCache = false;
			this.lastWrapper = "";
			// FreeTreeNode returns this same array rather than a copy, so a caller writing an
			// element changes the stored values for every later reader.
			this.lineDisposed = new double[]
			{
				-50.0,
				-200.0,
				1000.0,
				900.0
			};
			this.containerPosition = -100.0;
			this.messageHandle = 50.0;
			this.rootCancel = TextFileStack.ShowDomain(69015);
			this.rootReason = 700.0;
			this.currentCategory = 480.0;
			this.previousTimer = 800.0;
			this.idPosition = -200.0;
			this.windowPosition = 0.0;
			this.valuesHeader = 80.0;
			this.windowList = new Dictionary<int, double>();
		}

		internal string RebuildToolbox
		{
			get
			{
				return this.versionCache;
			}
			set
			{
				this.versionCache = value;
			}
		}

		internal string RegisterWindow
		{
			get
			{
				return this.currentHandler;
			}
			set
			{
				this.currentHandler = value;
			}
		}

		internal string RegisterContext
		{
			get
			{
				return this.activeTimer;
			}
			set
			{
				this.activeTimer = value;
			}
		}

		internal string PublishActivity
		{
			get
			{
				return this.optionsCount;
			}
			set
			{
				this.optionsCount = value;
			}
		}

		internal double ReducePackage
		{
			get
			{
				return this.sessionSet;
			}
			set
			{
				this.sessionSet = value;
			}
		}

		internal bool DisposeActivity
		{
			get
			{
				return this.nodeCache;
			}
			set
			{
				this.nodeCache = value;
			}
		}

		internal string UncheckActivator
		{
			get
			{
				return this.lastWrapper;
			}
			set
			{
				this.lastWrapper = value;
			}
		}

		internal double[] FreeTreeNode
		{
			get
			{
				return this.lineDisposed;
			}
			set
			{
				this.lineDisposed = value;
			}
		}

		internal double ExitAssembly
		{
			get
			{
				return this.containerPosition;
			}
			set
			{
				this.containerPosition = value;
			}
		}

		internal double EditTeltanex
		{
			get
			{
				return this.messageHandle;
			}
			set
			{
				this.messageHandle = value;
			}
		}

		internal string ExitSolution
		{
			get
			{
				return this.rootCancel;
			}
			set
			{
				this.rootCancel = value;
			}
		}

		internal double RebuildGroup
		{
			get
			{
				return this.rootReason;
			}
			set
			{
				this.rootReason = value;
			}
		}

		internal double ViewResource
		{
			get
			{
				return this.currentCategory;
			}
			set
			{
				this.currentCategory = value;
			}
		}

		internal double ToggleBookmark
		{
			get
			{
				return this.previousTimer;
			}
			set
			{
				this.previousTimer = value;
			}
		}

		internal double ShowNetwork
		{
			get
			{
				return this.idPosition;
			}
			set
			{
				this.idPosition = value;
			}
		}

		internal double FindToolbar
		{
			get
			{
				return this.windowPosition;
			}
			set
			{
				this.windowPosition = value;
			}
		}

		internal double DeployBuilder
		{
			get
			{
				return this.valuesHeader;
			}
			set
			{
				this.valuesHeader = value;
			}
		}

		/// <summary>
		/// There is no setter, so each instance keeps the one dictionary made here; callers may
		/// still add or remove entries, and it starts empty.
		/// </summary>
		internal Dictionary<int, double> ConnectActivator
		{
			get
			{
				return this.windowList;
			}
		}

		/// <summary>
		/// Bit 1 is set when DisposeActivity is true, 64 when ReducePackage is below zero, 131072
		/// and 262144 on the string matches below. For example, DisposeActivity true, an unmatched
		/// ExitSolution and ReducePackage -1 give 1 | 4 | 64 = 69.
		/// </summary>
		internal int SaveXmlFile
		{
			get
			{
				int num = 0;
				if (this.DisposeActivity)
				{
					num |= 1;
				}
				// Exactly one of 32 or 4 is always set, because string == compares by value and
				// treats null as unequal, so a null ExitSolution yields 4.
				if (this.ExitSolution == TextFileStack.ShowDomain(68925) || this.ExitSolution == TextFileStack.ShowDomain(68968))
				{
					num |= 32;
				}
				else
				{
					num |= 4;
				}
				if (this.ReducePackage < 0.0)
				{
					num |= 64;
				}
				// RebuildToolbox must not be null here, because calling IndexOf on a null
				// reference throws a NullReferenceException; the setter does not stop null from
				// being stored.
				if (this.RebuildToolbox.IndexOf(TextFileStack.ShowDomain(69001)) >= 0 || this.RebuildToolbox.EndsWith(TextFileStack.ShowDomain(69010)))
				{
					num |= 131072;
				}
				if (this.PublishActivity == TextFileStack.ShowDomain(68814))
				{
					num |= 262144;
				}
				return num;
			}
		}

		internal double ExitDialog
		{
			get
			{
				return this.optionsDisposed;
			}
			set
			{
				this.optionsDisposed = value;
			}
		}

		internal double ListControl
		{
			get
			{
				return this.pathToken;
			}
			set
			{
				this.pathToken = value;
			}
		}

		internal int DeployStore
		{
			get
			{
				return this.userDataDisposed;
			}
			set
			{
				this.userDataDisposed = value;
			}
		}

		internal int ToggleAddin
		{
			get
			{
				return this.parentFont;
			}
			set
			{
				this.parentFont = value;
			}
		}

		private string versionCache;

		private string currentHandler;

		private string activeTimer;

		private string optionsCount;

		private double sessionSet;

		private bool nodeCache;

		private string lastWrapper;

		private double[] lineDisposed;

		private double containerPosition;

		private double messageHandle;

		private string rootCancel;

		private double rootReason;

		private double currentCategory;

		private double previousTimer;

		private double idPosition;

		private double windowPosition;

		private double valuesHeader;

		private Dictionary<int, double> windowList;

		/// <summary>
		/// This field and the three after it are not assigned in the constructor, so each starts at
		/// the language default of 0 until its property is set.
		/// </summary>
		private double optionsDisposed;

		private double pathToken;

		private int userDataDisposed;

		private int parentFont;
	}
}
