using MivaFen.Xamarin.Android;
namespace MivaFen.Core.Cos
{
    using System;
    /// <summary>
    /// Represents PDF Name object.
    /// </summary>
    public class PdfCosName : PdfCosObject
    {
        /// <summary>
        /// Stores value of the PDF Name.
        /// </summary>
        protected string value;

		/// <summary>
		/// Initializes a new instance of the PdfCosName class.
		/// </summary>
		public PdfCosName()
        {
			containerID = PdfCosObjectType.Name;
		}
		/// <summary>
		/// Initializes a new instance of the PdfCosName class.
		/// </summary>
		public PdfCosName(string value) : this()
        {
            Value = value;
        }

		/// <summary>
		/// Gets or sets value of the PDF Name.
		/// </summary>
		public string Value
        {
            get
            {
                return value;
            }
            set
            {
                // Null and empty both raise ArgumentNullException, so the exception type does not
                // tell them apart.
                if (value == null || value.Length == 0) { throw new ArgumentNullException("value"); }
                // The slash stays part of the stored value, e.g. "/Type", and ToString returns it
                // unchanged.
                if (!value.StartsWith("/")) { throw new ArgumentException("Name must starts with '/' character."); }

                this.value = value;
                RebuildTemplate();
            }
        }


		/// <summary>
		/// <see cref="Object.ToString"/>
		/// </summary>
		public override string ToString()
        {
            return value;
        }

        internal override void ResolveOutline(CommandConverter versionCache, long rootContainer)
        {
            ActionDictionary.OpenNode(versionCache.RemoveStream, FunctionSettings.ExtractDisk(value, true));
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosName other = objectToMatch as PdfCosName;
            if (other == null)
            {
                return false;
            }
            // String == is ordinal, so "/Type" and "/type" do not match.
            return other.Value == Value;
        }

        /// <summary>
        /// The copy goes through the public constructor, so it passes the same slash check as the
        /// original.
        /// </summary>
        internal override PdfCosObject SortProject()
        {
            return new PdfCosName(value);
        }

        /// <summary>
        /// <see cref="Object.Equals(object)"/>
        /// </summary>
        public override bool Equals(object obj)
        {
            PdfCosName other = obj as PdfCosName;
            if (other == null)
            {
                return false;
            }
            // Unlike IsLogicalMatch, CompareTo uses the current culture's comparison rules.
            return value.CompareTo(other.Value) == 0;
        }

        /// <summary>
        /// <see cref="Object.GetHashCode"/>
        /// </summary>
        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
