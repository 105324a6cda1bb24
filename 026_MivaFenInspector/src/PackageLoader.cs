using System;
using System.Windows.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

using Exception = System.Exception;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Holds a snapshot of state values taken when an operation is closed. Only ReduceDialog can be
	/// set outside this assembly.
	/// </summary>
	public class PackageLoader
	{
		#region Fields

		/// <summary>
		/// Holds the x-offset.
		/// </summary>
		private double lineAvailable;

		/// <summary>
		/// Holds the y-offset.
		/// </summary>
		private double managerInitialized;

		/// <summary>
		/// Holds the operators serializer.
		/// </summary>
		private DialogLayout activeMessage;

		/// <summary>
		/// Holds the value indicating if past resource serialization is forced to be skipped.
		/// </summary>
		private bool lastPropStore;

		/// <summary>
		/// Holds the value indicating if defined patterns were forced to be converted to device colors.
		/// </summary>
		private bool childVariable;

		/// <summary>
		/// Holds the value indicating if past font was multibyte.
		/// </summary>
		private int messageCollection;

		/// <summary>
		/// Holds the trace log.
		/// </summary>
		private string activeManager;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PackageLoader class.
		/// </summary>
		internal PackageLoader()
		{
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the x-offset.
		/// </summary>
		public double EditConfig
		{
			get
			{
				return lineAvailable;
			}
			internal set
			{
				lineAvailable = value;
			}
		}

		/// <summary>
		/// Gets the y-offset.
		/// </summary>
		public double RemoveProcess
		{
			get
			{
				return managerInitialized;
			}
			internal set
			{
				managerInitialized = value;
			}
		}

		/// <summary>
		/// Gets the operators serializer.
		/// </summary>
		public DialogLayout DisposeMethod
		{
			get
			{
				return activeMessage;
			}
			// For operations built by NodeFactory, this points to the operation last stored in the
			// provider's QuoteWindow, and may be null.
			internal set
			{
				activeMessage = value;
			}
		}

		/// <summary>
		/// Gets the value indicating if past resource serialization is forced to be skipped.
		/// </summary>
		public bool ExitAssistant
		{
			get
			{
				return lastPropStore;
			}
			internal set
			{
				lastPropStore = value;
			}
		}

		/// <summary>
		/// Gets the value indicating if defined patterns are to be forced to be converted to device colors.
		/// </summary>
		public bool EditSymbol
		{
			get
			{
				return childVariable;
			}
			internal set
			{
				childVariable = value;
			}
		}

		/// <summary>
		/// Gets the value indicating if past font was multibyte.
		/// </summary>
		public int AttachNetwork
		{
			get
			{
				return messageCollection;
			}
			internal set
			{
				messageCollection = value;
			}
		}

		/// <summary>
		/// Gets the the trace log.
		/// </summary>
		public string ReduceDialog
		{
			get
			{
				return activeManager;
			}
			// The only setter here that is public, so any caller may replace the trace text.
			set
			{
				activeManager = value;
			}
		}

		#endregion Properties
	}
}
