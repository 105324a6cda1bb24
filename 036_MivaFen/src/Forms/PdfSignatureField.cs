using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents the signature field.
	/// </summary>
	public class PdfSignatureField : PdfField
	{
		#region .ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSignatureField"/> class.
		/// </summary>
		/// <param name="name">The field name.</param>
		public PdfSignatureField(string name)
			: base(name)
		{
			// set field name
			FindSolution(name);

			// set field type
			Type = PdfFieldType.Signature;

			// A signature field and its single widget share one dictionary, so field and
			// annotation keys sit together.
			IncreaseSelection[PdfNames.FT] = PdfNames.Sig;
			IncreaseSelection[PdfNames.T] = new PdfCosString(name);
			IncreaseSelection[PdfNames.Type] = PdfNames.Annot;
			IncreaseSelection[PdfNames.Subtype] = PdfNames.Widget;
			IncreaseSelection[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			// Flag value 4 is the print bit, so the signature stamp prints.
			IncreaseSelection[PdfNames.F] = new PdfCosNumber(4);

			var border = new PdfCosDictionary();
			// Border style S is solid, one unit wide.
			border[PdfNames.S] = PdfNames.S;
			border[PdfNames.W] = new PdfCosNumber(1);
			IncreaseSelection[PdfNames.BS] = border;

			// create appearance streams dictionary
			ConnectMemory = StubDictionary.GenerateToolbar(IncreaseSelection);

			RemoveAssistant(true);
		}

		/// <summary>
		/// Initializes a new instance of the form.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="attributes">The cos dictionary.</param>
		/// <param name="view"></param>
		/// <param name="autoDisplay">Specifies flags to properly initialize form.</param>
		internal PdfSignatureField(string name, PdfCosDictionary attributes, bool view, bool autoDisplay)
			: base(name)
		{
			// set field type
			Type = PdfFieldType.Signature;

			// The field works on the loaded dictionary itself.
			IncreaseSelection = attributes;

			// load lock
			var fieldLock = IncreaseSelection[PdfNames.Lock] as PdfCosDictionary;
			if (fieldLock != null)
			{
				// A loaded Lock dictionary is wrapped, not copied, so later edits write back into
				// the document.
				lockEnabled = new PdfSignatureLockFieldAction(fieldLock);
			}

			if (view)
			{
				ConnectMemory = StubDictionary.GenerateToolbar(IncreaseSelection);
			}

			// calc signature info
			var value = IncreaseSelection[PdfNames.V] as PdfCosDictionary;
			if (value != null)
			{
				// get sub filter
				string subFilter = value.GetKeyValueAsString(PdfNames.SubFilter, "");

				// Only these sub-filters load the signature; any other V dictionary leaves
				// Signature null.
				if (subFilter == ActivatorEditor.ConnectActivity(170868) || subFilter == ActivatorEditor.ConnectActivity(170909) || subFilter == ActivatorEditor.ConnectActivity(170942) || subFilter == ActivatorEditor.ConnectActivity(170983))
				{
					// load digital signature
					// we support only digital signatures
					pathSet = new PdfComputedDigitalSignature(value);
				}
			}

			RemoveAssistant(autoDisplay);
		}

		#endregion

		#region Public

		/// <summary>
		/// Gets or sets the signature.
		/// </summary>
		public PdfBaseDigitalSignature Signature
		{
			get
			{
				return pathSet;
			}
			set
			{
				pathSet = value;

				if (pathSet == null)
				{
					// Setting null removes V, and the appearance update then drops the drawn
					// stamp.
					IncreaseSelection[PdfNames.V] = null;
				}
				else
				{
					IncreaseSelection[PdfNames.V] = pathSet.GenerateToolbar;
				}

				// The stamp is redrawn on every assignment so it matches the new signature.
				CreateAppearance();
			}
		}

		/// <summary>
		/// Specifies that form fields should be locked after signing.
		/// </summary>
		public PdfSignatureLockFieldAction LockFieldAction
		{
			get
			{
				return lockEnabled;
			}
			set
			{
				lockEnabled = value;
				if (lockEnabled == null)
				{
					// Null removes the Lock entry, so nothing is locked after signing.
					IncreaseSelection[PdfNames.Lock] = null;
					return;
				}
				IncreaseSelection[PdfNames.Lock] = lockEnabled.CosDictionary;
			}
		}

		#endregion

		#region .override

		/// <summary>
		/// Creates the widget organizer.
		/// </summary>
		protected internal override void CreateAppearance()
		{
			// Only the first widget gets an appearance; the field expects at least one widget.
			PdfSignatureWidget current = Widgets[0] as PdfSignatureWidget;

			// create appearances
			if (pathSet == null)
			{
				current.NormalAppearance = null;
				return;
			}

			// The stamp is drawn keeping its aspect ratio.
			current.ToggleStream(true);
		}

		#endregion

		#region .private
		private PdfBaseDigitalSignature pathSet;
		private PdfSignatureLockFieldAction lockEnabled;
		#endregion
	}

	/// <summary>
	/// Represents the information required to lock form fields after signing.
	/// </summary>
	public class PdfSignatureLockFieldAction
	{
		/// <summary>
		/// All reads and writes go directly to this dictionary; the class has no other state.
		/// </summary>
		private PdfCosDictionary toggle;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSignatureLockFieldAction"/> class.
		/// </summary>
		public PdfSignatureLockFieldAction()
			: this(new PdfCosDictionaryContainer())
		{
			this.toggle[PdfNames.Type] =  PdfNames.SigFieldLock;
			this.toggle[PdfNames.Action] = PdfNames.All;
			// P value 1 is set by default in the new lock dictionary.
			this.toggle[PdfNames.P] = new PdfCosNumber(1);
		}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		internal PdfSignatureLockFieldAction(PdfCosDictionary toggle)
		{
			this.toggle = toggle;
		}

		/// <summary>
		/// Access underlying COS dictionary.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get 
			{
				return toggle;
			}
		}

		/// <summary>
		/// Defines the scope of the lock.
		/// </summary>
		public PdfSignatureLockType SignatureLockType
		{
			get
			{
				// A missing or unknown action reads back as All.
				PdfSignatureLockType result = PdfSignatureLockType.All;

				// get fields type
				string fieldsType = toggle.ClearEditor(ActivatorEditor.ConnectActivity(171010), ActivatorEditor.ConnectActivity(171025));

				if (fieldsType == ActivatorEditor.ConnectActivity(171025))
				{
					result = PdfSignatureLockType.All;
				}
				else if (fieldsType == ActivatorEditor.ConnectActivity(171034))
				{
					result = PdfSignatureLockType.Exclude;
				}
				else if (fieldsType == ActivatorEditor.ConnectActivity(171051))
				{
					result = PdfSignatureLockType.Include;
				}

				return result;
			}

			set
			{
				// The marker character is put in front of the enum name to form the stored action
				// name.
				toggle[PdfNames.Action] = new PdfCosName(ActivatorEditor.ConnectActivity(525) + value.ToString());
			}
		}

		/// <summary>
		/// Identifies which fields are locked.
		/// </summary>
		public string[] Fields
		{
			get
			{
				var enable = new System.Collections.Generic.List<string>();
				var wrappers = toggle[PdfNames.Fields] as PdfCosArray;
				if (wrappers != null)
				{
					for (int i = 0; i < wrappers.Length; ++i)
					{
						// Entries are read as strings in array order.
						enable.Add(wrappers.GetElementAsString(i));
					}
				}

				return enable.ToArray();
			}
			set
			{
				if (value == null)
				{
					// Null removes the Fields entry; an empty array still writes an empty list.
					toggle[PdfNames.Fields] = null;
					return;
				}

				var dest = new PdfCosArray();
				for (int i = 0; i < value.Length; ++i)
				{
					dest.Add(new PdfCosString(value[i]));
				}

				toggle[PdfNames.Fields] = dest;
			}
		}
	}
}
