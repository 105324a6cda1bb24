#if XAMARINMAC
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// A class that describes table type. It is base class for all inherited tables.
    /// </summary>
    /// <seealso cref="MivaFen.Graphics.Fonts.Otf.OtfTable" />  
    internal class OutlineContext : OptionsSerializer
    {
        /// <summary>
        /// The currentNames
        /// </summary>
        protected ushort currentNames;
        /// <summary>
        /// The variableHeader
        /// </summary>
        private ComponentService variableHeader;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutlineContext" /> class.
        /// </summary>
        public OutlineContext()
        {
        }

        /// <summary>
        /// Gets or sets a LoadDatabase.
        /// </summary>
        /// <value>
        /// The LoadDatabase.
        /// </value>
        internal ushort LoadDatabase
        {
            get
            {
                return this.currentNames;
            }
            set
            {
                this.currentNames = value;
            }
        }

        /// <summary>
        /// Gets or sets the CopyAssembly.
        /// </summary>
        /// <value>
        /// The CopyAssembly.
        /// </value>
        protected ComponentService CopyAssembly
        {
            get
            {
                return this.variableHeader;
            }
            set
            {
                this.variableHeader = value;
            }
        }

        /// <summary>
        /// Returns the <see cref="OutlineContext" /> associated with the given <paramref name="activeOptions"/>.
        /// </summary>
        /// <param name="activeOptions">The Stream of data in the font file.</param>
        /// <param name="parentFilter">The report.</param>
        /// <returns>
        /// A <see cref="OutlineContext" /> instance.
        /// </returns>
        internal static OutlineContext ClearSymbol(Stream activeOptions, ComponentService parentFilter)
        {
            long currentLocation = activeOptions.Position;

            OutlineContext text = null;

            bool isValid = true;
            ushort f = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref isValid);
            if (isValid)
            {
                long to = activeOptions.Seek(-2, SeekOrigin.Current);
                switch (f)
                {
                    case 0x1:
                        text = PackageDesigner.SortPath(activeOptions);
                        break;

                    case 0x2:
                        text = MenuItemService.ClearReference(activeOptions);
                        break;

                    case 0x3:
                        text = AssemblySet.ListStream(activeOptions);
                        break;
                }
            }

            if (text != null)
            {
                text.variableHeader = parentFilter;
                text.currentNames = f;
            }

            return text;
        }

        /// <summary>
        /// Overridable. Returns no substituted glyphs.
        /// </summary>
        /// <param name="activeOptions">The activeOptions.</param>
        /// <returns>
        /// Always null.
        /// </returns>
        internal override ushort[] FindToolbox(params ushort[] activeOptions)
        {
            return null;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "kTableType_No_Substitution";
        }
    }
}
#endif
