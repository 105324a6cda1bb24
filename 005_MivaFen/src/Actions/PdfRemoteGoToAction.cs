using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;

namespace MivaFen.Actions
{
	/// <summary>
	/// Represents PDF remote goto action.
	/// </summary>
	public class PdfRemoteGoToAction : PdfAction
	{
		/// <summary>
		/// Set only by the document constructor, when the D entry is a string rather than an array;
		/// the public constructor leaves it null.
		/// </summary>
		string filePath;
		PdfPageNumberDestination destination;

		/// <summary>
		/// Creates new instance of PDF remote goto action.
		/// </summary>
		public PdfRemoteGoToAction()
			: base(PdfActionType.RemoteGoTo)
		{
			// set action type.
			CosAction[PdfNames.S] = PdfNames.GoToR;
		}

		// internal contructor used for action construction from document.
		internal PdfRemoteGoToAction(PdfCosDictionary nodeInitialized, Dictionary<PdfCosDictionary, PdfAction> nextData)
			: base(PdfActionType.RemoteGoTo, nodeInitialized, nextData)
		{
			// D may hold either an explicit destination array or a string, so the array form is
			// tried first and the string only as a fallback.
			PdfCosArray destArray = nodeInitialized[PdfNames.D] as PdfCosArray;
			if (destArray != null)
			{
				destination = new PdfPageNumberDestination(destArray);
			}
			else
			{
				PdfCosString destString = nodeInitialized[PdfNames.D] as PdfCosString;
				if (destString != null)
				{
					filePath = destString.Value;
				}
			}
		}

		// internal property used to get remote file path.
		internal string ReplaceFile
		{
			get
			{
				return filePath;
			}
		}

		/// <summary>
		/// Gets or sets PDF remote goto action destination.
		/// </summary>
		public PdfPageNumberDestination Destination
		{
			get
			{
				return destination;
			}
			set
			{
				if (destination != value)
				{
					destination = value;
					if (destination == null)
					{
						CosAction[PdfNames.D] = null;
					}
					else
					{
						// Assigning the same instance again does nothing, so the D entry is
						// rewritten only when the reference changes.
						CosAction[PdfNames.D] = destination.DeleteAddin;
					}
				}
			}
		}

		/// <summary>
		/// Gets or set file name of the remote PDF file to which this action jumps.
		/// </summary>
		public string FileName
		{
			get
			{
				string result = "";
				PdfCosDictionary fileSpec = CosAction[PdfNames.F] as PdfCosDictionary;
				if (fileSpec != null)
				{
					// The UF entry wins over F; F is read only when UF is missing or empty, and
					// with no file specification dictionary the action's own F entry is used.
					result = fileSpec.GetKeyValueAsString(PdfNames.UF, "");
					if (result == "")
					{
						result = fileSpec.GetKeyValueAsString(PdfNames.F, "");
					}
				}
				else
				{
					result = CosAction.GetKeyValueAsString(PdfNames.F, "");
				}
				return result;
			}
			set
			{
				// The setter always writes a file specification dictionary and fills both F and UF
				// with the same value, so either getter path finds it.
				PdfCosDictionary fileSpec = CosAction[PdfNames.F] as PdfCosDictionary;
				if (fileSpec == null)
				{
					fileSpec = new PdfCosDictionary();
					fileSpec[PdfNames.Type] = PdfNames.Filespec;
					CosAction[PdfNames.F] = fileSpec;
				}
				fileSpec[PdfNames.F] = new PdfCosString(value);
				fileSpec[PdfNames.UF] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets whether PDF viewer should open remote destination file in new window.
		/// </summary>
		public bool NewWindow
		{
			get
			{
				// false is the default.
				return CosAction.ResolveAssistant(PdfNames.NewWindow, false);
			}
			set
			{
				CosAction[PdfNames.NewWindow] = new PdfCosBoolean(value);
			}
		}
	}
}
