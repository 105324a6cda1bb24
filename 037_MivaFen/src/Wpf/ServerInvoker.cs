/*
 * A string COS object whose text is held in NavigateSymbol, which throws ArgumentNullException for
 * null or empty values. ExitDevice writes the text through NodeService.ShowStub, and two instances
 * match logically when their texts are equal.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Wpf
{
    class ServerInvoker : PdfCosObject
    {
        private string urlList;

        internal ServerInvoker()
        {
             windowID = PdfCosObjectType.String;
        }

        internal ServerInvoker(string generator) : this()
        {
            this.NavigateSymbol = generator;
        }

        internal string NavigateSymbol
        {
            get { return urlList; }
            set
            {
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException(ReferenceConverter.ShowStub(610368));
                }

                this.urlList = value;
            }
        }

        public override string ToString()
        {
            return urlList;
        }

        internal override void ExitDevice(ActivatorAttribute generator, long currentManager)
        {
            NodeService.ShowStub(generator.HideCommand, this.ToString());
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            // Any object that is not a ServerInvoker, including null, never matches.
            ServerInvoker other = objectToMatch as ServerInvoker;
            if (other == null)
            {
                return false;
            }
            return other.NavigateSymbol == NavigateSymbol;
        }
    }
}
