/*
 * Holds options as mutable properties: two flags, an array of ControlContextAspectDesigner values
 * and an integer. Only ReplaceComponent checks its input; the others store whatever is assigned,
 * null included.
 */
using System;

namespace MivaFen.Inspector
{
	public class PartitionAttributeContextEditor
	{
		#region Fields
		private bool                    managerInitialized;
		private bool                    activeMessage;
		private ControlContextAspectDesigner[] lastPropStore;
		private int                     lineAvailable = PaneManagerContextEditor.SaveLine(2964492);
		#endregion Fields
		#region  Properties
		public bool ForceRgbColorSpace
		{
			get => managerInitialized;
			set => managerInitialized = value;
		}
		public bool UpsampleComponents
		{
			get => activeMessage;
			set => activeMessage = value;
		}
		public ControlContextAspectDesigner[] ComponentPrecision
		{
			get => lastPropStore;
			set => lastPropStore = value;
		}
		public int ReplaceComponent
		{
			get => lineAvailable;
			set
			{
				// Values below the SaveLine(2964488) bound throw before the field changes, so a
				// rejected set keeps the previous value.
				if (value < PaneManagerContextEditor.SaveLine(2964488))
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14715), IconConverterContextEditor.NavigateXmlFile(789798));

				lineAvailable = value;
			}
		}
		#endregion
	}
}
