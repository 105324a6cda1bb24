using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Destinations;
using System.Collections.Generic;

namespace MivaFen.Actions
{
	/// <summary>
	/// Specifies a PDF action that navigates  to a destination in a different document.
	/// </summary>
	public class PdfRemoteGoToAction : PdfAction
	{
		/// <summary>
		/// Holds the D entry when it is a string rather than an explicit destination array. It
		/// stays null when the action was built in code.
		/// </summary>
		private string navigateRegistry;

		private PdfPageNumberDestination pageDestination;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRemoteGoToAction"/> class.
		/// </summary>
		public PdfRemoteGoToAction()
			: base(PdfActionType.RemoteGoTo)
		{
			this.CosAction[PdfNames.S] = PdfNames.GoToR;
		}

		internal PdfRemoteGoToAction(PdfCosDictionary dictionary, Dictionary<PdfCosDictionary, PdfAction> rootContainer )
			: base(PdfActionType.RemoteGoTo, dictionary, rootContainer)
		{
			// An array in D takes precedence. A string is read only when D is not an array. If D
			// is neither, both fields stay null.
			var destinationArray = dictionary[PdfNames.D] as PdfCosArray;

			if (destinationArray != null)
			{
				this.pageDestination = new PdfPageNumberDestination(destinationArray);

				return;
			}

			var uniqueIdentifier = dictionary[PdfNames.D] as PdfCosString;

			if (uniqueIdentifier != null)
			{
				this.navigateRegistry = uniqueIdentifier.Value;
			}
		}

		internal string NavigateRegistry
		{
			get
			{
				return this.navigateRegistry;
			}
		}

		/// <summary>
		/// Gets or sets the target <see cref="PdfPageNumberDestination"/>.
		/// Be default this property contains null, but it should be set to a value. Otherwise the behavior is undefined.
		/// </summary>
		public PdfPageNumberDestination Destination
		{
			get
			{
				return this.pageDestination;
			}

			set
			{
				// Assigning the same instance again leaves the D entry untouched.
				if(!ReferenceEquals(this.pageDestination, value))
				{
					this.pageDestination = value;

					if(this.pageDestination == null)
					{
						this.CosAction[PdfNames.D] = null;
					}
					else
					{
						this.CosAction[PdfNames.D] = this.pageDestination.ExtractDisk;
					}
				}
			}
		}

		/// <summary>
		/// Gets or specifies the path of the other document.
		/// </summary>	
		public string FileName
		{
			get
			{
				var result = "";

				var fileSpecification = this.CosAction[PdfNames.F] as PdfCosDictionary;

				if (fileSpecification != null)
				{
					// UF is preferred. An empty UF falls back to F, and a missing one reads the
					// same as empty.
					result = fileSpecification.GetKeyValueAsString(PdfNames.UF, "");

					if (result == "")
					{
						result = fileSpecification.GetKeyValueAsString(PdfNames.F, "");
					}

				}
				else
				{
					// Without a file specification dictionary, F is read as a plain string from
					// the action dictionary itself.
					result = this.CosAction.GetKeyValueAsString(PdfNames.F, "");
				}

				return result;
			}

			set
			{
				var fileSpecification = this.CosAction[PdfNames.F] as PdfCosDictionary;

				if(fileSpecification == null)
				{
					fileSpecification = new PdfCosDictionary();
					fileSpecification[PdfNames.Type] = PdfNames.Filespec;

					this.CosAction[PdfNames.F] = fileSpecification;
				}

				// F and UF always receive the same path, so a reader using either entry sees one
				// value.
				fileSpecification[PdfNames.F] = new PdfCosString(value);
				fileSpecification[PdfNames.UF] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a PDF viewer application should open a new window in which the cross-document action is to be executed.
		/// </summary>
		public bool NewWindow
		{
			get
			{
				return this.CosAction.FindForm(PdfNames.NewWindow, false);
			}

			set
			{
				this.CosAction[PdfNames.NewWindow] = new PdfCosBoolean(value);
			}
		}
	}
}
