namespace MivaFen.Graphics.Operators
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using System;
	using System.IO;

	/// <summary>
	/// CS
	/// </summary>
	public class PdfSetStrokeColorSpaceOperator : PdfContentStreamOperator
	{
		private PdfCosName _name;
		private bool _changed;
		private PdfColorSpace _colorSpace;

		/// <summary>
		/// Default instance of the PdfSetStrokeColorSpaceOperator class.
		/// </summary>
		public PdfSetStrokeColorSpaceOperator() : base(PdfContentStreamOperatorType.SetStrokeColorSpace)
		{
		}

		/// <summary>
		/// Instance of the PdfSetStrokeColorSpaceOperator with color space id.
		/// </summary>
		/// <param name="colorSpaceID">Name of a color space resource in the ColorSpace sub-dictionary of the current resource dictionary.</param>
		public PdfSetStrokeColorSpaceOperator(PdfCosName colorSpaceID) : base(PdfContentStreamOperatorType.SetStrokeColorSpace)
		{
			_name = colorSpaceID;
		}

		/// <summary>
		/// A color space passed here leaves the changed flag false, so WriteContent never registers
		/// it in the resources.
		/// </summary>
		internal PdfSetStrokeColorSpaceOperator(PdfCosName name, PdfColorSpace colorSpace) : this(name)
		{
			_colorSpace = colorSpace;
		}

		/// <summary>
		/// Color space resource id.
		/// </summary>
		public PdfCosName ColorSpaceID
		{
			get
			{
				return _name;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(LocRM.GetString("E_ColorSpaceName"));
				}

				_name = value;
			}
		}

		/// <summary>
		/// Color space instance which is defined by resource dictionary.
		/// </summary>
		public PdfColorSpace ColorSpace
		{
			get
			{
				return _colorSpace;
			}
			set
			{
				// Registration in the resources happens only after a real change through this
				// setter. Setting the same instance again clears the flag.
				_changed = (value != _colorSpace);

				_colorSpace = value;
			}
		}

		internal override void WriteContent(Stream stream)
		{
			// Without a name nothing is written and no resource is registered.
			if (_name != null)
			{
				Helper.WriteName(stream, _name.Value);
				stream.WriteByte((byte)' ');

				base.WriteContent(stream);
			
				// Registers the color space under this operator's name, creating the Resources and
				// ColorSpace dictionaries if they are missing. An existing entry with the same
				// name is replaced.
				if (_changed && _colorSpace != null)
				{
					// Without a context the operator is still written, but no resource entry is
					// made.
					if (Context != null)
					{
						PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

						if (resources == null)
						{
							resources = new PdfCosDictionary();
							Context.ContentStreamContainer[PdfNames.Resources] = resources;
						}

						PdfCosDictionary colorSpaceResourcesDic = resources[PdfNames.ColorSpace] as PdfCosDictionary;

						if (colorSpaceResourcesDic == null)
						{
							colorSpaceResourcesDic = new PdfCosDictionary();
							resources[PdfNames.ColorSpace] = colorSpaceResourcesDic;
						}

						// The operator's name is the key, so it must match the name written into
						// the stream above.
						colorSpaceResourcesDic[_name] = _colorSpace.CosColorSpace;
					}
				}
			}
		}
	}
}
