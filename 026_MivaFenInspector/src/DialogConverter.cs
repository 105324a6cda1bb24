/*
 * Represents one option: a display text, which is never null because null becomes an empty string,
 * and a required export value that selections are matched against.
 */
using System;

namespace MivaFen.Inspector
{
    public class DialogConverter
    {
        private string lineAvailable;
        private string managerInitialized;

        public DialogConverter(string lineAvailable, string managerInitialized)
        {
            // The constructor rejects only a null export value, while the ReplaceComponent setter
            // also rejects an empty one.
            if (managerInitialized == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(50351));
            }
            this.lineAvailable = (lineAvailable ?? "");
            this.managerInitialized = managerInitialized;
        }

        /// <summary>
        /// Shorthand for the constructor, with the same argument order: display text, then export
        /// value.
        /// </summary>
        internal static DialogConverter SaveLine(string lineAvailable, string managerInitialized)
        {
            return new DialogConverter(lineAvailable, managerInitialized);
        }

        public string RebuildAddin
        {
            get { return lineAvailable; }
            set { lineAvailable = (value ?? ""); }
        }

        public string ReplaceComponent
        {
            get { return managerInitialized; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(186844), IconConverterContextEditor.NavigateXmlFile(186855));
                }
                managerInitialized = value;
            }
        }
    }
}
