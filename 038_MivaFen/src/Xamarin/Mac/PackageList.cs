/*
 * Stores a set of string, numeric, box and map values behind plain get/set properties, and derives
 * a bit-flag integer from several of them in ViewPackage. The constructor fills the strings with
 * empty values and the numbers with fixed defaults; later assignments are not validated.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
	internal class PackageList
	{
		private string editStub;

		private string loadAssembly;

		private string clearDatabase;

		private string clonePage;

		private double splitOptions;

		private bool updateContext;

		private string extractStore;

		private double[] searchMenu;

		private double processImage;

		private double sortComponent;

		private string loadFunction = PaneInfo.ReplaceView(69015);

		private double attachDevice;

		private double closeDevice;

		private double splitPath;

		private double changeConfig;

		private double attachBuilder;

		private double findDockingPane;

		/// <summary>
		/// Created once in the constructor and exposed without a setter, so callers fill this same
		/// dictionary instead of replacing it.
		/// </summary>
		private Dictionary<int, double> uncheckAssistant;

		private double freeSelection;

		private double registerGroup;

		private int editPath;

		private int loadStub;

		internal double FreeSelection
		{
			get
			{
				return this.freeSelection;
			}
			set
			{
				this.freeSelection = value;
			}
		}

		internal double RegisterGroup
		{
			get
			{
				return this.registerGroup;
			}
			set
			{
				this.registerGroup = value;
			}
		}

		internal int EditPath
		{
			get
			{
				return this.editPath;
			}
			set
			{
				this.editPath = value;
			}
		}

		internal int LoadStub
		{
			get
			{
				return this.loadStub;
			}
			set
			{
				this.loadStub = value;
			}
		}

		internal string EditStub
		{
			get
			{
				return this.editStub;
			}
			set
			{
				this.editStub = value;
			}
		}

		internal string LoadAssembly
		{
			get
			{
				return this.loadAssembly;
			}
			set
			{
				this.loadAssembly = value;
			}
		}

		internal string ClearDatabase
		{
			get
			{
				return this.clearDatabase;
			}
			set
			{
				this.clearDatabase = value;
			}
		}

		internal string ClonePage
		{
			get
			{
				return this.clonePage;
			}
			set
			{
				this.clonePage = value;
			}
		}

		internal double SplitOptions
		{
			get
			{
				return this.splitOptions;
			}
			set
			{
				this.splitOptions = value;
			}
		}

		internal bool UpdateContext
		{
			get
			{
				return this.updateContext;
			}
			set
			{
				this.updateContext = value;
			}
		}

		internal string ExtractStore
		{
			get
			{
				return this.extractStore;
			}
			set
			{
				this.extractStore = value;
			}
		}

		/// <summary>
		/// The array is stored and returned by reference, so writing into it through either the
		/// getter or the assigned array changes this object's values.
		/// </summary>
		internal double[] SearchMenu
		{
			get
			{
				return this.searchMenu;
			}
			set
			{
				this.searchMenu = value;
			}
		}

		internal double ProcessImage
		{
			get
			{
				return this.processImage;
			}
			set
			{
				this.processImage = value;
			}
		}

		internal double SortComponent
		{
			get
			{
				return this.sortComponent;
			}
			set
			{
				this.sortComponent = value;
			}
		}

		internal string LoadFunction
		{
			get
			{
				return this.loadFunction;
			}
			set
			{
				this.loadFunction = value;
			}
		}

		internal double AttachDevice
		{
			get
			{
				return this.attachDevice;
			}
			set
			{
				this.attachDevice = value;
			}
		}

		internal double CloseDevice
		{
			get
			{
				return this.closeDevice;
			}
			set
			{
				this.closeDevice = value;
			}
		}

		internal double SplitPath
		{
			get
			{
				return this.splitPath;
			}
			set
			{
				this.splitPath = value;
			}
		}

		internal double ChangeConfig
		{
			get
			{
				return this.changeConfig;
			}
			set
			{
				this.changeConfig = value;
			}
		}

		internal double AttachBuilder
		{
			get
			{
				return this.attachBuilder;
			}
			set
			{
				this.attachBuilder = value;
			}
		}

		internal double FindDockingPane
		{
			get
			{
				return this.findDockingPane;
			}
			set
			{
				this.findDockingPane = value;
			}
		}

		internal Dictionary<int, double> UncheckAssistant
		{
			get
			{
				return this.uncheckAssistant;
			}
		}

		/// <summary>
		/// Combines independent bits: 1 when UpdateContext is true; exactly one of 32 or 4,
		/// depending on LoadFunction; 64 for a negative SplitOptions; 131072 from two EditStub
		/// tests; and 262144 from ClonePage. For example, UpdateContext true, SplitOptions -12 and
		/// no other match give 1 + 4 + 64 = 69.
		/// </summary>
		internal int ViewPackage
		{
			get
			{
				int flags = 0;
				if (this.UpdateContext)
				{
					flags |= 1;
				}
				// Exact string comparison; any other LoadFunction, including an empty one, sets 4
				// instead.
				if (this.LoadFunction == PaneInfo.ReplaceView(68925) || this.LoadFunction == PaneInfo.ReplaceView(68968))
				{
					flags |= 32;
				}
				else
				{
					flags |= 4;
				}
				if (this.SplitOptions < 0)
				{
					flags |= 64;
				}
				// EditStub must be non-null here. The constructor starts it empty, but the setter
				// accepts null, and calling IndexOf on null throws.
				if (this.EditStub.IndexOf(PaneInfo.ReplaceView(69001)) >= 0 || this.EditStub.EndsWith(PaneInfo.ReplaceView(69010)))
				{
					flags |= 131072;
				}
				if (this.ClonePage == PaneInfo.ReplaceView(68814))
				{
					flags |= 262144;
				}
				return flags;
			}
		}

		internal PackageList()
		{
			this.editStub = "";
			this.loadAssembly = "";
			this.clearDatabase = "";
			this.clonePage = "";
			this.splitOptions = 0;
			this.updateContext = false;
			this.extractStore = "";
			// Default four-number box. The numeric defaults that follow are fixed, while
			// freeSelection, registerGroup, editPath and loadStub stay at 0.
			double[] bounds = new double[] { -50, -200, 1000, 900 };
			this.searchMenu = bounds;
			this.processImage = -100;
			this.sortComponent = 50;
			this.loadFunction = PaneInfo.ReplaceView(69015);
			this.attachDevice = 700;
			this.closeDevice = 480;
			this.splitPath = 800;
			this.changeConfig = -200;
			this.attachBuilder = 0;
			this.findDockingPane = 80;
			this.uncheckAssistant = new Dictionary<int, double>();
		}
	}
}
