/*
 * Maps three input components to three clamped integer outputs through precomputed power-curve
 * tables. The first method must run before the others: it stores a MemoryHelperContextEditor,
 * fills one table per channel from that object's ranges, exponent divisors and maxima, and keeps
 * three reference values from a float array. managerInitialized turns three integers into three
 * floats with a curve that is linear below a threshold and cubic above, scaled by those reference
 * values, while activeMessage multiplies a float triple by the stored 3x3 matrix and reads each
 * result from its table.
 */
using System;

namespace MivaFen.Inspector
{
	internal class VectorEventArgsContextEditor
	{
		public const int yb = 1500;
		private int tableSize;
		private float firstStep;
		private float secondStep;
		private float childVariable;
		private float messageCollection;
		private float activeManager;
		private float addressAvailable;
		private MemoryHelperContextEditor lockMap;
		/// <summary>
		/// Per-channel lookup tables; the fill loops write indices 0 through tableSize, so each
		/// array must hold at least tableSize + 1 entries.
		/// </summary>
		private float[] rootUri = new float[PaneManagerContextEditor.SaveLine(2924462)];
		private float[] currentName = new float[PaneManagerContextEditor.SaveLine(2924466)];
		private float[] categoryEnabled = new float[PaneManagerContextEditor.SaveLine(2924470)];
		public VectorEventArgsContextEditor()
		{
		}
		/// <summary>
		/// For example, with a channel range of 0 to 8 and tableSize 4 the step is 2, and entry i
		/// holds the channel's output maximum times (i/4) raised to the exponent, so entry 4 is the
		/// full maximum.
		/// </summary>
		public void lineAvailable(MemoryHelperContextEditor lineAvailable, float[] managerInitialized)
		{
			this.tableSize = PaneManagerContextEditor.SaveLine(2924242);
			this.lockMap = lineAvailable;
			// Each channel repeats the same three steps: an exponent from a SaveLine-backed
			// constant over a divisor field, a step that splits the channel's input range into
			// tableSize parts, and table entries scaled by the channel's output maximum.
			double exponent = PaneManagerContextEditor.AttachDrive(2924246) / this.lockMap.currentName;
			this.firstStep = (this.lockMap.managerInitialized - this.lockMap.addressAvailable) / (float)this.tableSize;
			for (int i = PaneManagerContextEditor.SaveLine(2924254); i <= this.tableSize; i += PaneManagerContextEditor.SaveLine(2924258))
			{
				this.rootUri[i] = this.lockMap.childVariable * (float)Math.Pow((double)i / (double)this.tableSize, exponent);
			}
			exponent = PaneManagerContextEditor.AttachDrive(2924262) / this.lockMap.categoryEnabled;
			this.secondStep = (this.lockMap.activeMessage - this.lockMap.lockMap) / (float)this.tableSize;
			for (int j = PaneManagerContextEditor.SaveLine(2924270); j <= this.tableSize; j += PaneManagerContextEditor.SaveLine(2924274))
			{
				this.currentName[j] = this.lockMap.messageCollection * (float)Math.Pow((double)j / (double)this.tableSize, exponent);
			}
			exponent = PaneManagerContextEditor.AttachDrive(2924278) / this.lockMap.childAddress;
			this.childVariable = (this.lockMap.lastPropStore - this.lockMap.rootUri) / (float)this.tableSize;
			for (int k = PaneManagerContextEditor.SaveLine(2924286); k <= this.tableSize; k += PaneManagerContextEditor.SaveLine(2924290))
			{
				this.categoryEnabled[k] = this.lockMap.activeManager * (float)Math.Pow((double)k / (double)this.tableSize, exponent);
			}
			// Three reference values that managerInitialized uses as scale factors for its three
			// outputs.
			this.messageCollection = managerInitialized[PaneManagerContextEditor.SaveLine(2924294)];
			this.activeManager = managerInitialized[PaneManagerContextEditor.SaveLine(2924298)];
			this.addressAvailable = managerInitialized[PaneManagerContextEditor.SaveLine(2924302)];
		}
		/// <summary>
		/// lineAvailable is scaled into lightness; below a threshold childVariable grows linearly
		/// with it, otherwise it is activeManager times middle cubed. The other two inputs shift
		/// middle up or down and go through the same linear-or-cube choice, scaled by
		/// messageCollection and addressAvailable.
		/// </summary>
		public void managerInitialized(int lineAvailable, int managerInitialized, int activeMessage, out float lastPropStore, out float childVariable, out float messageCollection)
		{
			float lightness = (float)lineAvailable * PaneManagerContextEditor.ReplaceComponent(2924306) / PaneManagerContextEditor.ReplaceComponent(2924310);
			float middle;
			if (lightness < PaneManagerContextEditor.ReplaceComponent(2924314))
			{
				childVariable = lightness * this.activeManager / PaneManagerContextEditor.ReplaceComponent(2924318);
				middle = PaneManagerContextEditor.ReplaceComponent(2924322) * (childVariable / this.activeManager) + PaneManagerContextEditor.ReplaceComponent(2924326);
			}
			else
			{
				middle = (lightness + PaneManagerContextEditor.ReplaceComponent(2924330)) / PaneManagerContextEditor.ReplaceComponent(2924334);
				childVariable = this.activeManager * middle * middle * middle;
			}
			float component = (float)managerInitialized / PaneManagerContextEditor.ReplaceComponent(2924338) + middle;
			if (component < PaneManagerContextEditor.ReplaceComponent(2924342))
			{
				lastPropStore = this.messageCollection * (component - PaneManagerContextEditor.ReplaceComponent(2924346)) / PaneManagerContextEditor.ReplaceComponent(2924350);
			}
			else
			{
				lastPropStore = this.messageCollection * component * component * component;
			}
			// The third input is subtracted from middle where the second was added.
			component = middle - (float)activeMessage / PaneManagerContextEditor.ReplaceComponent(2924354);
			if (component < PaneManagerContextEditor.ReplaceComponent(2924358))
			{
				messageCollection = this.addressAvailable * (component - PaneManagerContextEditor.ReplaceComponent(2924362)) / PaneManagerContextEditor.ReplaceComponent(2924366);
				return;
			}
			messageCollection = this.addressAvailable * component * component * component;
		}
		/// <summary>
		/// Applies the 3x3 matrix row by row, clamps each result into its channel's input range,
		/// and converts it to a table index by (value − minimum) / step; with minimum 0 and step 2,
		/// a value of 5 gives 2.5, which the cast truncates to index 2.
		/// </summary>
		public void activeMessage(float lineAvailable, float managerInitialized, float activeMessage, out int lastPropStore, out int childVariable, out int messageCollection)
		{
			float first = this.lockMap.lineAvailable[PaneManagerContextEditor.SaveLine(2924370)][PaneManagerContextEditor.SaveLine(2924374)] * lineAvailable + this.lockMap.lineAvailable[PaneManagerContextEditor.SaveLine(2924378)][PaneManagerContextEditor.SaveLine(2924382)] * managerInitialized + this.lockMap.lineAvailable[PaneManagerContextEditor.SaveLine(2924386)][PaneManagerContextEditor.SaveLine(2924390)] * activeMessage;
			float second = this.lockMap.lineAvailable[PaneManagerContextEditor.SaveLine(2924394)][PaneManagerContextEditor.SaveLine(2924398)] * lineAvailable + this.lockMap.lineAvailable[PaneManagerContextEditor.SaveLine(2924402)][PaneManagerContextEditor.SaveLine(2924406)] * managerInitialized + this.lockMap.lineAvailable[PaneManagerContextEditor.SaveLine(2924410)][PaneManagerContextEditor.SaveLine(2924414)] * activeMessage;
			float third = this.lockMap.lineAvailable[PaneManagerContextEditor.SaveLine(2924418)][PaneManagerContextEditor.SaveLine(2924422)] * lineAvailable + this.lockMap.lineAvailable[PaneManagerContextEditor.SaveLine(2924426)][PaneManagerContextEditor.SaveLine(2924430)] * managerInitialized + this.lockMap.lineAvailable[PaneManagerContextEditor.SaveLine(2924434)][PaneManagerContextEditor.SaveLine(2924438)] * activeMessage;
			first = Math.Max(first, this.lockMap.addressAvailable);
			second = Math.Max(second, this.lockMap.lockMap);
			third = Math.Max(third, this.lockMap.rootUri);
			first = Math.Min(first, this.lockMap.managerInitialized);
			second = Math.Min(second, this.lockMap.activeMessage);
			third = Math.Min(third, this.lockMap.lastPropStore);
			// The cap keeps the index inside the table even when the clamped value sits at the
			// channel maximum.
			int i = (int)((first - this.lockMap.addressAvailable) / this.firstStep);
			i = Math.Min(this.tableSize, i);
			lastPropStore = VectorEventArgsContextEditor.lastPropStore(this.rootUri[i]);
			i = (int)((second - this.lockMap.lockMap) / this.secondStep);
			i = Math.Min(this.tableSize, i);
			childVariable = VectorEventArgsContextEditor.lastPropStore(this.currentName[i]);
			i = (int)((third - this.lockMap.rootUri) / this.childVariable);
			i = Math.Min(this.tableSize, i);
			messageCollection = VectorEventArgsContextEditor.lastPropStore(this.categoryEnabled[i]);
			// Results are also capped at each channel's integer maximum from lockMap.
			lastPropStore = Math.Min(lastPropStore, this.lockMap.childVariable);
			childVariable = Math.Min(childVariable, this.lockMap.messageCollection);
			messageCollection = Math.Min(messageCollection, this.lockMap.activeManager);
		}
		/// <summary>
		/// Rounds by moving the value by a SaveLine amount before the int cast, which truncates
		/// toward zero; the amount added above the threshold and the one subtracted at or below it
		/// come from separate lookups.
		/// </summary>
		private static int lastPropStore(float lineAvailable)
		{
			if (lineAvailable > PaneManagerContextEditor.ReplaceComponent(2924442))
			{
				return (int)(lineAvailable + PaneManagerContextEditor.AttachDrive(2924454));
			}
			return (int)(lineAvailable - PaneManagerContextEditor.AttachDrive(2924446));
		}
	}
}
