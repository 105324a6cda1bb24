/*
 * Builds the State array of a set-optional-content-group action, in which each state name is
 * followed by the groups it applies to.
 */
namespace MivaFen.Actions
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Destinations;
	using MivaFen.Graphics.OptionalContent;

	public class PdfSetOptionalContentGroupStateAction : PdfAction
	{
		public PdfSetOptionalContentGroupStateAction() : base(PdfActionType.SetOcgState)
		{
			CosAction[PdfNames.S] = PdfNames.SetOCGState;

			CosAction[PdfNames.State] = new PdfCosArray();
		}

		internal PdfSetOptionalContentGroupStateAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.SetOcgState, cosAction, processedActions)
		{
		}

		public void AddState(string state)
		{
			// Only the exact, case-sensitive strings ON, OFF and Toggle are accepted, so "on"
			// throws.
			if(state != "ON" && state != "OFF" && state != "Toggle")
			{
				throw new ArgumentOutOfRangeException("state");
			}

			PdfCosArray stateArray = CosAction[PdfNames.State] as PdfCosArray;

			// A wrapped dictionary may lack State, so the array is created on first use.
			if(stateArray == null)
			{
				stateArray = new PdfCosArray();
				CosAction[PdfNames.State] = stateArray;
			}

			stateArray.Add(PdfNames.GetMatchingName("/" + state));
		}

		public void AddOptionalContentGroup(PdfOptionalContentGroup ocg)
		{
			if (ocg == null)
			{
				throw new ArgumentNullException("ocg");
			}

			PdfCosArray stateArray = CosAction[PdfNames.State] as PdfCosArray;

			if (stateArray == null)
			{
				stateArray = new PdfCosArray();
				CosAction[PdfNames.State] = stateArray;
			}

			// A group needs a state before it in the array. Calling AddOptionalContentGroup first
			// throws, while AddState("OFF") followed by a group gives [/OFF, group].
			if(stateArray.Length == 0)
			{
				throw new InvalidOperationException("PDF specification requires to add state (ON, OFF, Toggle) before adding optional content groups.");
			}

			stateArray.Add(ocg.RegisterClient);
		}
	}
}
