using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.OptionalContent;

namespace MivaFen.Actions
{
	/// <summary>
	/// Represents PDF set optional content group(OCG) state action.
	/// </summary>
	public class PdfSetOptionalContentGroupStateAction : PdfAction
	{
		/// <summary>
		/// Creates new instance of PDF set optional content group state action.
		/// </summary>
		public PdfSetOptionalContentGroupStateAction()
			: base(PdfActionType.SetOcgState)
		{
			// set action type.
			CosAction[PdfNames.S] = PdfNames.SetOCGState;
			// Starts with an empty State array; a state name must be added before any group can be
			// added.
			CosAction[PdfNames.State] = new PdfCosArray();
		}

		// internal contructor used for action construction from document.
		internal PdfSetOptionalContentGroupStateAction(PdfCosDictionary nodeInitialized, Dictionary<PdfCosDictionary, PdfAction> nextData)
			: base(PdfActionType.SetOcgState, nodeInitialized, nextData)
		{
		}

		/// <summary>
		/// Adds optional content group state. 
		/// Must be ON, OFF or Toggle.
		/// </summary>
		/// <param name="state">Optional content group state.</param>
		public void AddState(string state)
		{
			// The comparison is exact and case-sensitive, so "on" or "toggle" is rejected.
			if (state != "ON" && state != "OFF" && state != "Toggle")
			{
				throw new ArgumentOutOfRangeException("state");
			}

			PdfCosArray stateArray = CosAction[PdfNames.State] as PdfCosArray;
			if (stateArray == null)
			{
				stateArray = new PdfCosArray();
				CosAction[PdfNames.State] = stateArray;
			}
			// The name is looked up with a leading slash, for example "ON" becomes "/ON".
			stateArray.Add(PdfNames.GetMatchingName("/" + state));
		}
		/// <summary>
		/// Adds optional content group;
		/// </summary>
		/// <param name="ocg">Optional content group.</param>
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

			// An empty State array means no state name precedes the group, so adding it is
			// refused; after that, groups and states can be mixed in any order.
			if (stateArray.Length == 0)
			{
				throw new InvalidOperationException("Can't add optional content group before appropriate state.");
			}

			stateArray.Add(ocg.DisconnectForm);
		}
	}
}
