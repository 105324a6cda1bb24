using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.OptionalContent;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents a PDF action to set the state of one or more optional content groups.
    /// </summary>
    public class PdfSetOptionalContentGroupStateAction : PdfAction
    {
        /// <summary>
        /// Creates a new instance of <see cref="PdfSetOptionalContentGroupStateAction" /> class.
        /// </summary>    
        public PdfSetOptionalContentGroupStateAction()
            : base(PdfActionType.SetOcgState)
        {
            CosAction[PdfNames.S] = PdfNames.SetOCGState;
            // A new action starts with an empty State array, which AddOptionalContentGroup relies
            // on to require a state first.
            CosAction[PdfNames.State] = new PdfCosArray();
        }

        internal PdfSetOptionalContentGroupStateAction(PdfCosDictionary actionDictionary, Dictionary<PdfCosDictionary, PdfAction> loadedActions)
            : base(PdfActionType.SetOcgState, actionDictionary, loadedActions)
        {
        }

        /// <summary>
        /// Adds a new state of the optional content group to the State array of the set optional content group state action.
        /// </summary>
        public void AddState(string state)
        {
            // The comparison is case-sensitive, so only these exact spellings are accepted.
            if (state != "ON" && state != "OFF" && state != "Toggle")
            {
                throw new ArgumentOutOfRangeException("Specified state is not valid. Valid states are ON, OFF and Toggle.");
            }

            var states = CosAction[PdfNames.State] as PdfCosArray;

            if (states == null)
            {
                states = new PdfCosArray();
                CosAction[PdfNames.State] = states;
            }

            // The "Pdf" prefix maps the state string to its name constant; for example "ON"
            // becomes "PdfON".
            states.Add(PdfNames.GetMatchingName("Pdf" + state));
        }

        /// <summary>
        /// Adds a optional content group to the State array of the set optional content group state action.
        /// </summary>
        public void AddOptionalContentGroup(PdfOptionalContentGroup ocg)
        {
            if (ocg == null)
            {
                throw new ArgumentNullException("ocg");
            }

            var states = CosAction[PdfNames.State] as PdfCosArray;

            if (states == null)
            {
                states = new PdfCosArray();
                CosAction[PdfNames.State] = states;
            }

            // A group may only follow a state entry; an empty array means no state has been given
            // yet, so adding a group fails.
            if (states.Length == 0)
            {
                throw new InvalidOperationException("Cannot add Optional Content Group to the State array before specifying valid state.");
            }

            states.Add(ocg.GenerateIcon);
        }
    }
}
