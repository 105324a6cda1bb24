/*
 * Wraps a rich media settings dictionary, keeping activation and deactivation objects in fields
 * mirrored into the Activation and Deactivation entries. The public constructor creates a default
 * for each. The internal constructor wraps an existing dictionary; when either entry is missing or
 * not a dictionary, it creates a default through the setter, which writes that default into the
 * wrapped dictionary. The setters are internal, so outside code can only read the two objects.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a rich media settings dictionary.
	/// </summary>
	public class PdfRichMediaSettings
    {
		private PdfCosDictionary dictionary;

        private PdfRichMediaActivation activation;
        private PdfRichMediaDeactivation deactivation;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRichMediaSettings"/> class.
		/// </summary>
		public PdfRichMediaSettings()
		{
			dictionary = new PdfCosDictionaryContainer();
			dictionary[PdfNames.Type] = PdfNames.RichMediaSettings;
			// Going through the setters rather than the fields makes sure both entries exist in
			// the new dictionary.
			MediaActivation = new PdfRichMediaActivation();
			MediaDeactivation = new PdfRichMediaDeactivation();
		}

		internal PdfRichMediaSettings(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;

			var activationDictionary = dictionary[PdfNames.Activation] as PdfCosDictionary;
			if (activationDictionary != null)
			{
				this.activation = new PdfRichMediaActivation(activationDictionary);
			}
			else
			{
				// This writes a new Activation entry into the loaded dictionary, so wrapping it
				// can change it.
				this.MediaActivation = new PdfRichMediaActivation();
			}

			var deactivationDictionary = dictionary[PdfNames.Deactivation] as PdfCosDictionary;
			if (deactivationDictionary != null)
			{
				this.deactivation = new PdfRichMediaDeactivation(deactivationDictionary);
			}
			else
			{
				this.MediaDeactivation = new PdfRichMediaDeactivation();
			}
		}

		/// <summary>
		/// The setter swaps the dictionary without updating the activation or deactivation fields.
		/// </summary>
		internal PdfCosDictionary DeployDatabase
		{
			get { return dictionary; }
			set { dictionary = value; }
		}

		/// <summary>
		/// Gets the media activation.
		/// </summary>
		/// <value>
		/// The media activation.
		/// </value>
		public PdfRichMediaActivation MediaActivation
        {
            get
            {
                return activation;
            }

            internal set
            {
                activation = value;
                // The Activation entry takes the activation's Register, while Deactivation below
                // takes CloneDirectory; a null value assigns null to the entry.
                this.dictionary[PdfNames.Activation] = activation == null ? null : activation.Register;
            }
        }

		/// <summary>
		/// Gets the media deactivation.
		/// </summary>
		/// <value>
		/// The media deactivation.
		/// </value>
		public PdfRichMediaDeactivation MediaDeactivation
        {
            get
            {
                return deactivation;
            }

            internal set
            {
                deactivation = value;
                this.dictionary[PdfNames.Deactivation] = deactivation == null ? null : deactivation.CloneDirectory;
            }
        }
    }
}
