using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents boolean object.
	/// </summary>
	public class PdfCosBoolean : PdfCosObject
	{
		#region Data

		private bool m_value;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCosBoolean"/> class.
		/// </summary>
		public PdfCosBoolean()
		{
			objectType = PdfCosObjectType.Bool;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCosBoolean"/> class.
		/// </summary>
		/// <param name="value">Boolean value.</param>
		public PdfCosBoolean(bool value)
			: this()
		{
			m_value = value;
		}

		#endregion

		#region Properties

		/// <summary>
		/// These shared instances have a settable Value, so changing one changes every holder.
		/// </summary>
		private static PdfCosBoolean m_true = new PdfCosBoolean(true);
		/// <summary>
		/// Gets <see cref="PdfCosBoolean"/> with value "true"
		/// </summary>
		public static PdfCosBoolean True
		{
			get
			{
				// The field is set at type load; this check matters only if something sets it to
				// null.
				if (m_true == null)
				{
					m_true = new PdfCosBoolean(true);
				}

				return m_true;
			}
		}

		private static PdfCosBoolean m_false = new PdfCosBoolean(false);
		/// <summary>
		/// Gets <see cref="PdfCosBoolean"/> with value "false"
		/// </summary>
		public static PdfCosBoolean False
		{
			get
			{
				if (m_false == null)
				{
					m_false = new PdfCosBoolean(false);
				}

				return m_false;
			}
		}

		/// <summary>
		/// Gets or sets boolean value.
		/// </summary>
		public bool Value
		{
			get
			{
				return m_value;
			}
			set
			{
				m_value = value;
			}
		}

        #endregion

        #region Methods

        /// <summary>
        /// Returns PDF serialized (in text format) boolean object.
        /// </summary>
        /// <returns>String value 'true' or 'false'.</returns>
        public override string ToString()
		{
			return m_value ? "true" : "false";
		}

        /// <summary>
        /// Save this object to stream save context.
        /// </summary>
        /// <param name="saveContext">Save context.</param>
        /// <param name="objectNumber">Object number.</param>
        internal override void Save(SaveContext saveContext, long objectNumber)
        {
            string textValue = m_value ? "true" : "false";
            ContentStreamWriter.WriteText(saveContext.Stream, textValue);
        }

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosBoolean boolean = objectToMatch as PdfCosBoolean;

			if (boolean == null)
			{
				return false;
			}

			// Only the value is compared, not the instance.
			return boolean.Value == Value;
		}

		internal override PdfCosObject DeepCopy()
		{
			return new PdfCosBoolean(m_value);
		}

		#endregion
	}
}
