using System;
using System.Collections.Generic;
using System.IO;

using MivaFen;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Forms;

using MivaFen.Uwp;

using XmlWriter = System.Xml.XmlWriter;
using XmlWriterSettings = System.Xml.XmlWriterSettings;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents an acrobat form.
	/// </summary>
	public class PdfForm
	{
		bool needAppearance;
		Dictionary<string, object> p_nameToFieldCache;
		PdfFormFillOptions formFillOptions;
		PdfCosDictionary acrobatForm;
		PdfFixedDocument fixedDocument;
		PdfFieldCollection extractedFields;
		PdfCalculatedFieldCollection calculatedFields;

		internal PdfForm ( PdfFixedDocument fixedDocument,PdfCosDictionary catalog )
		{
			this.fixedDocument = fixedDocument;
			// When the catalog has no AcroForm, an empty one is created and stored, so later code
			// can always read /Fields from acrobatForm.
			acrobatForm = catalog[PdfNames.AcroForm] as PdfCosDictionary;
			if ( acrobatForm == null )
			{
				acrobatForm = new PdfCosDictionaryContainer ();
				acrobatForm[PdfNames.Fields] = new PdfCosArray();
				catalog[PdfNames.AcroForm] = acrobatForm;
			}

			extractedFields = new PdfFieldCollection(this);
			calculatedFields = new PdfCalculatedFieldCollection(this);

			this.p_nameToFieldCache = new Dictionary<string, object>();
			formFillOptions = new PdfFormFillOptions ();
		}

		internal bool NeedAppearance { get { return needAppearance; } set { needAppearance = value; } }

		internal Dictionary<string, object> NameToFieldCacheProp { get { return p_nameToFieldCache; } set { p_nameToFieldCache = value; } }

		/// <summary>
		/// Gets or sets form fill options.
		/// </summary>
		public PdfFormFillOptions FormFillOptions{ get{ return formFillOptions; } set{ if ( value == null ) throw new ArgumentNullException( "FormFillOptions" ); formFillOptions = value; } }

		/// <summary>
		/// Gets or sets the COS dictionary of the form.
		/// </summary>
		public PdfCosDictionary CosDictionary{ get{ return acrobatForm; } internal set{ acrobatForm = value; } }

		internal PdfFixedDocument Document{ get{ return fixedDocument; } }

		/// <summary>
		/// Gets the form fields (PdfField).
		/// </summary>
		public PdfFieldCollection Fields{ get{ return extractedFields; } }

		/// <summary>
		/// Gets the collection of fields responsible for calculation on form acknowledges.
		/// </summary>
		public PdfCalculatedFieldCollection CalculatedFields{ get{ return calculatedFields; } }

		/// <summary>
		/// Gets or sets whether form reader need generate fields appearances.
		/// </summary>
		public bool NeedAppearances{ get{ return acrobatForm.GetKeyValueAsBool( PdfNames.NeedAppearances, false ); } set{ acrobatForm[PdfNames.NeedAppearances] = new PdfCosBoolean( value ); } }

		#region public void ImportData( ... )
		/// <summary>
		/// Imports form data from the specified file.
		/// </summary>
		/// <param name="fileName">The file from which to import form data.</param>
		/// <param name="dataFormat">File format.</param>
		/// <exception cref="ArgumentNullException"><c>fileName</c> parameter is null.</exception>
		/// <exception cref="ArgumentException"><c>fileName</c> parameter is an empty string (""), contains only white space, or contains one or more invalid characters. </exception>
		/// <exception cref="FileNotFoundException">The file cannot be found. </exception>
		/// <exception cref="InvalidDataException">The specified file has not valid format.</exception>
		public void ImportData( string fileName,PdfFormDataFormat dataFormat )
		{
			ImportData( fileName, dataFormat, PdfFormDataOptions.FormData );
		}

		/// <summary>
		/// Imports form data from the specified file.
		/// </summary>
		/// <param name="fileName">The file from which to import form data.</param>
		/// <param name="dataFormat">File format.</param>
		/// <exception cref="ArgumentNullException"><c>fileName</c> parameter is null.</exception>
		/// <exception cref="ArgumentException"><c>fileName</c> parameter is an empty string (""), contains only white space, or contains one or more invalid characters. </exception>
		/// <exception cref="FileNotFoundException">The file cannot be found. </exception>
		/// <exception cref="InvalidDataException">The specified file has not valid format.</exception>
		public void ImportData( string fileName,PdfFormDataFormat dataFormat, PdfFormDataOptions importDataOptions )
		{
			// FileShare.Read lets other readers keep the file open during the import.
			using( FileStream fileStream = new FileStream( fileName, FileMode.Open, FileAccess.Read,FileShare.Read ) )
				ImportData( fileStream, dataFormat, importDataOptions );
		}

		/// <summary>
		/// Imports form data from the specified stream.
		/// </summary>
		/// <param name="stream">The stream from which to import form data.</param>
		/// <param name="dataFormat">File format.</param>
		/// <exception cref="ArgumentNullException"><c>stream</c> parameter is null.</exception>
		/// <exception cref="ArgumentException"><c>stream</c> stream does not support reading.</exception>
		/// <exception cref="InvalidDataException">The specified stream has not valid format.</exception>
		public void ImportData( Stream stream,PdfFormDataFormat dataFormat )
		{
			ImportData( stream, dataFormat, PdfFormDataOptions.FormData );
		}

		/// <summary>
		/// Imports form data from the specified stream.
		/// </summary>
		/// <param name="stream">The stream from which to import form data.</param>
		/// <param name="dataFormat">File format.</param>
		/// <param name="importDataOptions">Import data options.</param>
		/// <exception cref="ArgumentNullException"><c>stream</c> parameter is null.</exception>
		/// <exception cref="ArgumentException"><c>stream</c> stream does not support reading.</exception>
		/// <exception cref="InvalidDataException">The specified stream has not valid format.</exception>
		public void ImportData( Stream stream,PdfFormDataFormat dataFormat, PdfFormDataOptions importDataOptions )
		{
			// The formats are tested one by one. A value that matches none of them imports nothing
			// and raises no error.
			if ( dataFormat == PdfFormDataFormat.FDF )
			{
				Client fdfDocument = Client.RemoveProject( stream );
				ImportFromFDFDocument( fdfDocument, importDataOptions );
			}

			if ( dataFormat == PdfFormDataFormat.XFDF )
			{
				PathFactory xfdfDocument = PathFactory.ClearStub( stream );
				ImportFromXFDFDocument( xfdfDocument, importDataOptions );
			}

			if ( dataFormat == PdfFormDataFormat.XML )
				ImportXMLData( stream );
		}

		internal void ImportFromFDFDocument( Client document,PdfFormDataOptions options )
		{
			if ( (options & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData )
			{
				for ( int i = 0; i < document.RebuildActivity.Count; ++i )
				{
					ConfigSerializer field = document.RebuildActivity[i];
					PdfField actualField = extractedFields[field.ClearStub];
					if ( actualField != null )
					{
						// An error on one field is ignored so the remaining FDF fields still load.
						// Names with no matching field are skipped.
						try
						{
							actualField.BatchBuildDrive( field );
						}
						catch {}
					}
				}
			}

			if ( ( options & PdfFormDataOptions.Annotations ) == PdfFormDataOptions.Annotations )
			{
				for ( int i = 0; i < document.RegisterView.Count; ++i )
				{
					PdfAnnotation annotation = document.RegisterView[i];
					// An annotation without /Page gets -1, and so does one whose page index is at
					// or past the page count. Either way it is skipped without error.
					int page = annotation.UpdateQueue.HideIcon( PdfNames.Page, -1 );
					if ( ( page >= 0 ) && ( page < fixedDocument.Pages.Count ) )
					{
						// /Page is removed before the annotation is added to the page, so the key
						// used only for transport is not left in the page's annotation.
						annotation.UpdateQueue[PdfNames.Page] = null;
						fixedDocument.Pages[page].Annotations.Add( annotation );
					}
				}
			}
		}

		internal void ImportFromXFDFDocument( PathFactory document,PdfFormDataOptions options )
		{
			if ( (options & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData )
			{
				DockingPaneStream fields = document.ExtractResource;
				if ( fields != null )
				{
					for ( int i = 0; i < fields.Count; ++i )
					{
						PdfField actualField = extractedFields[fields[i].HideRegistry];
						if ( actualField != null )
						{
							try
							{
								actualField.UnregisterStub( fields[i] );
							}
							catch {}
						}
					}
				}
			}

			if ( ( options & PdfFormDataOptions.Annotations ) == PdfFormDataOptions.Annotations )
			{
				List<XmlNode> annotations = document.Allocate;
				if ( annotations != null )
				{
					XmlNameCache nameCache = new XmlNameCache();
					for ( int i = 0; i < annotations.Count; ++i )
					{
						PdfAnnotation annotation = PdfAnnotation.ClearDialog( annotations[i], nameCache );
						int page = annotation.UpdateQueue.HideIcon( PdfNames.Page, -1 );
						if ( page >= 0 )
						{
							if ( page < fixedDocument.Pages.Count )
							{
								annotation.UpdateQueue[PdfNames.Page] = null;
								fixedDocument.Pages[page].Annotations.Add( annotation );
							}
						}
					}
				}
			}
		}

		private void ImportXMLData( Stream input )
		{
			XmlDocument document = new XmlDocument();
			document.Load( input );
			// Only a root element named "fields" is accepted, which matches what ExportXMLData
			// writes.
			if ( document.Root.Name.Value != "fields" )
				throw new ArgumentException( "The XML form data stream is not valid" );

			ImportXMLNode( document.Root.ChildNodes );
		}

		private void ImportXMLNode( List<XmlNode> nodes )
		{
			XmlName fdfDataMimeType = new XmlName( "xfdf:original" );

			for ( int i = 0; i < nodes.Count; ++i )
			{
				bool value = false;
				string[] values = new string[]{nodes[i].Content};
				// A node with one or more "value" children is treated as a multi-value field.
				// Otherwise its own content is the single value.
				if ( nodes[i].ChildNodes.Count > 0 )
				{
					List<string> multiValues = new List<string>();
					for ( int j = 0; j < nodes[i].ChildNodes.Count; ++j )
					{
						if ( nodes[i].ChildNodes[j].Name.LocalName == "value" )
							multiValues.Add( nodes[i].ChildNodes[j].Content );
					}
					if ( multiValues.Count > 0 )
					{
						values = multiValues.ToArray();
						value = true;
					}
				}

				XmlNode parent = nodes[i].ParentNode;
				// Every node starts from its own local name, or its "xfdf:original" attribute when
				// present. Ancestors are joined with "." up to the "fields" root.
				// For <fields><a><b><value/></b></a></fields> node b yields "a.b".
				string fieldName = nodes[i].Name.LocalName;
				if ( nodes[i].Attributes.ContainsKey( fdfDataMimeType ) )
					fieldName = "" + nodes[i].Attributes[fdfDataMimeType];
				while ( parent.Name.Value != "fields" )
				{
					if ( fieldName.Length > 0 )
						fieldName = "." + fieldName;

					// A "xfdf:original" attribute takes precedence over the element name. It
					// restores names that ExportXMLField had to change to make them valid element
					// names.
					if ( parent.Attributes.ContainsKey( fdfDataMimeType ) )
						fieldName = parent.Attributes[fdfDataMimeType] + fieldName;
					else
						fieldName = parent.Name.Value + fieldName;

					parent = parent.ParentNode;
				}

				PdfField field = extractedFields[fieldName];
				if ( field != null )
				{
					// A failure to set one field's value is swallowed, so the remaining fields are
					// still imported.
					try
					{
						field.ReduceComponent( values );
					}
					catch {}
				}

				// Recursion stops at nodes that carried "value" children, so their children are
				// not read again as separate fields.
				if ( ( nodes[i].ChildNodes != null ) && ( value == false ) )
					ImportXMLNode( nodes[i].ChildNodes );
			}
		}
		#endregion

		#region public void ExportData( ... )
		/// <summary>
		/// Exports form data to the specified file.
		/// </summary>
		/// <param name="fileName">File to which to export form data.</param>
		/// <param name="format">File format.</param>
		/// <param name="pdfFileName">The IRL of the PDF document that the FDF file is associated.</param>
		/// <exception cref="ArgumentNullException"><c>fileName</c> or <c>pdfFileName</c> parameter is null.</exception>
		/// <exception cref="ArgumentException"><c>fileName</c> or <c>pdfFileName</c> parameter is an empty string (""), or contains one or more invalid characters.  and  pdfFileName is an empty string (""), or contains one or more invalid characters.  - or -  fileName and pdfFileName specify a device that is not ready.</exception>
		/// <exception cref="InvalidDataException">Trying to write a non-FDF form over already open stream.</exception>
		/// <exception cref="IOException">Fails to export form data. See inner exception for reference.</exception>
		public void ExportData( string fileName,PdfFormDataFormat format,string pdfFileName )
		{
			ExportData( fileName, format, pdfFileName, PdfFormDataOptions.FormData );
		}

		/// <summary>
		/// Exports form data to the specified file.
		/// </summary>
		/// <param name="fileName">File to which to export form data.</param>
		/// <param name="format">File format.</param>
		/// <param name="pdfFileName">The IRL of the PDF document that the FDF file is associated.</param>
		/// <param name="exportDataOptions">Export form data options.</param>
		/// <exception cref="ArgumentNullException"><c>fileName</c> or <c>pdfFileName</c> parameter is null.</exception>
		/// <exception cref="ArgumentException"><c>fileName</c> or <c>pdfFileName</c> parameter is an empty string (""), or contains one or more invalid characters. - or -  <c>fileName</c> and <c>pdfFileName</c> specify a device that is not ready.</exception>
		/// <exception cref="InvalidDataException">Trying to write a non-FDF form over already open stream.</exception>
		/// <exception cref="IOException">Fails to export form data. See inner exception for reference.</exception>
		public void ExportData( string fileName,PdfFormDataFormat format,string pdfFileName, PdfFormDataOptions exportDataOptions )
		{
			// FileMode.Create truncates an existing file, so earlier content is lost even if the
			// export fails partway.
			using( FileStream fileStream = new FileStream( fileName, FileMode.Create, FileAccess.Write,FileShare.None ) )
				ExportData( fileStream, format, pdfFileName, exportDataOptions );
		}

		/// <summary>
		/// Exports form data to the specified stream.
		/// </summary>
		/// <param name="stream">Stream to which to export form data.</param>
		/// <param name="format">Stream format.</param>
		/// <param name="pdfFileName">The IRL of the PDF document that the FDF file is associated.</param>
		/// <exception cref="ArgumentNullException"><c>stream</c> or <c>pdfFileName</c> parameter is null.</exception>
		/// <exception cref="ArgumentException"><c>stream</c> does not support writting. - or - <c>pdfFileName</c> parameter is an empty string (""), or contains one or more invalid characters.</exception>
		/// <exception cref="InvalidDataException">Trying to write a non-FDF form over already open stream.</exception>
		/// <exception cref="IOException">Fails to export form data. See inner exception for reference.</exception>
		public void ExportData( Stream stream,PdfFormDataFormat format,string pdfFileName )
		{
			ExportData( stream, format, pdfFileName, PdfFormDataOptions.FormData );
		}

		/// <summary>
		/// Exports form data to the specified stream.
		/// </summary>
		/// <param name="stream">Stream to which to export form data.</param>
		/// <param name="format">Stream format.</param>
		/// <param name="pdfFileName">The IRL of the PDF document that the FDF file is associated.</param>
		/// <param name="exportDataOptions">Export form data options.</param>
		/// <exception cref="ArgumentNullException"><c>stream</c> or <c>pdfFileName</c> parameter is null.</exception>
		/// <exception cref="ArgumentException"><c>stream</c> does not support writting. - or - <c>pdfFileName</c> parameter is an empty string (""), or contains one or more invalid characters.</exception>
		/// <exception cref="InvalidDataException">Trying to write a non-FDF form over already open stream.</exception>
		/// <exception cref="IOException">Fails to export form data. See inner exception for reference.</exception>
		public void ExportData( Stream stream,PdfFormDataFormat format,string pdfFileName,PdfFormDataOptions exportDataOptions )
		{
			if ( format == PdfFormDataFormat.FDF )
				ExportFDFData( stream, pdfFileName, exportDataOptions );

			if ( format == PdfFormDataFormat.XFDF )
				ExportXFDFData( stream, pdfFileName, exportDataOptions );

			if ( format == PdfFormDataFormat.XML )
				ExportXMLData( stream );
		}

		private void ExportFDFData( Stream stream,string pdfFileName, PdfFormDataOptions exportDataOptions  )
		{
			GroupSet indirectObjects = new GroupSet( 1, stream, new MivaFen.Uwp.FileInfo(), false );
			indirectObjects.SelectBitmap = new long[2];

			// The FDF header is written before any object, so the objects that follow come after
			// it in the stream.
			ControlFactory.UnregisterClient( stream, "%FDF-1.2\n" );

			long objectNumber = 1;

			PdfCosDictionaryContainer document = new PdfCosDictionaryContainer();
			objectNumber = document.AssignObjectNumber( indirectObjects, objectNumber );

			PdfCosDictionary fdf = new PdfCosDictionary();
			document[PdfNames.FDF] = fdf;
			fdf[PdfNames.F] = new PdfCosString( pdfFileName );

			// id
			PdfCosArray idList = new PdfCosArray();
			// The document ID is split into two 16-byte halves. Bytes 0 to 15 become the original
			// ID and bytes 16 to 31 the modified ID of the FDF /ID array.
			string original = WindowTree.HideRegistry( fixedDocument.ID,0,16 );
			DockingPaneDictionary originalID = new DockingPaneDictionary( original );
			idList.Add( originalID );
			string modified = WindowTree.HideRegistry( fixedDocument.ID,16,16 );
			DockingPaneDictionary modidifedID = new DockingPaneDictionary( modified );
			idList.Add( modidifedID );
			fdf[PdfNames.ID] = idList;

			// fields
			if ( (exportDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				PdfCosArray fields = new PdfCosArray();
				fdf[PdfNames.Fields] = fields;

				// Fields without /T are skipped in ExportFDFField, together with their whole
				// subtree.
				PdfCosArray formFields = acrobatForm[PdfNames.Fields] as PdfCosArray;
				if ( formFields != null )
				{
					for ( int i = 0; i < formFields.Length; ++i )
					{
						PdfCosDictionary field = formFields[i] as PdfCosDictionary;
						ExportFDFField( fields, field );
					}
				}
			}

			// anotations
			if ( (exportDataOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
			{
				PdfCosArray annots = new PdfCosArray();
				fdf[PdfNames.Annots] = annots;

				for ( int i = 0; i < fixedDocument.Pages.Count; ++i )
				{
					PdfPage page = fixedDocument.Pages[i];
					for ( int j = 0; j < page.Annotations.Count; ++j )
					{
						PdfAnnotation annotation = page.Annotations[j];
						PdfCosDictionary annotationDictionary = annotation.UpdateQueue;
						string annotationSubtype = annotationDictionary.GetKeyValueAsString( PdfNames.Subtype, "" );
						// Link, Movie, Widget, PrinterMark, Screen and TrapNet annotations are
						// never exported. Widgets travel with the field data instead.
						if ( annotationSubtype != "/Link" )
						{
							if ( annotationSubtype != "/Movie" )
							{
								if ( annotationSubtype != "/Widget" )
								{
									if ( annotationSubtype != "/PrinterMark" )
									{
										if ( annotationSubtype != "/Screen" )
										{
											if ( annotationSubtype != "/TrapNet" )
											{
												// A copy of the annotation dictionary is exported.
												// /P is cleared and the page index is stored under
												// /Page, the key that ImportFromFDFDocument and
												// ImportFromXFDFDocument read back to place the
												// annotation.
												PdfCosDictionary value = annotation.UpdateQueue.EditView() as PdfCosDictionary;
												value[PdfNames.P] = null;
												value[PdfNames.Page] = new PdfCosNumber( i );
												annots.Add( value );
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// Object numbers are assigned to every collected object before any object is written,
			// so references inside one object can name objects that are written later. Number 1
			// goes to the root dictionary first, which is what the trailer's "/Root 1 0 R" points
			// to.
			Dictionary<DockingPaneList, bool> alreadySerialized = LineDesigner.CloneDrive( document );

			foreach ( KeyValuePair<DockingPaneList, bool> serializedObject in alreadySerialized )
				objectNumber = serializedObject.Key.AssignObjectNumber( indirectObjects, objectNumber );

			// Runs after numbering, so objectNumber - 1 is the highest number handed out. With the
			// root and three collected objects, numbering runs 1 to 4 and 4 is passed here.
			indirectObjects.UnregisterStub( objectNumber - 1 );

			foreach ( KeyValuePair<DockingPaneList, bool> serializedObject in alreadySerialized )
				serializedObject.Key.Write( indirectObjects, serializedObject.Key.Number );

			ControlFactory.UnregisterClient( stream, "trailer\n<</Root 1 0 R>>\n" );
			stream.Flush();
		}

		private void ExportFDFField( PdfCosArray fields, PdfCosDictionary formField )
		{
			PdfCosObject fieldName = formField[PdfNames.T];
			if ( fieldName != null )
			{
				PdfCosDictionary field = new PdfCosDictionary();
				field[PdfNames.T] = fieldName;

				PdfCosArray kids = formField[PdfNames.Kids] as PdfCosArray;
				if ( kids != null )
				{
					PdfCosArray _kids = new PdfCosArray();
					field[PdfNames.Kids] = _kids;

					for ( int i = 0; i < kids.Length; ++i )
					{
						PdfCosDictionary kid = kids[i] as PdfCosDictionary;
						ExportFDFField( _kids, kid );
					}
				}

				// /V is copied as the same object, not rebuilt, so the output carries the form's
				// own value.
				if ( formField[PdfNames.V] != null )
					field[PdfNames.V] = formField[PdfNames.V];

				fields.Add( field );
			}
		}

		private void ExportXFDFData( Stream stream,string pdfFileName, PdfFormDataOptions exportDataOptions )
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = System.Text.Encoding.UTF8;
			XmlWriter xmlWriter = XmlWriter.Create( stream, settings );
			xmlWriter.WriteStartDocument();
			xmlWriter.WriteStartElement( "", "xfdf", "http://ns.adobe.com/xfdf/" );
			xmlWriter.WriteAttributeString( "xmlns", "http://ns.adobe.com/xfdf/");
			xmlWriter.WriteStartElement( "f" );
			xmlWriter.WriteAttributeString( "href", pdfFileName );
			xmlWriter.WriteEndElement();
			xmlWriter.WriteStartElement( "ids" );
			string original = WindowTree.HideRegistry( fixedDocument.ID,0,16 );
			// Drops the first and last character of the converted ID. With an 18-character result,
			// 16 characters remain for the XFDF "original" attribute.
			original = original.Substring( 1, original.Length - 2);
			xmlWriter.WriteAttributeString( "original", original );
			string modified = WindowTree.HideRegistry( fixedDocument.ID,16,16 );
			modified = modified.Substring( 1, modified.Length - 2);
			xmlWriter.WriteAttributeString( "modified", modified );
			xmlWriter.WriteEndElement();

			// field export
			if ( (exportDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				xmlWriter.WriteStartElement( "fields" );
				PdfCosArray fields = this.CosDictionary[PdfNames.Fields] as PdfCosArray;
				if ( fields != null )
				{
					for ( int i = 0; i < fields.Length; ++i )
					{
						PdfCosDictionary field = fields[i] as PdfCosDictionary;
						ExportXfdfField( xmlWriter, field );
					}
				}
				xmlWriter.WriteEndElement();
			}

			// anotations export
			if ( (exportDataOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
			{
				xmlWriter.WriteStartElement( "annots" );
				for ( int i = 0; i < fixedDocument.Pages.Count; ++i )
				{
					PdfPage page = fixedDocument.Pages[i];
					for ( int j = 0; j < page.Annotations.Count; ++j )
						page.Annotations[j].RegisterOutline( xmlWriter, i );
				}
				xmlWriter.WriteEndElement();
			}

			xmlWriter.WriteEndElement();

			xmlWriter.Flush();
		}

		private void ExportXfdfField( XmlWriter xmlWriter, PdfCosDictionary field )
		{
			string fieldName = field.JoinForm( "/T", "" );
			string valueString = field.JoinForm( "/V", "" );
			PdfCosArray valueArray = field[PdfNames.V] as PdfCosArray;
			PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;

			// A nameless node is still written when it has kids, so the kids keep their nesting in
			// the XFDF output.
			if ( fieldName != "" || kids != null )
			{
				xmlWriter.WriteStartElement( "field" );
				xmlWriter.WriteAttributeString( "name", fieldName );

				if ( kids != null )
				{
					for ( int i = 0; i < kids.Length; ++i )
					{
						PdfCosDictionary kid = kids[i] as PdfCosDictionary;
						ExportXfdfField( xmlWriter, kid );
					}
				}

				// An array value is written as one "value" element per item. A scalar is written
				// as a single "value" element, and an empty scalar writes none.
				if ( valueArray != null )
				{
					for ( int i = 0; i < valueArray.Length; ++i )
					{
						xmlWriter.WriteStartElement( "value" );
						xmlWriter.WriteString( valueArray[i].ToString() );
						xmlWriter.WriteEndElement();
					}
				}
				else if ( valueString != "" )
				{
					xmlWriter.WriteStartElement( "value" );
					// A value starting with "/" has the slash removed. The remainder is passed
					// through TeltanexQueue.RebuildActivity before it is written as text.
					if ( valueString.StartsWith( "/" ) )
					{
						valueString = valueString.Substring( 1 );
						valueString = TeltanexQueue.RebuildActivity( valueString );
					}

					xmlWriter.WriteString( valueString );
					xmlWriter.WriteEndElement();
				}

				xmlWriter.WriteEndElement();
			}
		}

		private void ExportXMLData( Stream stream )
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = System.Text.Encoding.UTF8;
			XmlWriter xmlWriter = XmlWriter.Create( stream, settings );
			xmlWriter.WriteStartDocument();
			xmlWriter.WriteStartElement( "fields" );
			// Declares the "xfdf" prefix for the transition namespace on the root, so the
			// "original" attributes written on fields use that prefix.
			xmlWriter.WriteAttributeString( "xfdf", "http://www.w3.org/2000/xmlns/", "http://ns.adobe.com/xfdf-transition/" );

			PdfCosArray fields = this.CosDictionary[PdfNames.Fields] as PdfCosArray;
			if (fields != null)
			{
				for ( int i = 0; i < fields.Length; ++i )
				{
					PdfCosDictionary field = fields[i] as PdfCosDictionary;
					ExportXMLField( xmlWriter, field );
				}
			}

			xmlWriter.WriteEndElement();
			xmlWriter.Flush();
		}

		private void ExportXMLField( XmlWriter xmlWriter, PdfCosDictionary field )
		{
			string fieldName = field.JoinForm( "/T", "" );
			string valueString = field.JoinForm( "/V", "" );
			PdfCosArray valueArray = field[PdfNames.V] as PdfCosArray;
			PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;

			if ( fieldName != "" )
			{
				string xmlFieldName = XmlFieldName( fieldName );
				// When the name had to change, the original name goes into an "original" attribute
				// in the xfdf-transition namespace, which ImportXMLNode reads back. An empty
				// converted name falls back to the element "field".
				if ( xmlFieldName != fieldName )
				{
					if ( xmlFieldName == "" )
					{
						xmlWriter.WriteStartElement( "field" );
						xmlWriter.WriteAttributeString( "original", "http://ns.adobe.com/xfdf-transition/", fieldName );
					}
					else
					{
						xmlWriter.WriteStartElement( xmlFieldName );
						xmlWriter.WriteAttributeString( "original", "http://ns.adobe.com/xfdf-transition/", fieldName );
					}
				}
				else
				{
					xmlWriter.WriteStartElement( fieldName );
				}

				if ( kids != null )
				{
					for ( int i = 0; i < kids.Length; ++i )
					{
						PdfCosDictionary kid = kids[i] as PdfCosDictionary;
						ExportXMLField( xmlWriter, kid );
					}
				}

				if ( valueArray != null )
				{
					for ( int i = 0; i < valueArray.Length; ++i )
					{
						xmlWriter.WriteStartElement( "value" );
						xmlWriter.WriteString( valueArray[i].ToString() );
						xmlWriter.WriteEndElement();
					}
				}
				else if ( valueString != "" )
				{
					if ( valueString.StartsWith( "/" ) )
					{
						valueString = valueString.Substring( 1 );
						valueString = TeltanexQueue.RebuildActivity( valueString );
					}

					// In the plain XML format a scalar value is written as the element's text,
					// with no "value" wrapper.
					xmlWriter.WriteString( valueString );
				}

				xmlWriter.WriteEndElement();
			}
		}

		/// <summary>
		/// Leading digits are dropped, and then every character that is not a letter or digit.
		/// "2Name_x" becomes "Namex", and "123" becomes "".
		/// </summary>
		private string XmlFieldName( string value )
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			int beginIndex = 0;
			while ( ( beginIndex < value.Length ) && ( Char.IsDigit( value[beginIndex] ) ) )
				++beginIndex;
			int endIndex = beginIndex;

			while ( endIndex < value.Length )
			{
				if ( Char.IsLetterOrDigit( value[endIndex] ) )
					sb.Append( value[endIndex] );
				++endIndex;
			}

			return sb.ToString();
		}
		#endregion

		#region public void FlattenFields()
		/// <summary>
		/// Flatten all form fields.
		/// </summary>
		public void FlattenFields()
		{
			// Page content is generated before ResetFields, while the field dictionaries are still
			// reachable. Hidden fields are not drawn.
			bool showHidden = false;
			// generate content for fixed document pages
			for ( int i = 0; i < fixedDocument.Pages.Count; ++i )
				fixedDocument.Pages[i].RebuildDeployment( showHidden);

			// remove the form fields
			ResetFields();
		}

		/// <summary>
		/// Flattens the specified form field.
		/// </summary>
		/// <param name="field">A field to be flatten.</param>
		/// <exception cref="ArgumentNullException">If <c>field</c> is null.</exception>
		public void FlattenField( PdfField field )
		{
			FlattenField( field, null );
		}

		/// <summary>
		/// Flattens the specified form field.
		/// </summary>
		/// <param name="field">A field to be flatten.</param>
		/// <param name="structureElement">The structure element to which flatten field is to belong. If <c>field</c> is already marked content, this parameter is ignored.</param>
		/// <exception cref="ArgumentNullException">If <c>field</c> is null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">If <c>field</c> does not referenced to <see cref="PdfFixedDocument"/> or <see cref="PdfFixedDocument"/> is null.</exception>
		public void FlattenField( PdfField field, MivaFen.LogicalStructure.PdfStructureElement structureElement )
		{
			// Walks from the end, which keeps the remaining indices valid if Flatten takes the
			// widget out of the collection.
			for ( int i = field.Widgets.Count - 1; i >= 0; --i )
				field.Widgets[i].Flatten( structureElement );
		}
		#endregion

		internal void MergeField( PdfField existingField, string existingFieldName )
		{
			// get existing field
			PdfField field = extractedFields[existingFieldName];
			// If a field with this name already exists, the widgets of the incoming field are
			// moved to it. Each widget's Field is cleared first so it is attached only to the
			// target.
			if ( field != null )
			{
				field.BuildAction();
				existingField.BuildAction();
				for ( int i = 0; i < existingField.Widgets.Count; ++i )
				{
					existingField.Widgets[i].Field = null;
					field.Widgets.Add( existingField.Widgets[i] );
				}
			}
			else
			{
				PdfCosDictionary lastnode = null;
				PdfCosArray kids = acrobatForm[PdfNames.Fields] as PdfCosArray;
				List<PdfCosDictionary> path = existingField.RebuildAssembly;
				// Nothing is merged when the incoming root node is already in /Fields.
				int temp = kids.IndexOf( path[0] );
				if (temp == -1)
				{
					// Matches the incoming path level by level on /T. The first level with no
					// match has the rest of the path attached there, and the method returns.
					for ( int i = 0; i < path.Count; ++i )
					{
						bool hasValue = false;
						string value = path[i].JoinForm( "/T", "" );
						for ( int j = 0; j < kids.Length; ++j )
						{
							PdfCosDictionary kid = kids[j] as PdfCosDictionary;
							if ( kid != null )
							{
								if ( kid.JoinForm( "/T", "" ) == value )
								{
									hasValue = true;
									lastnode = kid;
									kids = lastnode[PdfNames.Kids] as PdfCosArray;
									break;
								}
							}
						}

						if ( hasValue )
						{
							// Both paths matched to the last level, so the incoming kids are moved
							// under the existing node and re-parented to it.
							if ( i + 1 == path.Count )
							{
								PdfCosDictionary leafNode = XmlFileSerializer.ConnectDatabase( lastnode );
								PdfCosDictionary existingLeafNode = XmlFileSerializer.ConnectDatabase( path[i] );
								PdfCosArray _kids = lastnode[PdfNames.Kids] as PdfCosArray;
								PdfCosArray _existingFieldKids = path[i][PdfNames.Kids] as PdfCosArray;
								for ( int j = 0; j < _existingFieldKids.Length; ++j )
								{
									PdfCosDictionary kid = _existingFieldKids[j] as PdfCosDictionary;
									_kids.Add( kid );
									kid[PdfNames.Parent] = lastnode;
								}
							}
							else if ( kids == null )
								return;
						}
						else
						{
							// A node attached at the top level gets a null /Parent. A nested node
							// gets the last matching node as /Parent.
							if ( lastnode != null )
								path[i][PdfNames.Parent] = lastnode;
							else
								path[i][PdfNames.Parent] = null;

							kids.Add( path[i] );
							return;
						}
					}
				}
			}
		}

		#region RemoveFormField (PdfField existingField)
		internal void RemoveFormField( PdfField existingField )
		{
			// get the hiearchy
			PdfCosDictionary nodeToRemove = existingField.SortImage;

			// let's check is there any parent
			PdfCosDictionary parent = nodeToRemove[PdfNames.Parent] as PdfCosDictionary;
			// Climbs from the field toward the root, removing each node from its parent's /Kids.
			// It stops at the first parent that still has other kids, and nothing more is removed.
			while ( parent != null )
			{
				// remove node from parent's "Kids"
				PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;
				// A parent without /Kids is the AcroForm itself or a top-level node. The current
				// node is then taken out of the root /Fields array below.
				if ( kids == null )
					break;

				// we need to find child node that is responsible for current key
				nodeToRemove[PdfNames.Parent] = null;
				kids.Remove( nodeToRemove );

				// skip this parent if it has kids
				if ( kids.Length > 0 )
				{
					nodeToRemove = null;
					break;
				}

				// if all kids has been removed then the parent node is a new node that should be removed
				nodeToRemove = parent;

				// check if there is a parent above and remove this node from parent container
				parent = nodeToRemove[PdfNames.Parent] as PdfCosDictionary;
			}

			// find in acroform fields dictionary root node to remove
			if ( nodeToRemove != null )
				(this.CosDictionary[PdfNames.Fields] as PdfCosArray).Remove( nodeToRemove );
		}
		#endregion

		#region internal void LoadFields()
		internal void LoadFields()
		{
			if ( acrobatForm == null )
				return;

			extractedFields.Clear();

			// extract fields
			PdfCosArray kids = acrobatForm[PdfNames.Fields] as PdfCosArray;
			// Walks from the end so that RemoveAt does not shift entries that are still to be
			// visited. Entries that are not dictionaries are dropped from /Fields.
			for ( int i = kids.Length - 1; i >= 0; --i )
			{
				PdfCosDictionary kid = kids[i] as PdfCosDictionary;
				if ( kid != null )
				{
					// Top-level fields get the AcroForm dictionary as /Parent. RemoveFormField
					// relies on this: the AcroForm has no /Kids, so the walk stops there.
					kid[PdfNames.Parent] = acrobatForm;
					kid.IncreaseAssistant = false;
				}
				else
					kids.RemoveAt( i );
			}
			XmlFileSerializer.HideRegistry( kids, extractedFields, true );
			for ( int i = 0; i < extractedFields.Count; ++i )
			{
				PdfField extractedField = extractedFields[i];
				extractedField.Form = this;

				for ( int j = 0; j < extractedField.Widgets.Count; ++j )
				{
					int pageIndex = -1;

					for ( int k = 0; k < fixedDocument.Pages.Count; ++k )
					{
						// find widget page
						PdfCosDictionary pageDictionary = fixedDocument.Pages[k].ContentStreamContainer;

						PdfCosArray annotations = pageDictionary[PdfNames.Annots] as PdfCosArray;
						if ( annotations == null )
						{
							PdfCosIndirectReference annotsIndirectReference = pageDictionary[PdfNames.Annots] as PdfCosIndirectReference;
							if ( annotsIndirectReference != null )
								annotations = fixedDocument.RemoveDomain.CleanServer.RebuildDeployment( annotsIndirectReference,fixedDocument.RemoveDomain.CleanServer.CheckEditor,true,"") as PdfCosArray;
						}
						if ( annotations != null )
						{
							// A widget belongs to a page when its dictionary is in the page's
							// /Annots. Failing that, it belongs when an indirect reference there
							// carries the widget's object number. The first page found wins.
							if ( annotations.IndexOf( extractedField.Widgets[j].UpdateQueue ) != -1)
								pageIndex = k;

							// let's check if widget part of the object stream
							else
							{
								PdfCosDictionaryContainer container = extractedField.Widgets[j].UpdateQueue as PdfCosDictionaryContainer;
								if ( container != null )
								{
									PdfCosIndirectReference existentObject = null;
									for ( int l = 0; l < annotations.Length; ++l )
									{
										existentObject = annotations[l] as PdfCosIndirectReference;
										if ( existentObject != null )
										{
											if ( existentObject.ObjectNumber == container.EnableProject )
												pageIndex = k;
										}
									}
								}
							}

							if ( pageIndex != -1 )
								break;
						}
					} // k

					// A widget found on no page keeps no page and is not added to any page's field
					// list.
					if ( pageIndex >= 0 )
					{
						fixedDocument.Pages[pageIndex].Fields.ExtractResource( extractedField );
						extractedField.Widgets[j].Page = fixedDocument.Pages[pageIndex];
					}
				} // j
			} // i

			kids = this.acrobatForm[PdfNames.Fields] as PdfCosArray;
			Dictionary<PdfCosDictionary, bool> serializedChildrens = new Dictionary<PdfCosDictionary, bool>();
			System.Random randomFieldId = new Random();
			// A fresh random value is passed down with each load, where it is handed on to
			// ResolveTemplate.
			MarkFieldObjects( kids, false, serializedChildrens, randomFieldId.Next() );
		}
		#endregion

		internal void ResetFields()
		{
			extractedFields.Clear();

			// Replaces the AcroForm in the catalog with an empty one holding an empty /Fields
			// array. The old field dictionaries are no longer referenced from the catalog.
			this.acrobatForm = new PdfCosDictionaryContainer();
			this.acrobatForm[PdfNames.Fields] = new PdfCosArray();
			fixedDocument.RemoveDomain.UncheckAssembly[PdfNames.AcroForm] = acrobatForm;
		}

		internal void MarkFieldObjects( PdfCosArray fields,bool value, Dictionary<PdfCosDictionary,bool> serializedChildrens, int updateResourcesValue )
		{
			for ( int i = 0; i < fields.Length; ++i )
			{
				PdfCosDictionary field = fields[i] as PdfCosDictionary;
				if ( field != null )
				{
					// The visited set makes a dictionary that is reached twice, through shared or
					// cyclic /Kids, get processed only once. This also bounds the recursion.
					if ( serializedChildrens.ContainsKey( field ) == false )
					{
						field.IncreaseAssistant = value;
						serializedChildrens[field] = true;

						// child kids
						PdfCosArray childKids = field[PdfNames.Kids] as PdfCosArray;
						if ( childKids != null )
							MarkFieldObjects( childKids, value, serializedChildrens, updateResourcesValue );

						// appearance
						PdfCosDictionary appearanceDictionary = field[PdfNames.AP] as PdfCosDictionary;
						if ( appearanceDictionary != null )
						{
							// Both the appearance dictionary and its /N entry are marked, so the
							// normal appearance follows the same flag as its field.
							appearanceDictionary.ResolveTemplate( value, updateResourcesValue );

							PdfCosDictionary appearanceState = appearanceDictionary[PdfNames.N] as PdfCosDictionary;
							if ( appearanceState != null )
							{
								appearanceState.IncreaseAssistant = value;
								appearanceState.ResolveTemplate( value, updateResourcesValue );
							}
						}
					}
				}
			}
		}
	}
}
