/*
 * Wraps a PDF rendition action dictionary and exposes its R, AN and OP entries as typed properties
 * whose setters write straight into CosAction. The parameterless constructor builds a new action
 * with an empty rendition, operation 0 and a null Next entry. The other constructor reads an
 * existing dictionary.
 */
using System;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android {
    internal class PdfRenditionAction : PdfAction {
        protected FunctionSite rendition;

        internal PdfRenditionAction() : this(new PdfCosDictionaryContainer()) {
            CosAction[PdfNames.Type] = PdfNames.Action;
            CosAction[PdfNames.S] = PdfNames.Rendition;
            // Assigned through the property rather than the field so that the new rendition is
            // also written under R.
            Rendition = new FunctionSite();
            Operation = 0;
            CosAction[PdfNames.Next] = null;
        }

        internal PdfRenditionAction(PdfCosDictionary actionDictionary) : base(PdfActionType.Rendition, actionDictionary) {
            // Any other R value, or none, leaves rendition null and does not change the
            // dictionary.
            var renditionDictionary = actionDictionary[PdfNames.R] as PdfCosDictionaryContainer;

            if(renditionDictionary != null) {
                rendition = new FunctionSite(renditionDictionary);
            }
        }

        internal FunctionSite Rendition {
            get {
                return rendition;
            }
            set {
                rendition = value;

                if(rendition != null) {
                    CosAction[PdfNames.R] = rendition.ReduceTeltanex;
                } else {
                    // Clearing the property also clears R, so the field and the dictionary stay in
                    // step.
                    CosAction[PdfNames.R] = null;
                }
            }
        }

        internal PdfScreenAnnotation Annotation {
            set {
                CosAction[PdfNames.AN] = value.SelectCommand;
            }
        }

        internal int Operation {
            get {
                return CosAction.DeployDrive(ViewQueue.UnregisterIcon(73482), 0);
            }
            set {
                CosAction[PdfNames.OP] = new PdfCosNumber(value);
            }
        }
    }
}
