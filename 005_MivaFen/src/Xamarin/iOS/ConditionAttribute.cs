/*
 * Reads an FDF form-data stream and keeps three results: field values flattened into an
 * EmulatorToken, annotations as PdfAnnotation objects, and one string entry of the FDF dictionary.
 * ViewMethod opens a file, and RebuildTeltanex builds an instance around a stream. InsertPackage
 * runs the ActionSerializer steps, then walks the FDF dictionary's Fields and Annots arrays.
 * HideBuilder recurses through Kids, so only leaf fields are stored, each named by joining its
 * ancestors' names. A stream is disposed here only when a file path was set; one passed with ""
 * stays open for its caller.
 */
using System.IO;
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Xamarin.iOS
{
	internal class ConditionAttribute
	{
		/// <summary>
		/// Empty when built from a bare stream; InsertPackage checks this to decide whether to
		/// dispose the stream.
		/// </summary>
		private string _filePath;
		private EmulatorToken _formValues;
		private List<PdfAnnotation> _fdfAnnots;
		/// <summary>
		/// Stays null unless the stream yields an FDF dictionary. Otherwise it holds the entry
		/// under DomainQueue.UpdateCommand(463), read with "" as the fallback.
		/// </summary>
		private string _fdfCatalog;

		/// <summary>
		/// Protected, so instances come from the static factory methods below.
		/// </summary>
		protected ConditionAttribute()
		{
			this._filePath = "";
			this._formValues = new EmulatorToken();
			this._fdfAnnots = new List<PdfAnnotation>();
		}

		internal string ToggleBitmap
		{
			get
			{
				return this._filePath;
			}
			set
			{
				this._filePath = value;
			}
		}

		internal EmulatorToken ViewDockingPane
		{
			get
			{
				return this._formValues;
			}
		}

		internal List<PdfAnnotation> FormatEditor
		{
			get
			{
				return this._fdfAnnots;
			}
		}

		internal string DetachVector
		{
			get
			{
				return this._fdfCatalog;
			}
		}

		/// <summary>
		/// Opens the file read-only with FileShare.Read. If parsing throws, the stream is disposed
		/// here before the rethrow. On success InsertPackage has already disposed it, because
		/// filePath is non-empty.
		/// </summary>
		public static ConditionAttribute ViewMethod(string filePath)
		{
			FileStream fileStream = new FileStream(filePath, System.IO.FileMode.Open, FileAccess.Read, FileShare.Read);
			try
			{
				return ConditionAttribute.RebuildTeltanex(filePath, fileStream);
			}
			catch
			{
				fileStream.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Passes "" as the path, so the caller keeps ownership of stream and must dispose it.
		/// </summary>
		internal static ConditionAttribute RebuildTeltanex(Stream stream)
		{
			return ConditionAttribute.RebuildTeltanex("", stream);
		}

		internal static ConditionAttribute RebuildTeltanex(string filePath, Stream stream)
		{
			ConditionAttribute ConditionAttribute = new ConditionAttribute();
			ConditionAttribute.ToggleBitmap = filePath;
			try
			{
				ConditionAttribute.InsertPackage(stream);
			}
			catch
			{
				throw;
			}
			finally
			{
				if (filePath != null)
				{
					ConditionAttribute.DetachDirectory();
				}
			}
			return ConditionAttribute;
		}

		internal void DetachDirectory()
		{
		}

		private void InsertPackage(Stream fileStream)
		{
            // The stream's current position, not zero, is handed to BuildDrive as the starting
            // offset.
            long streamOffset = fileStream.Position;

            ActionSerializer serializer = new ActionSerializer(fileStream);

            bool inSync = serializer.BuildDrive(streamOffset);

            // These serializer calls run in this order before ConnectNode is read.
            serializer.PrintAssembly();
            serializer.AddStream();

            serializer.ExitAddin();

			// A missing or non-dictionary FDF entry leaves the value and annotation lists empty
			// and _fdfCatalog null.
			PdfCosDictionary fdf = serializer.ConnectNode[PdfNames.FDF] as PdfCosDictionary;

            if (fdf != null)
            {
                PdfCosArray fields = fdf[PdfNames.Fields] as PdfCosArray;

                if (fields != null)
                {
                    // Top-level fields start with an empty parent name, so their names get no
                    // prefix.
                    this.HideBuilder(fields, "", this._formValues);
                }

                PdfCosArray annots = fdf[PdfNames.Annots] as PdfCosArray;

                if (annots != null)
                {
                    for (int i = 0; i < annots.Length; i++)
                    {
                        // Array entries that are not dictionaries are skipped.
                        PdfCosDictionary annotDict = annots[i] as PdfCosDictionary;
						
                        if (annotDict != null)
                        {
                            PdfAnnotation annot = PdfAnnotation.CloneResource(annotDict);

                            this._fdfAnnots.Add(annot);
                        }
                    }
                }

                this._fdfCatalog = fdf.IncreaseQueue(DomainQueue.UpdateCommand(463), "");
            }
			
			// Only a stream tied to a non-empty path is disposed; a stream passed with "" is left
			// to its caller.
			if (this._filePath != "")
				fileStream.Dispose();
		}

        /// <summary>
        /// Walks a field array depth-first and appends one MenuItemType per leaf to fieldValues in
        /// array order. For a parent named a with kid b, the leaf is named a + separator + b, where
        /// the separator comes from DomainQueue.UpdateCommand(24301).
        /// </summary>
        internal void HideBuilder(PdfCosArray fields, string parentName, EmulatorToken fieldValues)
        {
			for (int i = 0; i < fields.Length; i++)
			{
				PdfCosDictionary field = fields[i] as PdfCosDictionary;
				string fieldName = field.IncreaseQueue(DomainQueue.UpdateCommand(23912), "");		

				if (parentName != "")
				{
					fieldName = parentName + DomainQueue.UpdateCommand(24301) + fieldName;
				}
				
				PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
				
				// A Kids array that is present but empty counts as a leaf.
				if (kids != null && kids.Length != 0)
				{
					this.HideBuilder(kids, fieldName, fieldValues);
				}
				else
				{
					MenuItemType pdfField = new MenuItemType();
					
					pdfField.DetachDirectory = fieldName;

					// An array V becomes one string per element via ToString. Any other V is read
					// as a single string with "" as the fallback.
					PdfCosArray values = field[PdfNames.V] as PdfCosArray;

					if (values != null)
					{
						pdfField.HideBuilder = new string[values.Length];

						for (int j = 0; j < values.Length; j++)
						{
							pdfField.HideBuilder[j] = values[j].ToString();
						}
					}
					else
					{
						pdfField.InsertPackage = field.GetKeyValueAsString(PdfNames.V, "");
					}

					// All six flag entries pass long.MaxValue as the second argument, the
					// counterpart of "" in the string reads.
					pdfField.SearchDialog = field.OpenQueue(PdfNames.Ff, long.MaxValue);
					pdfField.RemoveView = field.OpenQueue(PdfNames.SetFf, long.MaxValue);
					pdfField.DisconnectComponent = field.OpenQueue(PdfNames.ClrFf, long.MaxValue);

					pdfField.OpenFile = field.OpenQueue(PdfNames.F, long.MaxValue);
					pdfField.RebuildDirectory = field.OpenQueue(PdfNames.SetF, long.MaxValue);
					pdfField.RemovePane = field.OpenQueue(PdfNames.ClrF, long.MaxValue);

					fieldValues.Add(pdfField);
				}
			}
        }
	}
}
