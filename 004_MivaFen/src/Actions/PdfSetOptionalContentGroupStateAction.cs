using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.OptionalContent;
using System.Collections.Generic;

namespace MivaFen.Actions
{
	/// <summary>
	/// Specifies a PDF action that sets the states of optional content groups.
	/// </summary>
	public class PdfSetOptionalContentGroupStateAction : PdfAction
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSetOptionalContentGroupStateAction"/> class.
		/// </summary>
		public PdfSetOptionalContentGroupStateAction()
			: base(PdfActionType.SetOcgState)
		{
			this.CosAction[PdfNames.S] = PdfNames.SetOCGState;
			this.CosAction[PdfNames.State] = new PdfCosArray();
		}

		internal PdfSetOptionalContentGroupStateAction(PdfCosDictionary dictionary, Dictionary<PdfCosDictionary, PdfAction> rootContainer ) : base(PdfActionType.SetOcgState, dictionary, rootContainer) {}

		/// <summary>
		/// Adds a new state menu item.
		/// </summary>
		/// <param name="state">Name of a menu item. Possible values are: [ON], [OFF], [Toggle].</param>
		public void AddState(string state)
		{
			// The comparison is case-sensitive. Anything other than these three strings throws
			// before the array is touched.
			if(state != "ON" && state != "OFF" && state != "Toggle")
			{
				throw new ArgumentOutOfRangeException("Allowed menu items: [ON], [OFF], [Toggle].");
			}

			var stateArray = this.CosAction[PdfNames.State] as PdfCosArray;

			// The array is recreated when State is missing or not an array, as can happen with a
			// loaded dictionary.
			if (stateArray == null)
			{
				stateArray = new PdfCosArray();
				this.CosAction[PdfNames.State] = stateArray;
			}

			stateArray.Add(PdfNames.GetMatchingName("#" + state));
		}

		/// <summary>
		/// Adds a new optional content group.
		/// </summary>
		/// <param name="ocg">Optional content group.</param>
		/// <exception cref="System.InvalidOperationException"/>
		/// <exception cref="System.ArgumentNullException"/>
		public void AddOptionalContentGroup(PdfOptionalContentGroup ocg)
		{
			if (ocg == null)
			{
				throw new ArgumentNullException("ocg");
			}

			var stateArray = this.CosAction[PdfNames.State] as PdfCosArray;

			if (stateArray == null)
			{
				stateArray = new PdfCosArray();
				this.CosAction[PdfNames.State] = stateArray;
			}

			// Groups follow the state name that applies to them, so at least one state must come
			// first. Only emptiness is checked, not what the last entry is.
			if(stateArray.Length == 0)
			{
				throw new InvalidOperationException("AddOptionalContentGroup requires a menu item to be defined first. Use AddState to define a menu item.");
			}

			// Appended after whatever state name currently ends the array.
			stateArray.Add(ocg.NavigateMenuItem);
		}

	}
}
