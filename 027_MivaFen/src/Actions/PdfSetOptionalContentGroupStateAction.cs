/*
 * Builds a SetOCGState action whose State array mixes state names with optional content group
 * references, in the order they are added. A state name must come first: AddState appends ON, OFF
 * or Toggle, and AddOptionalContentGroup appends a group but refuses while the array is empty. For
 * example, AddState("OFF") followed by adding group g gives [/OFF g.Register].
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;
using MivaFen.Graphics.OptionalContent;

namespace MivaFen.Actions
{
	public class PdfSetOptionalContentGroupStateAction : PdfAction
	{
		public PdfSetOptionalContentGroupStateAction ()
			: base (PdfActionType.SetOcgState)
		{
			this.CosAction [PdfNames.S] = PdfNames.SetOCGState;
			this.CosAction [PdfNames.State] = new PdfCosArray ();
		}

		/// <summary>
		/// A loaded action keeps whatever State it had; both add methods create the array if it is
		/// missing.
		/// </summary>
		internal PdfSetOptionalContentGroupStateAction (PdfCosDictionary dictionary, Dictionary<PdfCosDictionary, PdfAction> loadedActions)
			: base (PdfActionType.SetOcgState, dictionary, loadedActions)
		{
		}

		public void AddState (string state)
		{
			if (state != "ON") 
			{
				if (state != "OFF" && state != "Toggle") 
				{
					throw new ArgumentOutOfRangeException ("State should be ON, OFF or Toggle");
				}
			}

			var pdfCosArray = this.CosAction [PdfNames.State] as PdfCosArray;
			if (pdfCosArray == null) 
			{
				pdfCosArray = new PdfCosArray ();
				this.CosAction [PdfNames.State] = pdfCosArray;
			}
			pdfCosArray.Add (PdfNames.GetMatchingName ("/" + state));
		}

		public void AddOptionalContentGroup (PdfOptionalContentGroup ocg)
		{
			if (ocg == null) 
			{
				throw new ArgumentNullException ("ocg");
			}

			var pdfCosArray = this.CosAction [PdfNames.State] as PdfCosArray;
			if (pdfCosArray == null) 
			{
				pdfCosArray = new PdfCosArray ();
				this.CosAction [PdfNames.State] = pdfCosArray;
			}
				
			if (pdfCosArray.Length == 0) 
			{
				throw new InvalidOperationException ("ON, OFF, or Toggle must be first state in SetOCGState action");
			}

			pdfCosArray.Add (ocg.Register);
		}
	}
}
