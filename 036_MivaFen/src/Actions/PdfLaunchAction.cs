/*
 * Exposes the file, parameters and new-window flag of a launch action. The file name can sit in
 * three places, so the getter reads them in a fixed order and the setter writes two of them.
 */
namespace MivaFen.Actions
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	public class PdfLaunchAction : PdfAction
	{
		public PdfLaunchAction() : base(PdfActionType.Launch)
		{
			CosAction[PdfNames.S] = PdfNames.Launch;
		}

		internal PdfLaunchAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.Launch, cosAction, processedActions)
		{
		}

		public string FileName
		{
			get
			{
				string fileName = "";

				PdfCosDictionary windowsFile = CosAction[PdfNames.Win] as PdfCosDictionary;

				if (windowsFile != null)
				{
					fileName = windowsFile.ClearEditor("F", "");
				}

				// if file name is not defined in Win subdict it should
				// be defined in F parameter might by represented by Filespec dictionary

				if (fileName == "")
				{
					PdfCosDictionary file = CosAction[PdfNames.F] as PdfCosDictionary;

					if (file != null)
					{
						fileName = file.ClearEditor("F", "");
					}
					else
					{
						// or even as simple string

						fileName = CosAction.ClearEditor("F", "");
					}
				}

				return fileName;
			}

			set
			{
				PdfCosDictionary file = CosAction[PdfNames.F] as PdfCosDictionary;

				// A plain-string F is not a dictionary here, so it is replaced by a new Filespec
				// dictionary.
				if (file == null)
				{
					file = new PdfCosDictionary();
					file[PdfNames.Type] = PdfNames.Filespec;
					CosAction[PdfNames.F] = file;
				}

				file[PdfNames.F] = new PdfCosString(value);

				PdfCosDictionary windows = CosAction[PdfNames.Win] as PdfCosDictionary;

				if (windows == null)
				{
					windows = new PdfCosDictionary();
					CosAction[PdfNames.Win] = windows;
				}

				// The name is also copied into Win.F, which the getter checks first.
				windows[PdfNames.F] = new PdfCosString(value);
			}
		}

		public string Parameters
		{
			get
			{
				string parameters = "";

				PdfCosDictionary windows = CosAction[PdfNames.Win] as PdfCosDictionary;

				// Parameters live only in Win.P. Without a Win dictionary the getter returns "".
				if (windows != null)
				{
					parameters = windows.ClearEditor("P", "");
				}

				return parameters;
			}

			set
			{
				PdfCosDictionary windows = CosAction[PdfNames.Win] as PdfCosDictionary;

				if (windows == null)
				{
					windows = new PdfCosDictionary();
					CosAction[PdfNames.Win] = windows;
				}

				windows[PdfNames.P] = new PdfCosString(value);
			}
		}

		public bool NewWindow
		{
			get
			{
				// The getter passes false to ListCondition for NewWindow.
				return CosAction.ListCondition("NewWindow", false);
			}

			set
			{
				CosAction[PdfNames.NewWindow] = new PdfCosBoolean(value);
			}
		}
	}
}
