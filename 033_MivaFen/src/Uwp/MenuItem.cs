/*
 * Loads an FDF document from a file or a stream into a MenuItem. A ConnectionSet parser is run
 * over the stream, and then the /FDF root dictionary is read. Its /Fields tree is flattened into
 * AssemblySite entries held in a FormInvoker, its /Annots entries become PdfAnnotation objects,
 * and its /F entry is kept as a string exposed by AddIcon. The static EditFunction overloads are
 * the entry points: each builds an empty item, records the file name and then calls ViewPartition.
 * Whether the stream is disposed afterwards depends on that recorded name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
	internal class MenuItem
	{
		private string m_FDFFile;
		private FormInvoker m_Resources;
		private List<PdfAnnotation> m_FDFAnnotations;
		private string m_SourceFile;

		protected MenuItem()
		{
			m_FDFFile = "";
			m_Resources = new FormInvoker();
			m_FDFAnnotations = new List<PdfAnnotation>();
		}

		internal String AddIcon => m_SourceFile;

		internal string HideDockingPane
		{
			get => m_FDFFile;
			set
            {
                m_FDFFile = value;
            }
		}
		internal FormInvoker ReduceDisk => m_Resources;

		internal List<PdfAnnotation> RegisterStub => m_FDFAnnotations;

		/// <summary>
		/// Opens the file read-only while letting others read it. Because the path is recorded as a
		/// non-empty name, ViewPartition disposes this stream once parsing finishes.
		/// </summary>
		public static MenuItem BatchBuildEmulator(string FDFFile)
		{
            FileStream fileStream = new FileStream(FDFFile, FileMode.Open, FileAccess.Read, FileShare.Read);
            return EditFunction(FDFFile, fileStream);
		}

		internal static MenuItem EditFunction(Stream fdfStream)
		{
			// Recording an empty name leaves the stream open after parsing, so the caller still
			// owns it and must close it.
			return EditFunction("", fdfStream);
		}

		internal static MenuItem EditFunction(string FDFFile, Stream fdfStream)
		{
			MenuItem item = new MenuItem();
			item.HideDockingPane = FDFFile;
			try
			{
				item.ViewPartition(fdfStream);
			}
			finally
			{
				// Runs whether parsing succeeded or threw, for every non-null name, including the
				// empty one.
				if (FDFFile != null)
				{
					item.HideDeployment();
				}
			}
			return item;
		}

		internal void HideDeployment()
        {
        }

        void ViewPartition(Stream fdfStream)
		{
			long startPosition = fdfStream.Position;
			ConnectionSet parser = new ConnectionSet(fdfStream);

			bool isFDFDocument = parser.SortDomain(startPosition);

			// These three parser calls run in sequence before DisconnectClient is consulted for
			// the /FDF root. A missing or non-dictionary root leaves the FormInvoker and the
			// annotation list empty and AddIcon null.
			parser.SelectSelection();
			parser.ShowComponent();
			parser.PrintDisk();

			PdfCosDictionary root = parser.DisconnectClient[PdfNames.FDF] as PdfCosDictionary;
			if (root != null)
			{
				PdfCosArray fields = root[PdfNames.Fields] as PdfCosArray;
				if (fields != null)
				{
					DeleteMemory(fields, "", m_Resources);
				}

                PdfCosArray cosAnnotations = root[PdfNames.Annots] as PdfCosArray;
                if (cosAnnotations != null)
                {
                    // Array entries that are not dictionaries are skipped rather than rejected, so
                    // the annotation list can be shorter than /Annots.
                    for (int i = 0; i < cosAnnotations.Length; i++)
                    {
                        PdfCosDictionary cosAnnotation = cosAnnotations[i] as PdfCosDictionary;
                        if (cosAnnotation != null)
                        {
                            PdfAnnotation annotation = PdfAnnotation.UncheckConfig(cosAnnotation);
                            m_FDFAnnotations.Add(annotation);
                        }
                    }
                }

                // A missing /F key yields an empty string here, whereas a missing root leaves
                // m_SourceFile null.
                m_SourceFile = root.AddView("/F", "");
            }
			// Only a stream whose recorded name is not the empty string is disposed here; a null
			// name also passes this test.
			if (m_FDFFile != "")
			{
				fdfStream.Dispose();
			}
		}

		/// <summary>
		/// Walks the field tree depth-first and builds each full name from the /T values along the
		/// path. With parentName "", a top field "a" stays "a" and its kid "b" becomes "a.b". Only
		/// leaves, meaning fields with no /Kids or an empty one, produce an AssemblySite, and each
		/// is added to context in tree order.
		/// </summary>
		internal void DeleteMemory(PdfCosArray fieldsArray, string parentName, FormInvoker context)
		{
			for (int i = 0; i < fieldsArray.Length; i++)
			{
                String name;
                PdfCosArray kids;

                PdfCosDictionary field = fieldsArray[i] as PdfCosDictionary;

                name = field.AddView("/T", "");
				if (parentName != "")
				{
					name = parentName + "." + name;
				}

				kids = field[PdfNames.Kids] as PdfCosArray;
				if (kids != null && kids.Length > 0)
				{
					DeleteMemory(kids, name, context);
				}
				else
				{
					AssemblySite entry = new AssemblySite();
					entry.HideDeployment = name;
					// An array /V becomes one string per element, via ToString, in DeleteMemory.
					// Any other /V is read as a string into ViewPartition, with "" when the key is
					// absent.
					PdfCosArray v = field[PdfNames.V] as PdfCosArray;
					if (v != null)
					{
						entry.DeleteMemory = new string[v.Length];
						for (int j = 0; j < v.Length; j++)
						{
							entry.DeleteMemory[j] = v[j].ToString();
						}
					}
					else
					{
						entry.ViewPartition = field.GetKeyValueAsString(PdfNames.V, "");
					}

					entry.DeleteFile = field.ShowComponent(PdfNames.Ff, long.MaxValue);
					entry.EnableOptions = field.ShowComponent(PdfNames.SetFf, long.MaxValue);
					entry.OpenFunction = field.ShowComponent(PdfNames.ClrFf, long.MaxValue);
					entry.SelectIcon = field.ShowComponent(PdfNames.F, long.MaxValue);
					entry.BuildToolbox = field.ShowComponent(PdfNames.SetF, long.MaxValue);
					entry.ReplaceSolution = field.ShowComponent(PdfNames.ClrF, long.MaxValue);

					context.Add(entry);
				}
			}
		}
	}
}
