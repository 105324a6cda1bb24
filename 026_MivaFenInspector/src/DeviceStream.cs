/*
 * Bundles an int, a stream, a QueueDictionary and a flag given at construction, together with a
 * MenuProvider, a long array and a long that callers fill in later. The int, the stream and the
 * flag are read-only after construction. Only JoinEmulator changes the array's size.
 */
#pragma warning disable 1591

namespace MivaFen.Inspector
{
	using System;
	using System.IO;

	internal class DeviceStream
	{
		#region Constructors

		/// <summary>
		/// The QueueDictionary stays replaceable through ExitAssistant, while the other three
		/// arguments are fixed.
		/// </summary>
		internal DeviceStream(int startValue, Stream endValue, QueueDictionary inverseExpression, bool usage)
		{
			this.managerInitialized = startValue;
			this.activeMessage = endValue;
			activeManager = usage;
			this.lastPropStore = inverseExpression;
		}

		#endregion Constructors

		#region Properties

		internal MenuProvider EditConfig
		{
			get
			{
				return lineAvailable;
			}
			set
			{
				lineAvailable = value;
			}
		}

		internal int RemoveProcess
		{
			get
			{
				return this.managerInitialized;
			}
		}

		internal Stream DisposeMethod
		{
			get
			{
				return this.activeMessage;
			}
		}

		internal QueueDictionary ExitAssistant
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

		internal long[] EditSymbol
		{
			get
			{
				return this.childVariable;
			}
			set
			{
				this.childVariable = value;
			}
		}

		internal Int64 AttachNetwork
		{
			get
			{
				return this.messageCollection;
			}
			set
			{
				this.messageCollection = value;
			}
		}

		internal bool ReduceDialog
		{
			get
			{
				return activeManager;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Array.Resize creates the array if it is null and keeps existing elements up to the new
		/// length. The sum is narrowed to Int32 without an overflow check, and a negative length
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		internal void JoinEmulator(Int64 startValue)
		{
			Array.Resize(ref childVariable, (Int32)(startValue + PaneManagerContextEditor.SaveLine(1669217)));
		}

		#endregion Methods

		#region Fields

		private MenuProvider lineAvailable;
		private int managerInitialized;
		private Stream activeMessage;
		private QueueDictionary lastPropStore;
		/// <summary>
		/// Null until EditSymbol or JoinEmulator assigns it.
		/// </summary>
		private long[] childVariable;
		private Int64 messageCollection;
		private bool activeManager;

		#endregion Fields
	}
}

#pragma warning restore 1591
