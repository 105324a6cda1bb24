using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
	/// <summary>
	/// Represents PDF Launch action.
	/// </summary>
	public class PdfLaunchAction : PdfAction
	{
		/// <summary>
		/// Initializes a new instance of PdfLaunchAction class.
		/// </summary>
		public PdfLaunchAction() :
			base(PdfActionType.Launch)
		{
			CosAction[PdfNames.S] = PdfNames.Launch;
		}

		/// <summary>
		/// Initializes a new instance of PdfLaunchAction class.
		/// </summary>
		internal PdfLaunchAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) :
			base(PdfActionType.Launch, cosAction, processedActions)
		{

		}

		/// <summary>
		/// Gets or sets a file name of application.
		/// </summary>
		public string FileName
		{
			get
			{
				string result = "";

				// The Win entry's file name takes priority. Then F is tried, either as a file
				// specification dictionary or as a plain string.
				var fileWin = CosAction[PdfNames.Win] as PdfCosDictionary;

				if (fileWin != null)
				{
					result = fileWin.GetValueAsString(PdfNames.F, "");
				}

				if (result == "")
				{
					var fileCos = CosAction[PdfNames.F] as PdfCosDictionary;

					if (fileCos != null)
					{
						result = fileCos.GetValueAsString(PdfNames.F, "");
					}
					else
					{
						result = CosAction.GetValueAsString(PdfNames.F, "");
					}
				}

				return result;
			}

			set
			{
				// The setter writes both the file specification and the Win entry so that either
				// read path returns the new value.
				PdfCosDictionary fileCos = CosAction[PdfNames.F] as PdfCosDictionary;

				if (fileCos == null)
				{
					fileCos = new PdfCosDictionary();
                    fileCos[PdfNames.Type] = PdfNames.Filespec;
					CosAction[PdfNames.F] = fileCos;
				}

				fileCos[PdfNames.F] = new PdfCosString(value);

				PdfCosDictionary fileWin = CosAction[PdfNames.Win] as PdfCosDictionary;

				if (fileWin == null)
				{
					fileWin = new PdfCosDictionary();
					CosAction[PdfNames.Win] = fileWin;
				}

				fileWin[PdfNames.F] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets parameters for the application.
		/// </summary>
		public string Parameters
		{
			get
			{
				string parameters = "";

				// Parameters exist only under Win; a missing Win dictionary reads as an empty
				// string.
				var p = CosAction[PdfNames.Win] as PdfCosDictionary;

				if (p != null)
				{
					parameters = p.GetValueAsString(PdfNames.P, "");
				}

				return parameters;
			}

			set
			{
				PdfCosDictionary p = CosAction[PdfNames.Win] as PdfCosDictionary;

				if (p == null)
				{
					p = new PdfCosDictionary();
					CosAction[PdfNames.Win] = p;
				}

				p[PdfNames.P] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets whether open new window.
		/// </summary>
		public bool NewWindow
		{
			get
			{
				return CosAction.GetValueAsBool(PdfNames.NewWindow, false);
			}

			set
			{
				CosAction[PdfNames.NewWindow] = new PdfCosBoolean(value);
			}
		}
	}
}
