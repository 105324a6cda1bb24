using MivaFen.Xamarin.iOS;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents PDF boolean.
	/// </summary>
	public class PdfCosBoolean : PdfCosObject
	{
		#region Private fields

		private bool mValue;

		#endregion // Private fiels

		#region Constructors

		/// <summary>
		/// Creates a instance of boolean with value set to false.
		/// </summary>
		public PdfCosBoolean()
		{
			queryPosition = PdfCosObjectType.Bool;
		}

		/// <summary>
		/// Creates a instance of boolean with specified value.
		/// </summary>
		/// <param name="value">Value for new instance</param>
		public PdfCosBoolean(bool value)
			: this()
		{
			mValue = value;
		}

		#endregion // Constructors

		#region Public static properties

        /// <summary>
        /// Shared instances: setting Value on True or False changes it for every user.
        /// </summary>
        private static PdfCosBoolean mTrueInstance = new PdfCosBoolean(true);

        private static PdfCosBoolean mFalseInstance = new PdfCosBoolean(false);

		/// <summary>
		/// Gets the boolean with <see cref="Value"/> is set to true.
		/// </summary>
		public static PdfCosBoolean True 
		{
			get
			{
                // The null checks recreate an instance only if the field was cleared; field
                // initializers normally set both.
                if (mTrueInstance == null)
                    mTrueInstance = new PdfCosBoolean(true);

                return mTrueInstance;
			} 
		}

		/// <summary>
		/// Gets the boolean with <see cref="Value"/> is set to false.
		/// </summary>
		public static PdfCosBoolean False
		{
			get
			{
                if (mFalseInstance == null)
                    mFalseInstance = new PdfCosBoolean(false);

                return mFalseInstance;
			}
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets value. Modifies when value is set
		/// </summary>
		public bool Value
		{
            get
            {
                return mValue;
            }
            set
            {
                mValue = value;
                // Setting Value always calls JoinMemory, even when the value is unchanged.
                JoinMemory();
            }
		}

		#endregion // Public properties

		#region Public methods

		/// <summary>
		/// Gets PDF representation of value of this instance.
		/// </summary>		
		/// <returns>PDF representation of this instance.</returns>
		public override string ToString()
		{
			if (!mValue)
                return SelectionResolver.NavigateProcess(14892);
			else
                return SelectionResolver.NavigateProcess(69670);
		}

		#endregion

		internal override void ExtractDockingPane(NodeInvoker core, long pos)
		{
			NodeEditor.NavigateProcess(core.BatchBuildTreeNode, mValue ? SelectionResolver.NavigateProcess(69670) : SelectionResolver.NavigateProcess(14892));
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosBoolean boolean = objectToMatch as PdfCosBoolean;
			if (boolean == null)
				return false;
			// Only the values are compared, so any two booleans with the same value match.
			return boolean.Value == Value;
		}

		internal override PdfCosObject DisconnectSolution()
		{
			return new PdfCosBoolean(mValue);
		}
	}
}
