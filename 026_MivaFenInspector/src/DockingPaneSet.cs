/*
 * Wraps a two-entry array whose first entry is a name and whose second is a settings dictionary.
 * It exposes the dictionary's type number, optional number array, byte data and inner PaneHelper.
 * Pixel conversion, value copying and RemoveAspect are handed to that inner PaneHelper.
 * UncheckServer copies as many input values as the type number.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Inspector
{
	public class DockingPaneSet : PaneHelper
	{
		/// <summary>
		/// The inner PaneHelper; it stays null when neither the uriHeader entry nor the type number
		/// yields one, and the delegating members then throw.
		/// </summary>
		private PaneHelper m_defaultHash;

		internal DockingPaneSet(WindowInfo arr)
			: base(arr)
		{
			// Index 1 must hold a StoreSettings; a stored uriHeader entry takes precedence over
			// the type number.
			StoreSettings storeSettings = SplitMenu[1] as StoreSettings;
			FormToken token = storeSettings[TextFileConverter.uriHeader];
			if (token != null)
			{
				m_defaultHash = PaneHelper.UncheckControl(token);
			}
			if (m_defaultHash == null)
			{
				// Types 1, 3 and 4 map to ConditionResolver, ReferenceInfo and PackageManager; any
				// other value leaves m_defaultHash null.
				switch (storeSettings.ViewProcess("Type", -1))
				{
					case 1:
						m_defaultHash = new ConditionResolver();
						break;
					case 3:
						m_defaultHash = new ReferenceInfo();
						break;
					case 4:
						m_defaultHash = new PackageManager();
						break;
				}
			}
			variableLength = MenuTree.SingleDebug;
			valuesID = "1.0";
			windowList = "MivaFen";
		}

		public DockingPaneSet()
			: base(new WindowInfo())
		{
			// The name and dictionary are added first, because the SplitSymbol and ExitEditor
			// setters read SplitMenu[1].
			SplitMenu.ConnectDirectory(new ImageLayout("Names"));
			StoreSettings storeSettings = new StoreSettings();
			SplitMenu.ConnectDirectory(storeSettings);
			SplitSymbol = new ReferenceInfo();
			ExitEditor = 3;
			variableLength = MenuTree.SingleDebug;
			valuesID = "1.0";
			windowList = "MivaFen";
		}

		internal WindowInfo SplitMenu
		{
			get
			{
				return	ClearFunction as WindowInfo;
			}
		}

		public byte[] RebuildBookmark
		{
			get
			{
				StoreSettings storeSettings = SplitMenu[1] as StoreSettings;
				return storeSettings.UnregisterIcon;
			}
			set
			{
				StoreSettings storeSettings = SplitMenu[1] as StoreSettings;
				storeSettings.UnregisterIcon = value;
			}
		}

		public PaneHelper SplitSymbol
		{
			get
			{
				return m_defaultHash;
			}
			set
			{
				// A null value removes the uriHeader entry; otherwise the entry is replaced by the
				// new inner PaneHelper's ClearFunction.
				StoreSettings storeSettings = SplitMenu[1] as StoreSettings;
				if (value == null)
				{
					storeSettings[TextFileConverter.uriHeader] = null;
				}
				m_defaultHash = value;
				if (m_defaultHash != null)
				{
					storeSettings[TextFileConverter.uriHeader] = m_defaultHash.ClearFunction;
				}
			}
		}

		public int ExitEditor
		{
			get
			{
				StoreSettings storeSettings = SplitMenu[1] as StoreSettings;
				// Returns -1 when "Type" is absent.
				return storeSettings.ViewProcess("Type", -1);
			}
			set
			{
				// Accepts only 1, 3 and 4, the same numbers the array constructor maps to an inner
				// PaneHelper.
				if (value != 1 && value != 3 && value != 4)
				{
					throw new ArgumentOutOfRangeException("Document.Catalog", "Invalid document type.");
				}
				StoreSettings storeSettings = SplitMenu[1] as StoreSettings;
				storeSettings[TextFileConverter.firstUri] = new StoreStack((double)value);
			}
		}

		public double[] FreeSolution
		{
			get
			{
				double[] array = null;
				StoreSettings storeSettings = SplitMenu[1] as StoreSettings;
				WindowInfo windowInfo = storeSettings[TextFileConverter.sessionEnabled] as WindowInfo;
				if (windowInfo != null)
				{
					array = windowInfo.ExtractImage();
				}
				return array;
			}
			set
			{
				StoreSettings storeSettings = SplitMenu[1] as StoreSettings;
				// A null value removes the entry instead of storing an empty array.
				if (value != null)
				{
					storeSettings[TextFileConverter.sessionEnabled] = new WindowInfo(value);
				}
				else
				{
					storeSettings[TextFileConverter.sessionEnabled] = null;
				}
			}
		}

		public override int EnableToolbar
		{
			get
			{
				// The component count equals the type number, e.g. 3 after the public constructor.
				return ExitEditor;
			}
		}

		internal override MenuTree RemoveAspect
		{
			get
			{
				return	m_defaultHash.RemoveAspect;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void GenerateEmulator(double[] values, int valuesStartIndex, byte[] buffer, int bufferOffset, int length)
		{
			m_defaultHash.GenerateEmulator(values, valuesStartIndex, buffer, bufferOffset, length);
		}

		internal override void DetachWindow(double[] collection, int startAddress, double[] logSets, int indexStart)
		{
			m_defaultHash.DetachWindow(collection, startAddress, logSets, indexStart);
		}

		internal override DeploymentResolver UncheckServer(double[] data)
		{
			// Copies the first ExitEditor values, e.g. data[0] to data[2] for type 3; Array.Copy
			// throws if data is shorter.
			PluginOptions pluginOptions = new PluginOptions(this);
			pluginOptions.UpdateView = new double[ExitEditor];
			Array.Copy(data, pluginOptions.UpdateView, pluginOptions.UpdateView.Length);
			return pluginOptions;
		}
	}
}
