/*
 * Carries a long, an int and a char that are fixed at construction, plus an OptionsConverter that
 * can be set at any time. The copy constructor copies all four values from another instance.
 */
#pragma warning disable 1591

namespace MivaFen.Inspector
{
	using System;

	public class DeviceLoader
	{
		#region Constructors

		/// <summary>
		/// EditConfig is not set here and keeps its default value until it is assigned.
		/// </summary>
		public DeviceLoader(Int64 startValue, int endValue, char inverseExpression)
		{
			this.lineAvailable = startValue;
			this.managerInitialized = endValue;
			this.activeMessage = inverseExpression;
		}

		public DeviceLoader(DeviceLoader copyLine)
		{
			this.lineAvailable = copyLine.lineAvailable;
			this.managerInitialized = copyLine.managerInitialized;
			this.activeMessage = copyLine.activeMessage;
			// Read through the property, which returns the same field.
			this.lastPropStore = copyLine.EditConfig;
		}

		#endregion Constructors

		#region Properties

		public Int64 ReplaceComponent
		{
			get
			{
				return this.lineAvailable;
			}
		}

		public int AttachDrive
		{
			get
			{
				return this.managerInitialized;
			}
		}

		public char ToggleDatabase
		{
			get
			{
				return this.activeMessage;
			}
		}

		public OptionsConverter EditConfig
		{
			get
			{
				return this.lastPropStore;
			}
			set
			{
				this.lastPropStore = value;
			}
		}

		#endregion Properties

		#region Fields

		private Int64 lineAvailable;
		private int managerInitialized;
		private char activeMessage;
		private OptionsConverter lastPropStore;

		#endregion Fields
	}
}

#pragma warning restore 1591
