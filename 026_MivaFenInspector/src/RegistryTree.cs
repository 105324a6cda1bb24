/*
 * Writes an operator with two optional operands: an ImageList name, and a WindowLoader rendered
 * through a TextFileProvider that wraps the same output stream. Each operand that is present is
 * followed by one separator byte. The operator text is written in every case, even when both
 * operands are null.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class RegistryTree : MenuResolver
    {
        private ImageList queryHeader;

        private WindowLoader addressMap;

        public ImageList OrderProject
        {
            get
            {
                return queryHeader;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(20701));
                }
                queryHeader = value;
            }
        }

        public WindowLoader CloneMethod
        {
            get
            {
                return addressMap;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(108289));
                }
                // CopyAssembly is cast to int and compared against two constants. A rejected value
                // throws ArgumentOutOfRangeException naming the same parameter as the null check,
                // and leaves addressMap unchanged.
                if ((int)value.CopyAssembly == PaneScopeAspectDesigner.HideSolution(1617724)
                    ? PaneScopeAspectDesigner.HideSolution(1617736) != 0
                    : ((int)value.CopyAssembly == PaneScopeAspectDesigner.HideSolution(1617728)) == (PaneScopeAspectDesigner.HideSolution(1617732) != 0))
                {
                    throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(108289), ImageOptionsAspectDesigner.BuildDomain(108310));
                }
                addressMap = value;
            }
        }

        public RegistryTree()
            : base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617760))
        {
        }

        /// <summary>
        /// Both arguments are stored without the null and range checks the property setters apply.
        /// </summary>
        public RegistryTree(ImageList firstContainer, WindowLoader activeAddress)
            : base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617764))
        {
            queryHeader = firstContainer;
            addressMap = activeAddress;
        }

        internal override void FindEmulator(Stream firstContainer)
        {
            if (queryHeader != null)
            {
                CommandSettings.BuildDomain(firstContainer, queryHeader.DisconnectToolbar);
                firstContainer.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(1617740));
            }
            if (addressMap != null)
            {
                // The TextFileProvider writes into firstContainer itself. Whatever DisablePane
                // emits therefore lands after the ImageList name's separator and before the
                // trailing byte and the operator text.
                TextFileProvider group = new TextFileProvider(PaneScopeAspectDesigner.HideSolution(1617744), firstContainer, new PathScope(), PaneScopeAspectDesigner.HideSolution(1617748) != 0);
                addressMap.DisablePane(group, PaneScopeAspectDesigner.HideSolution(1617752));
                firstContainer.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(1617756));
            }
            base.FindEmulator(firstContainer);
        }
    }
}
