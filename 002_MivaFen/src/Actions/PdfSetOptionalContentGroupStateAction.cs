using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.OptionalContent;
using System;
using System.Collections.Generic;

namespace MivaFen.Actions
{
	/// <summary>
	/// Entries in /State are appended in call order, so each state name must come before the groups
	/// it governs. The constructor starts the array empty.
	/// </summary>
	public class PdfSetOptionalContentGroupStateAction : PdfAction
	{
		public PdfSetOptionalContentGroupStateAction()
			: base()
		{
			CosAction[MivaFen.Core.PdfNames.S] = MivaFen.Core.PdfNames.SetOCGState;
			CosAction[MivaFen.Core.PdfNames.State] = new MivaFen.Core.Cos.PdfCosArray();
		}

		internal PdfSetOptionalContentGroupStateAction(MivaFen.Core.Cos.PdfCosDictionary cosAction,
													   System.Collections.Generic.Dictionary<MivaFen.Core.Cos.PdfCosDictionary, MivaFen.Actions.PdfAction> loadedActions)
			: base(cosAction)
		{
		}

		/// <summary>
		/// Only the exact, case-sensitive names ON, OFF and Toggle are accepted. If a loaded action
		/// lacks the array, a new one is created.
		/// </summary>
		public void AddState(string state)
		{
            if (state != "ON" && state != "OFF" && state != "Toggle")
            {
                throw new System.ArgumentOutOfRangeException("State can be only 'ON', 'OFF' or 'Toggle' (case sensitive)");
            }

            MivaFen.Core.Cos.PdfCosArray stateArray = CosAction[MivaFen.Core.PdfNames.State] as MivaFen.Core.Cos.PdfCosArray;

            if(stateArray == null)
            {
                stateArray = new PdfCosArray();
                CosAction[MivaFen.Core.PdfNames.State] = stateArray;
            }

			stateArray.Add(MivaFen.Core.PdfNames.GetMatchingName("/" + state));
		}

		public void AddOptionalContentGroup(MivaFen.Graphics.OptionalContent.PdfOptionalContentGroup ocg)
		{
			if (ocg == null)
			{
				throw new System.ArgumentNullException("ocg");
			}

			var stateArray = CosAction[MivaFen.Core.PdfNames.State] as MivaFen.Core.Cos.PdfCosArray;

			if (stateArray == null)
			{
				stateArray = new PdfCosArray();
				CosAction[MivaFen.Core.PdfNames.State] = stateArray;
			}

			// An empty array means no state has been added yet, and a group cannot start the list.
			if (stateArray.Length == 0)
			{
				throw new System.InvalidOperationException("You must add a state before adding an optional content group.");
			}

			// The group's CosOCG is appended after the most recent state.
			stateArray.Add(ocg.CosOCG);

		}
	}
}
