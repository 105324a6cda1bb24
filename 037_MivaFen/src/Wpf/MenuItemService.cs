/*
 * Loads an FDF document from a file or stream and exposes its field entries, annotations and one
 * string entry. A reader wraps the stream and runs its setup calls, then the FDF dictionary's
 * Fields array is flattened into leaf entries, its Annots array becomes annotation objects, and
 * one more string is read. Field trees are walked recursively, and each leaf's full name joins its
 * ancestor names with a separator. Instances are only built through the static factories, which
 * set the file name before parsing starts.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Annotations;

namespace MivaFen.Wpf
{
	internal class MenuItemService
	{
		/// <summary>
		/// An empty name marks input that came from a bare stream, and DeployOutline disposes the
		/// stream only when this is non-empty.
		/// </summary>
		private string ProcessSelection_Renamed = "";

		private NetworkCollection ShowCondition_Renamed = new NetworkCollection();
		private List<PdfAnnotation> ProcessAssistant_Renamed = new List<PdfAnnotation>();
		private string PublishComponent_Renamed;

		protected MenuItemService()
		{
		}

		internal string ProcessSelection
		{
			get
			{
				return ProcessSelection_Renamed;
			}
			set
			{
				ProcessSelection_Renamed = value;
			}
		}

		internal NetworkCollection ShowCondition
		{
			get
			{
				return ShowCondition_Renamed;
			}
		}

		internal List<PdfAnnotation> ProcessAssistant
		{
			get
			{
				return ProcessAssistant_Renamed;
			}
		}

		internal string PublishComponent
		{
			get
			{
				return PublishComponent_Renamed;
			}
		}

		/// <summary>
		/// The file is opened read-only with shared reads, and DeployOutline disposes it because
		/// the name is non-empty.
		/// </summary>
		public static MenuItemService BatchBuildPage(string inputFileName)
		{
			FileStream inputFile = new FileStream(inputFileName, FileMode.Open, FileAccess.Read, FileShare.Read);

			return SelectControl(inputFileName, inputFile);
		}

		/// <summary>
		/// Passing an empty name leaves the stream open, so the caller still owns it.
		/// </summary>
		internal static MenuItemService SelectControl(Stream inputStream)
		{
			return SelectControl("", inputStream);
		}

		/// <summary>
		/// ProcessSelection must be set before parsing because DeployOutline reads it to decide
		/// whether to dispose the stream. PrintDisk runs in finally for any non-null name, even
		/// when parsing fails, and the exception is rethrown unchanged.
		/// </summary>
		internal static MenuItemService SelectControl(string inputFileName, Stream inputStream)
		{
			MenuItemService fdfDocument = new MenuItemService();
			fdfDocument.ProcessSelection = inputFileName;

			try
			{
				fdfDocument.DeployOutline(inputStream);
			}
			catch
			{
				throw;
			}
			finally
			{
					if (inputFileName != null)
					{
						fdfDocument.PrintDisk();
					}
			}

			return fdfDocument;
		}

		internal void PrintDisk()
		{
		}

		private void DeployOutline(Stream inputStream)
		{
			long startPosition = inputStream.Position;

			WindowCollection reader = new WindowCollection(inputStream);

			bool pdfDocument = reader.CleanMemory(startPosition);

			reader.ViewAspect();

			reader.ClonePane();

			reader.CopyXmlFile();

			PdfCosDictionary pdfDocument_0001 = reader.SavePlugin[PdfNames.FDF] as PdfCosDictionary;
			// Without an FDF dictionary, both collections stay empty, but named input is still
			// disposed below.
			if (pdfDocument_0001 != null)
			{
				PdfCosArray parentWindow = pdfDocument_0001[PdfNames.Fields] as PdfCosArray;
				if (parentWindow != null)
				{
					TestAssembly(parentWindow, "", ShowCondition_Renamed);
				}

				PdfCosArray textArea = pdfDocument_0001[PdfNames.Annots] as PdfCosArray;
				if (textArea != null)
				{
					for (int processHandler = 0; processHandler < textArea.Length; processHandler++)
					{
						// Entries in Annots that are not dictionaries are skipped.
						PdfCosDictionary SmallText = textArea[processHandler] as PdfCosDictionary;
						if (SmallText != null)
						{
							PdfAnnotation image = MivaFen.Annotations.PdfAnnotation.JoinNode(SmallText);
							ProcessAssistant_Renamed.Add(image);
						}
					}
				}

				PublishComponent_Renamed = pdfDocument_0001.ReduceStore(FunctionContext.SearchEditor(534), "");
			}

			if (ProcessSelection != "")
			{
				// close handler
				inputStream.Dispose();
			}
		}

		internal void TestAssembly(PdfCosArray fields, string parentName, NetworkCollection fdfFields)
		{
			TestAssembly(fields, parentName, fdfFields, new HashSet<PdfCosDictionary>());
		}

		/// <summary>
		/// ancestors holds the fields on the current recursion path. A field already on the path is
		/// skipped, so a cyclic Kids reference cannot recurse forever. Each field is removed after
		/// its descent, so a dictionary reached again through a separate branch is still visited.
		/// </summary>
		private void TestAssembly(PdfCosArray fields, string parentName, NetworkCollection fdfFields, HashSet<PdfCosDictionary> ancestors)
		{
			for (int pageHandler = 0; pageHandler < fields.Length; pageHandler++)
			{
				PdfCosDictionary field = fields[pageHandler] as PdfCosDictionary;

				string pageDirectory = field.ReduceStore(FunctionContext.SearchEditor(23575), "");
				// For example, parent "a" and child "b" give "a", the separator, then "b", while
				// top-level fields keep their own name.
				if (parentName != "")
				{
					pageDirectory = parentName + FunctionContext.SearchEditor(23964) + pageDirectory;
				}

				PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
				// A field with a non-empty Kids array only contributes its descendants. Fields
				// without kids become leaf entries.
				if (kids != null && kids.Length > 0)
				{
					if (ancestors.Add(field))
					{
						TestAssembly(kids, pageDirectory, fdfFields, ancestors);
						ancestors.Remove(field);
					}
				}
				else
				{
					MenuItemList fieldFDF = new MenuItemList();
					fieldFDF.PrintDisk = pageDirectory;

					// An array V yields one string per element; otherwise V is read as a single
					// string that defaults to empty.
					PdfCosArray textPath = field[PdfNames.V] as PdfCosArray;
					if (textPath != null)
					{
						fieldFDF.TestAssembly = new string[textPath.Length];
						for (int processHandler = 0; processHandler < textPath.Length; processHandler++)
						{
							fieldFDF.TestAssembly[processHandler] = textPath[processHandler].ToString();
						}
					}
					else
					{
						fieldFDF.DeployOutline = field.GetKeyValueAsString(PdfNames.V, "");
					}

					// Each flag lookup returns long.MaxValue when its key is absent.
					fieldFDF.RegisterMemory = field.DisconnectAspect(PdfNames.Ff, long.MaxValue);

					fieldFDF.ListCondition = field.DisconnectAspect(PdfNames.SetFf, long.MaxValue);

					fieldFDF.ClearDisk = field.DisconnectAspect(PdfNames.ClrFf, long.MaxValue);

					fieldFDF.UpdateWindow = field.DisconnectAspect(PdfNames.F, long.MaxValue);

					fieldFDF.UncheckGroup = field.DisconnectAspect(PdfNames.SetF, long.MaxValue);

					fieldFDF.CleanContext = field.DisconnectAspect(PdfNames.ClrF, long.MaxValue);

					fdfFields.Add(fieldFDF);
				}
			}
		}
	}
}
