namespace MivaFen.Graphics.Operators
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using System;
	using System.IO;

	/// <summary>
	/// sh
	/// </summary>
	public class PdfSetShadingOperator : PdfContentStreamOperator
	{
		private PdfCosName _name;
		private PdfCosDictionaryContainer _container;
		private PdfShading _shading;

		/// <summary>
		/// Default instance of the PdfSetShadingOperator class.
		/// </summary>
		public PdfSetShadingOperator() : base(PdfContentStreamOperatorType.SetShading)
		{
		}

		/// <summary>
		/// Instance of the PdfSetShadingOperator class.
		/// </summary>
		/// <param name="shadingID">Name of the shading resource in the Shading sub-dictionary of the current resource dictionary.</param>
		public PdfSetShadingOperator(PdfCosName shadingID) : this(shadingID, null)
		{
		}

		/// <summary>
		/// The container is kept only so the Shading property can build the shading object on first
		/// read.
		/// </summary>
		internal PdfSetShadingOperator(PdfCosName name, PdfCosDictionaryContainer container) : base(PdfContentStreamOperatorType.SetShading)
		{
			_name = name;
			_container = container;
		}

		/// <summary>
		/// Shading resource id.
		/// </summary>
		public PdfCosName ShadingID
		{
			get
			{
				return _name;
			}
			set
			{
				if (value == null)
				{
					// The public constructors may still store a null name; only this setter
					// rejects it.
					throw new ArgumentNullException(LocRM.GetString("E_ShadingName"));
				}

				_name = value;
			}
		}

		/// <summary>
		/// A shading resource.
		/// </summary>
		public PdfShading Shading
		{
			get
			{
				// Built once on first read and cached. With no container it stays null, and
				// repeated reads try again.
				if (_shading == null && _container != null)
				{
					_shading = PdfShading.Create(_container);
				}

				return _shading;
			}
		}

		/// <summary>
		/// Without a name nothing at all is written, not even the operator, since it cannot stand
		/// without its operand.
		/// </summary>
		internal override void WriteContent(Stream stream)
		{
			if (_name != null)
			{
				Helper.WriteName(stream, _name.Value);
				// Separates the name operand from the operator keyword that the base writes next.
				stream.WriteByte((byte)' ');

				base.WriteContent(stream);
			}
		}
	}
}
