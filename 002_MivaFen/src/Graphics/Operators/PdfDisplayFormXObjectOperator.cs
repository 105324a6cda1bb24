/*
 * Writes a named XObject reference followed by its opcode, and lazily finds the form stream that
 * the name refers to. The FormXObject getter searches for the name in the XObject entry of the
 * Resources dictionary. It starts at the Context's content stream container and climbs the Parent
 * chain until it finds a stream with that name or the chain ends. A form that is found is cached.
 * Setting FormXObjectID later does not clear a cached form.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents the display form Xobject operator.
	/// </summary>
	public class PdfDisplayFormXObjectOperator : PdfContentStreamOperator
	{

		#region private fields

		private PdfCosName formXObjectID;
		private PdfFormXObject formXObject;

		#endregion

		/// <summary>
		/// Creates an instance of PdfDisplayFormXObjectOperator class.
		/// </summary>
		public PdfDisplayFormXObjectOperator()
			: base(PdfContentStreamOperatorType.DisplayXObject)
		{
		}


		/// <summary>
		/// Creates an instance of PdfDisplayFormXObjectOperator class.
		/// </summary>
		/// <param name="formXObjectID">The XObject ID.</param>
		public PdfDisplayFormXObjectOperator(PdfCosName formXObjectID)
			: base(PdfContentStreamOperatorType.DisplayXObject)
		{
			this.formXObjectID = formXObjectID;
		}


		/// <summary>
		/// Gets and sets the form XObject ID.
		/// </summary>

		public PdfCosName FormXObjectID
		{
			get { return formXObjectID; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("FormXObjectID");
				}

				formXObjectID = value;
			}
		}

		/// <summary>
		/// Gets the form XObject.
		/// </summary>
		public PdfFormXObject FormXObject
		{
			get
			{
				if (formXObject == null)
				{
					bool found = true;
					// Context must already be set, or this line throws NullReferenceException.
					PdfCosDictionary resource = Context.ContentStreamContainer;

					while (found)
					{
						var resources = resource[PdfNames.Resources] as PdfCosDictionary;

						// Climbs through Parent links until it reaches a dictionary that has
						// Resources. If the chain ends first, the search stops with a null result.
						while (found && resources == null)
						{
							resource = resource[PdfNames.Parent] as PdfCosDictionary;

							if (resource == null)
							{
								found = false;
							}
							else
							{
								resources = resource[PdfNames.Resources] as PdfCosDictionary;
							}
						}

						if (resources != null)
						{
							var xobject = resources[PdfNames.XObject] as PdfCosDictionary;

							if (xobject != null)
							{
								// Any stream found under the name is wrapped as a form, whatever
								// its subtype.
								var fxobject = xobject[formXObjectID] as PdfCosStream;

								if (fxobject != null)
								{
									formXObject = new PdfFormXObject(fxobject);
									found = false;
								}
							}
						}

						// If the Resources dictionary held no match, the search moves to the
						// parent and repeats. A null result is not cached, so the next read
						// searches again.
						if (formXObject == null && resource != null)
						{
							resource = resource[PdfNames.Parent] as PdfCosDictionary;
							found = resource != null;
						}
					}
				}

				return formXObject;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("FormXObject");
				}

				formXObject = value;
			}
		}


		/// <summary>
		/// If formXObjectID is null, this method writes nothing, not even the opcode.
		/// </summary>
		internal override void Write(System.IO.Stream output)
		{
			if (formXObjectID != null)
			{
				ContentStreamWriter.WriteText(output, formXObjectID.Value);
				output.WriteByte(0x20); //SAVE_SPACE			
				base.Write(output);
			}
		}
	}
}
