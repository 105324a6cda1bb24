/*
 * Reads an FDF document from a file or a stream and keeps its flattened field values, its
 * annotations and its F target. Allocate opens the file and passes the path on, while the
 * stream-only overload passes an empty path. RemoveProject then builds the object and calls Load,
 * which parses the document with PaneTree and walks the FDF dictionary. SelectLine flattens the
 * nested field tree into ResourceList entries, each named by its full dotted path.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using System.IO;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
	internal class Client
	{
		/// <summary>
		/// Name of underlying FDF file.
		/// </summary>
		private string fdfFileName;

		/// <summary>
		/// Fields for this FDF file.
		/// </summary>
		private ResourceList fields;

		/// <summary>
		/// Annotations for this FDF file.
		/// </summary>
		private List<PdfAnnotation> annotations;

		/// <summary>
		/// 'F' target for this FDF file.
		/// </summary>
		private string fileTarget;

		/// <summary>
		/// Starts with an empty name and empty lists; fileTarget stays null until Load finds an FDF
		/// dictionary.
		/// </summary>
		protected Client()
		{
			fdfFileName = "";
			fields = new ResourceList();
			annotations = new List<PdfAnnotation>();
		}

		/// <summary>
		/// Gets FDF file name.
		/// </summary>
		internal string HideRegistry
		{
			get
			{
				return (fdfFileName);
			}
			set
			{
				fdfFileName = value;
			}
		}

		/// <summary>
		/// Gets all fields from this FDF file.
		/// </summary>
		internal ResourceList RebuildActivity
		{
			get
			{
				return (fields);
			}
		}

		/// <summary>
		/// Gets all annotations from this FDF file.
		/// </summary>
		internal List<PdfAnnotation> RegisterView
		{
			get
			{
				return (annotations);
			}
		}

		/// <summary>
		/// Gets 'F' target for this FDF file.
		/// </summary>
		internal string ExtractResource
		{
			get
			{
				return (fileTarget);
			}
		}

		/// <summary>
		/// Initializes a new instance of the Client class by reading from specified file.
		/// </summary>
		/// <param name="path">The FDF document file name.</param>
		public static Client Allocate(string path)
		{
			// Load disposes this stream once reading finishes, because the path it carries is
			// non-empty.
			FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
			return (RemoveProject(path, fileStream));
		}

		/// <summary>
		/// Initializes a new instance of the Client class by reading from supplied stream.
		/// </summary>
		/// <param name="stream">The input stream.</param>
		internal static Client RemoveProject(Stream stream)
		{
			return (RemoveProject("", stream));
		}

		internal static Client RemoveProject(string path, Stream stream)
		{
			Client fdfRet = new Client();
			fdfRet.HideRegistry = path;

			try
			{
				fdfRet.Load(stream);
			}
			catch
			{
				throw;
			}
			finally
			{
				if (path != null)
				{
					fdfRet.ClearStub();
				}
			}
			return (fdfRet);
		}

		internal void ClearStub()
		{

		}

		private void Load(Stream stream)
		{
			// The current position, not byte 0, is handed to the parser's first step.
			long position = stream.Position;
			PaneTree osObject = new PaneTree(stream);

			osObject.GenerateClient(position);
			osObject.Deploy();
			osObject.HideIcon();
			osObject.AddConfig();

			// Without an FDF dictionary, no fields, annotations or target are read, and both lists
			// stay empty.
			PdfCosDictionary fdf = osObject.RebuildAction[PdfNames.FDF] as PdfCosDictionary;

			if (fdf != null)
			{
				PdfCosArray fields = fdf[PdfNames.Fields] as PdfCosArray;

				if (fields != null)
				{
					SelectLine(fields, "", this.fields);
				}

				PdfCosArray annots = fdf[PdfNames.Annots] as PdfCosArray;

				if (annots != null)
				{
					for (int i = 0; i < annots.Length; i++)
					{
						PdfCosDictionary cosAnnotation = annots[i] as PdfCosDictionary;

						// Entries that are not dictionaries are skipped.
						if (cosAnnotation != null)
						{
							PdfAnnotation annotation = PdfAnnotation.ClearFunction(cosAnnotation);
							this.annotations.Add(annotation);
						}
					}
				}

				this.fileTarget = fdf.JoinForm("/F", "");
			}

			// Only a stream opened here from a named file is disposed; a stream passed to
			// RemoveProject(Stream) stays open for its owner.
			if (this.fdfFileName != "")
			{
				stream.Dispose();
			}
		}

		internal void SelectLine(PdfCosArray fieldArray, string parentName, ResourceList fieldList)
		{
			for (int i = 0; i < fieldArray.Length; i++)
			{
				PdfCosDictionary cosField = fieldArray[i] as PdfCosDictionary;

				// A missing /T gives an empty name part.
				string fieldName = cosField.JoinForm("/T", "");

				// Names build up with dots, so a child city under a parent addr becomes addr.city.
				if (parentName != "")
				{
					fieldName = parentName + "." + fieldName;
				}

				PdfCosArray kids = cosField[PdfNames.Kids] as PdfCosArray;

				// Only leaf fields are added to the list; a field with a non-empty Kids array
				// contributes nothing but its name prefix.
				if (kids != null && kids.Length != 0)
				{
					SelectLine(kids, fieldName, fieldList);
				}
				else
				{
					ConfigSerializer field = new ConfigSerializer();
					field.ClearStub = fieldName;

					PdfCosArray valueArray = cosField[PdfNames.V] as PdfCosArray;

					// An array value becomes one string per element; any other value goes through
					// GetKeyValueAsString into SelectBitmap.
					if (valueArray != null)
					{
						field.SelectLine = new string[valueArray.Length];

						for (int j = 0; j < valueArray.Length; j++)
						{
							field.SelectLine[j] = valueArray[j].ToString();
						}
					}
					else
					{
						field.SelectBitmap = cosField.GetKeyValueAsString(PdfNames.V, "");
					}

					// The six flag values are copied with long.MaxValue as the fallback argument.
					field.BatchBuildDrive = cosField.AllocateView(PdfNames.Ff, long.MaxValue);
					field.UnregisterStub = cosField.AllocateView(PdfNames.SetFf, long.MaxValue);
					field.ReduceComponent = cosField.AllocateView(PdfNames.ClrFf, long.MaxValue);

					field.SortImage = cosField.AllocateView(PdfNames.F, long.MaxValue);
					field.UncheckAssembly = cosField.AllocateView(PdfNames.SetF, long.MaxValue);
					field.RebuildAssembly = cosField.AllocateView(PdfNames.ClrF, long.MaxValue);

					fieldList.Add(field);
				}
			}
		}
	}
}
