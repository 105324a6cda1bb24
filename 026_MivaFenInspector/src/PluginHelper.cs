/*
 * Interpolates between two coefficient arrays stored in the inherited DisconnectConnection store.
 * Slot 0 holds DisableAction and slot 1 holds RegisterResource, each wrapped in a WindowInfo; slot
 * 2 holds a StoreStack for the exponent. ClearFile clamps its input to the PrintActivity range,
 * raises it to the exponent UnregisterComponent, and blends the two arrays element by element.
 * When UnregisterQueue is set, it also clamps each result. DetachDirectory supplies the output
 * length, falling back to the array lengths.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MivaFen.Inspector
{
	// Token: 0x02000174 RID: 372
	public class PluginHelper : ProjectQueue
	{
		// Token: 0x06000774 RID: 1908 RVA: 0x00022492 File Offset: 0x00020692
		internal PluginHelper(FormSet logID) : base(logID)
		{
		}

		// Token: 0x06000775 RID: 1909 RVA: 0x0002249C File Offset: 0x0002069C
		public PluginHelper()
		{
			// Slot 2 starts at double.MinValue, written here as its literal.
			base.DisconnectConnection[2] = new StoreStack(-1.7976931348623157E+308);
		}

		// Token: 0x06000776 RID: 1910 RVA: 0x000224CC File Offset: 0x000206CC
		internal PluginHelper(bool logID) : this()
		{
			// Sets up a one-entry PrintActivity of [double.MinValue], a one-entry UnregisterQueue
			// of [double.MaxValue], an exponent of 1.0 and a zero-filled DisableAction of nine
			// entries.
			double[] array = new double[1];
			array[0] = double.MinValue;
			this.PrintActivity = array;
			double[] array2 = new double[1];
			array2.SetValue(double.MaxValue, 0);
			this.UnregisterQueue = array2;
			this.UnregisterComponent = 1.0;
			this.DisableAction = new double[9];
			base.DisconnectConnection[2] = new StoreStack(-1.7976931348623157E+308);
		}

		// Token: 0x06000777 RID: 1911 RVA: 0x00022556 File Offset: 0x00020756
		public PluginHelper(double[] logID, double[] firstContainer, int nodeInstance)
		{
			this.DisableAction = logID;
			this.RegisterResource = firstContainer;
			this.UnregisterComponent = (double)nodeInstance;
			base.DisconnectConnection[2] = new StoreStack(-1.7976931348623157E+308);
		}

		// Token: 0x17000387 RID: 903
		// (get) Token: 0x06000778 RID: 1912 RVA: 0x00022598 File Offset: 0x00020798
		// (set) Token: 0x06000779 RID: 1913 RVA: 0x000225B4 File Offset: 0x000207B4
		public double[] DisableAction
		{
			get
			{
				double[] result = null;
				// Reads slot 0 back through WindowInfo.ExtractImage; returns null when the slot is
				// empty or holds another type.
				WindowInfo windowInfo = base.DisconnectConnection[0] as WindowInfo;
				bool flag = windowInfo != null;
				if (flag)
				{
					result = windowInfo.ExtractImage();
				}
				return result;
			}
			set
			{
				bool flag = value != null;
				if (flag)
				{
					// Each assignment wraps the array in a new WindowInfo; assigning null empties
					// the slot.
					base.DisconnectConnection[0] = new WindowInfo(value);
				}
				else
				{
					base.DisconnectConnection[0] = null;
				}
			}
		}

		// Token: 0x17000388 RID: 904
		// (get) Token: 0x0600077A RID: 1914 RVA: 0x000225E0 File Offset: 0x000207E0
		// (set) Token: 0x0600077B RID: 1915 RVA: 0x000225FC File Offset: 0x000207FC
		public double[] RegisterResource
		{
			get
			{
				double[] result = null;
				WindowInfo windowInfo = base.DisconnectConnection[1] as WindowInfo;
				bool flag = windowInfo != null;
				if (flag)
				{
					result = windowInfo.ExtractImage();
				}
				return result;
			}
			set
			{
				bool flag = value != null;
				if (flag)
				{
					base.DisconnectConnection[1] = new WindowInfo(value);
				}
				else
				{
					base.DisconnectConnection[1] = null;
				}
			}
		}

		// Token: 0x17000389 RID: 905
		// (get) Token: 0x0600077C RID: 1916 RVA: 0x00022628 File Offset: 0x00020828
		// (set) Token: 0x0600077D RID: 1917 RVA: 0x00022652 File Offset: 0x00020852
		public double UnregisterComponent
		{
			get
			{
				// Reads through DisconnectConnection.ToggleVector with a looked-up key and a
				// default of 0.0, while the setter stores a new StoreStack in slot 2.
				return base.DisconnectConnection.ToggleVector(TextFileTokenDomainLoader.CloneDialog(16818), 0.0);
			}
			set
			{
				base.DisconnectConnection[2] = new StoreStack(value);
			}
		}

		// Token: 0x1700038A RID: 906
		// (get) Token: 0x0600077E RID: 1918 RVA: 0x00022668 File Offset: 0x00020868
		internal override int DetachDirectory
		{
			get
			{
				int num = base.DetachDirectory;
				// When the base count equals a ReplaceFile value, the length of DisableAction is
				// used, then the length of RegisterResource, and a ReplaceFile value as the last
				// resort.
				bool flag = num == ConfigSetDomainLoader.ReplaceFile(1402907);
				if (flag)
				{
					double[] disableAction = this.DisableAction;
					bool flag2 = disableAction != null;
					if (flag2)
					{
						num = disableAction.Length;
					}
					else
					{
						double[] registerResource = this.RegisterResource;
						bool flag3 = registerResource != null;
						if (flag3)
						{
							num = registerResource.Length;
						}
						else
						{
							num = ConfigSetDomainLoader.ReplaceFile(1402911);
						}
					}
				}
				return num;
			}
		}

		// Token: 0x0600077F RID: 1919 RVA: 0x000226C0 File Offset: 0x000208C0
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override double[] ClearFile(double[] logID)
		{
			int detachDirectory = this.DetachDirectory;
			// Missing arrays are replaced by zero-filled ones of DetachDirectory entries; supplied
			// arrays need at least that many entries, or the loop reads past their end.
			double[] array = this.DisableAction;
			bool flag = array == null;
			if (flag)
			{
				array = new double[detachDirectory];
			}
			double[] array2 = this.RegisterResource;
			bool flag2 = array2 == null;
			if (flag2)
			{
				array2 = new double[detachDirectory];
			}
			double[] unregisterQueue = this.UnregisterQueue;
			// PrintActivity is read below without a null test, so it must be set before this
			// method is called.
			double[] printActivity = this.PrintActivity;
			double unregisterComponent = this.UnregisterComponent;
			// Clamps one element of the input to limits held in PrintActivity; which elements are
			// used is chosen by ReplaceFile values.
			double num = (logID[ConfigSetDomainLoader.ReplaceFile(1402915)] > printActivity[ConfigSetDomainLoader.ReplaceFile(1402919)]) ? printActivity[ConfigSetDomainLoader.ReplaceFile(1402939)] : ((logID[ConfigSetDomainLoader.ReplaceFile(1402923)] < printActivity[ConfigSetDomainLoader.ReplaceFile(1402927)]) ? printActivity[ConfigSetDomainLoader.ReplaceFile(1402935)] : logID[ConfigSetDomainLoader.ReplaceFile(1402931)]);
			// Math.Pow shapes the blend factor: a clamped input of 0.5 with an exponent of 2 gives
			// 0.25.
			double num2 = Math.Pow(num, unregisterComponent);
			double[] array3 = new double[detachDirectory];
			int i = ConfigSetDomainLoader.ReplaceFile(1402943);
			while (i < detachDirectory)
			{
				// Linear blend from DisableAction toward RegisterResource: with 0 and 10 at index
				// i and a factor of 0.25, the result is 2.5.
				array3[i] = array[i] + num2 * (array2[i] - array[i]);
				i += ConfigSetDomainLoader.ReplaceFile(1402947);
			}
			bool flag5 = unregisterQueue != null;
			if (flag5)
			{
				int j = ConfigSetDomainLoader.ReplaceFile(1402951);
				while (j < detachDirectory)
				{
					// Each output is clamped between two UnregisterQueue entries whose indexes
					// grow linearly with j, using coefficients from ReplaceFile values.
					array3[j] = (array3[j] > unregisterQueue[ConfigSetDomainLoader.ReplaceFile(1402955) * j + ConfigSetDomainLoader.ReplaceFile(1402959)]) ? unregisterQueue[ConfigSetDomainLoader.ReplaceFile(1402971) * j + ConfigSetDomainLoader.ReplaceFile(1402975)] : ((array3[j] < unregisterQueue[ConfigSetDomainLoader.ReplaceFile(1402963) * j]) ? unregisterQueue[ConfigSetDomainLoader.ReplaceFile(1402967) * j] : array3[j]);
					j += ConfigSetDomainLoader.ReplaceFile(1402979);
				}
			}
			return array3;
		}
	}
}
