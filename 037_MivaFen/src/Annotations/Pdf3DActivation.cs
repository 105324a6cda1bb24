using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a PDF 3D entity that defines how to activate the 3D annotation or to deactivate and reactivate the 3D annotation to conserve memory.
	/// </summary>
	public class Pdf3DActivation : Pdf3DEntity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Pdf3DActivation" /> class.
		/// </summary>
		public Pdf3DActivation()
		{
			// Each default is written through its setter, so a new activation dictionary holds
			// explicit A, AIS, D, DIS, TB and NP entries rather than relying on getter fallbacks.
			this.ActivationMode = Pdf3DActivationMode.ExplicitActivation;
			this.ActivationState = Pdf3DActivationState.Live;
			this.DeactivationMode = Pdf3DDeactivationMode.PageInvisible;
			this.DeactivationState = Pdf3DDeactivationState.Uninstantiated;
			this.ShowToolbar = true;
			// The setter stores false, but the getter falls back to true when NP is absent, so
			// this explicit write matters for new instances.
			this.ShowUserInterface = false;
		}

		/// <summary>
		/// Wraps an existing dictionary without writing defaults; getters then return their
		/// fallbacks for any missing key.
		/// </summary>
		internal Pdf3DActivation(PdfCosDictionary handlerHeader)
			: base(handlerHeader)
		{
		}

		/// <summary>
		/// Gets or sets a value specifying when the 3D content should be activated. 
		/// The appropriate JavaScript activation commands shall be sent to the 3D annotation when the specified event occurs. 
		/// This enables JavaScript to be used to manage the 3D content based on the page and annotation state.
		/// </summary>
		/// <value>One of the <see cref="MivaFen.Annotations.Pdf3DActivationMode" /> values. The default value is <see cref="Pdf3DActivationMode.ExplicitActivation" />.</value>
		public Pdf3DActivationMode ActivationMode
		{
			get
			{
				// A missing or unrecognised A name reads as ExplicitActivation.
				Pdf3DActivationMode value = Pdf3DActivationMode.ExplicitActivation;

				string mode = this.CosObject.GetName(PdfNames.A, String.Empty);
				if (mode == PdfNames.PageOpen)
				{
					value = Pdf3DActivationMode.PageOpen;
				}
				else if (mode == PdfNames.PageVisible)
				{
					value = Pdf3DActivationMode.PageVisible;
				}
				else if (mode == PdfNames.ExplicitActivation)
				{
					value = Pdf3DActivationMode.ExplicitActivation;
				}

				return value;
			}
			set
			{
				string mode = PdfNames.ExplicitActivation;
				if (value == Pdf3DActivationMode.PageOpen)
				{
					mode = PdfNames.PageOpen;
				}
				else if (value == Pdf3DActivationMode.PageVisible)
				{
					mode = PdfNames.PageVisible;
				}

				// Any value other than PageOpen or PageVisible is stored as ExplicitActivation.
				this.CosObject[PdfNames.A] = PdfNames.GetMatchingName(mode);
			}
		}
		/// <summary>
		/// Gets or sets a value specifying the activation state of the 3D content when the mode is set to <see cref="Pdf3DActivationMode.ExplicitActivation" />.
		/// </summary>
		/// <value>One of the <see cref="MivaFen.Annotations.Pdf3DActivationState" /> values. The default value is <see cref="Pdf3DActivationState.Live" />.</value>
		public Pdf3DActivationState ActivationState
		{
			get
			{
				// Only the Live name reads as Live; an absent AIS also reads as Live, and any
				// other name reads as Instantiated.
				string state = this.CosObject.GetName(PdfNames.AIS, PdfNames.Live);
				if (state == PdfNames.Live)
				{
					return Pdf3DActivationState.Live;
				}
				else
				{
					return Pdf3DActivationState.Instantiated;
				}
			}
			set
			{
				string state = (value == Pdf3DActivationState.Live ? PdfNames.Live : PdfNames.Instantiated);
				this.CosObject[PdfNames.AIS] = PdfNames.GetMatchingName(state);
			}
		}
		/// <summary>
		/// Gets or sets a value specifying when the 3D content shall be deactivated.
		/// </summary>
		/// <value>One of the <see cref="MivaFen.Annotations.Pdf3DDeactivationMode" /> values. The default value is <see cref="Pdf3DDeactivationMode.PageInvisible" />.</value>
		public Pdf3DDeactivationMode DeactivationMode
		{
			get
			{
				// A missing or unrecognised D name reads as ExplicitDeactivation, not as the
				// constructor's PageInvisible.
				Pdf3DDeactivationMode value = Pdf3DDeactivationMode.ExplicitDeactivation;
				string mode = this.CosObject.GetName(PdfNames.D, String.Empty);
				if (mode == PdfNames.PageClose)
				{
					value = Pdf3DDeactivationMode.PageClose;
				}
				else if (mode == PdfNames.PageInvisible)
				{
					value = Pdf3DDeactivationMode.PageInvisible;
				}

				return value;
			}
			set
			{
				string mode = PdfNames.ExplicitDeactivation;
				if (value == Pdf3DDeactivationMode.PageClose)
				{
					mode = PdfNames.PageClose;
				}
				else if (value == Pdf3DDeactivationMode.PageInvisible)
				{
					mode = PdfNames.PageInvisible;
				}

				this.CosObject[PdfNames.D] = PdfNames.GetMatchingName(mode);
			}
		}
		/// <summary>
		/// Gets or sets a value specifying the deactivation state of the 3D content when the mode is set to <see cref="Pdf3DDeactivationMode.ExplicitDeactivation" />.
		/// </summary>
		/// <value>One of the <see cref="MivaFen.Annotations.Pdf3DDeactivationState" /> values. The default value is <see cref="Pdf3DDeactivationState.Uninstantiated" />.</value>
		public Pdf3DDeactivationState DeactivationState
		{
			get
			{
				// A missing or unrecognised DIS name reads as Uninstantiated.
				Pdf3DDeactivationState value = Pdf3DDeactivationState.Uninstantiated;
				string state = this.CosObject.GetName(PdfNames.DIS, String.Empty);
				if (state == PdfNames.Live)
				{
					value = Pdf3DDeactivationState.Live;
				}
				else if (state == PdfNames.Instantiated)
				{
					value = Pdf3DDeactivationState.Instantiated;
				}

				return value;
			}
			set
			{
				// Any value other than Instantiated or Live is stored as Uninstantiated.
				string state = PdfNames.Uninstantiated;
				if (value == Pdf3DDeactivationState.Instantiated)
				{
					state = PdfNames.Instantiated;
				}
				else if (value == Pdf3DDeactivationState.Live)
				{
					state = PdfNames.Live;
				}
				this.CosObject[PdfNames.DIS] = PdfNames.GetMatchingName(state);
			}
		}
		/// <summary>
		/// Gets or sets a value that specifies whether to show the 3D toolbar, which enables user manipulation of the 3D content.
		/// </summary>
		/// <value><c>true</c> to show the 3D toolbar; otherwise, <c>false</c>. The default value is <c>true</c>.</value>
		public bool ShowToolbar
		{
			get
			{
				return this.CosObject.GetBoolean(PdfNames.TB, true);
			}
			set
			{
				this.CosObject[PdfNames.TB] = new PdfCosBoolean(value);
			}
		}
		/// <summary>
		/// Gets or sets a value that specifies whether to show the 3D navigation user interface.
		/// </summary>
		/// <value><c>true</c> to show the 3D navigation user interface; otherwise, <c>false</c>. The default value is <c>false</c>.</value>
		public bool ShowUserInterface
		{
			get
			{
				// The fallback here is true even though the documented default is false; only
				// dictionaries without NP see this difference.
				return this.CosObject.GetBoolean(PdfNames.NP, true);
			}
			set
			{
				this.CosObject[PdfNames.NP] = new PdfCosBoolean(value);
			}
		}
	}
}
