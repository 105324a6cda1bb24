/*
 * Builds a state-change action for optional content groups as one flat array, in which state
 * keywords are followed by the groups they apply to. AddState must be called before the first
 * AddOptionalContentGroup, because adding a group to an empty array throws.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Actions
{
	public class PdfSetOptionalContentGroupStateAction : PdfAction
	{
		public PdfSetOptionalContentGroupStateAction()
			: base(PdfActionType.SetOcgState)
		{
			this.CosAction[PdfNames.S] = PdfNames.SetOCGState;
			this.CosAction[PdfNames.State] = new PdfCosArray();
		}

		internal PdfSetOptionalContentGroupStateAction(PdfCosDictionary addressInstance, Dictionary<PdfCosDictionary, PdfAction> queryHeader)
			: base(PdfActionType.SetOcgState, addressInstance, queryHeader)
		{
		}

		public void AddState(string state)
		{
			// Only three fixed strings are accepted. Anything else, including null, throws before
			// the array is touched.
			if (state != FileCollection.DetachQueue(83294) &&
				state != FileCollection.DetachQueue(655734) &&
				state != FileCollection.DetachQueue(655741))
			{
				throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(655754));
			}

			//state cannot be null if it was of one of the above values.

			PdfCosArray a = this.CosAction[PdfNames.State] as PdfCosArray;

			if (a == null)
			{
				a = new PdfCosArray();
				this.CosAction[PdfNames.State] = a;
			}

			// The state is stored as a name built by prefixing a fixed string, not as text.
			a.Add(PdfNames.GetMatchingName(FileCollection.DetachQueue(131) + state));
		}

		public void AddOptionalContentGroup(PdfOptionalContentGroup ocg)
		{
			if (ocg == null)
			{
				throw new ArgumentNullException(FileCollection.DetachQueue(655871));
			}

			PdfCosArray a = this.CosAction[PdfNames.State] as PdfCosArray;

			if (a == null)
			{
				a = new PdfCosArray();
				this.CosAction[PdfNames.State] = a;
			}

			if (a.Length == 0)
			{
				throw new InvalidOperationException(FileCollection.DetachQueue(655878));
			}

			a.Add(ocg.ExtractWindow);
		}
	}
}
