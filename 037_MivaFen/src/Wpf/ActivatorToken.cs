/*
 * Reads an FDF (Forms Data Format) document from a file path or an open stream and keeps its field
 * values, annotations and encoding name. SearchGroup opens the file and passes it to HideCommand,
 * which creates an instance, records the path, parses through ShowIcon and then calls SplitAddin
 * in a finally block. ShowIcon walks the FDF dictionary: ConnectVector flattens the /Fields tree
 * into the PartitionHelper list, each /Annots dictionary becomes a PdfAnnotation, and /Enc is kept
 * as a string.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	internal class ActivatorToken
	{
		private string m_fileName;
		private PartitionHelper m_coloCrossingsList;
		private List<PdfAnnotation> m_fdfAnnotations;
		/// <summary>
		/// Stays null when there is no FDF dictionary, because ShowIcon assigns it only inside that
		/// branch.
		/// </summary>
		private string m_encoding;

		protected ActivatorToken()
		{
			m_fileName = "";
			m_coloCrossingsList = new PartitionHelper();
			m_fdfAnnotations = new List<PdfAnnotation>();
		}

		internal string FindVector
		{
			get
			{
				return m_fileName;
			}
			set
			{
				m_fileName = value;
			}
		}

		internal PartitionHelper OpenAssistant
		{
			get
			{
				return m_coloCrossingsList;
			}
		}

		internal List<PdfAnnotation> RegisterSymbol
		{
			get
			{
				return m_fdfAnnotations;
			}
		}

		internal string RemoveStream
		{
			get
			{
				return m_encoding;
			}
		}

		public static ActivatorToken SearchGroup(string path)
		{
			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				return HideCommand(path, fs);
			}
		}

		/// <summary>
		/// An empty path makes ShowIcon leave the stream open, so the caller keeps ownership of it.
		/// </summary>
		internal static ActivatorToken HideCommand(Stream st)
		{
			return HideCommand("", st);
		}

		internal static ActivatorToken HideCommand(string path, Stream st)
		{
			ActivatorToken fdf = new ActivatorToken();
			fdf.FindVector = path;

			try
			{
				fdf.ShowIcon(st);
			}
			catch
			{
				throw;
			}
			finally
			{
				if (path != null)
					fdf.SplitAddin();
			}
			return fdf;
		}

		internal void SplitAddin()
		{
		}

		private void ShowIcon(Stream st)
		{
			long pos = st.Position;
			EditorInfo reader = new EditorInfo(st);
			bool find_FDF = reader.InsertPage(pos);
			reader.CleanPath();
			reader.PrintAddin();
			reader.DisablePane();

			// A missing or non-dictionary /FDF entry leaves the field list and annotation list
			// empty and the encoding null.
			PdfCosDictionary catalog = reader.RebuildForm[PdfNames.FDF] as PdfCosDictionary;
			if (catalog != null)
			{
				PdfCosArray fields = catalog[PdfNames.Fields] as PdfCosArray;
				if (fields != null)
				{
					ConnectVector(fields, "", m_coloCrossingsList);
				}

				PdfCosArray annots = catalog[PdfNames.Annots] as PdfCosArray;
				if (annots != null)
				{
					for (int i = 0; i < annots.Length; i++)
					{
						PdfCosDictionary annot = annots[i] as PdfCosDictionary;
						if (annot != null)
						{
							PdfAnnotation fdfAnnot = PdfAnnotation.EnableToolbox(annot);
							m_fdfAnnotations.Add(fdfAnnot);
						}
					}
				}

				m_encoding = catalog.Change(PdfNames.Enc, "");
			}

			// Only streams that came with a non-empty file name are disposed here, which is why
			// the stream-only overload passes an empty name.
			if (m_fileName != "")
				st.Dispose();
		}

		/// <summary>
		/// Recurses through /Kids so that only terminal fields are added to parser. For example, a
		/// field with T "a" whose kid has T "b" produces one entry named "a", then the separator,
		/// then "b".
		/// </summary>
		internal void ConnectVector(PdfCosArray fds, string startFieldName, PartitionHelper parser)
		{
			for (int i = 0; i < fds.Length; i++)
			{
				var fd = fds[i] as PdfCosDictionary;
				string t = fd.Change(PdfNames.T, "");
				//fully qualified name = parent fully qualified name + separator + T
				if (startFieldName != "")
					t = startFieldName + AcroFormConstants.SplitContainerID + t;
				PdfCosArray kids = fd[PdfNames.Kids] as PdfCosArray;
				if (kids != null && kids.Length != 0)
				{
					ConnectVector(kids, t, parser);
				}
				else
				{
					//Field
					ConfigResolver field = new ConfigResolver();
					field.SplitAddin = t;

					PdfCosArray pdfArray = fd[PdfNames.V] as PdfCosArray;
					if (pdfArray != null)
					{
						//Multi-select ListBox export
						field.ConnectVector = new string[pdfArray.Length];
						int k = 0;
						while (k < pdfArray.Length)
						{
							field.ConnectVector[k] = pdfArray[k].ToString();
							k++;
						}
					}
					else
					{
						field.ShowIcon = fd.GetKeyValueAsString(PdfNames.V, "");
					}

					// long.MaxValue is the fallback for each missing flag key, so an absent flag
					// stays distinguishable from an explicit 0.
					field.ResolveProject = fd.QuoteGroup(PdfNames.Ff, long.MaxValue);
					field.CleanServer = fd.QuoteGroup(PdfNames.SetFf, long.MaxValue);
					field.HideSolution = fd.QuoteGroup(PdfNames.ClrFf, long.MaxValue);
					field.OpenStream = fd.QuoteGroup(PdfNames.F, long.MaxValue);
					field.ConnectFile = fd.QuoteGroup(PdfNames.SetF, long.MaxValue);
					field.HideWindow = fd.QuoteGroup(PdfNames.ClrF, long.MaxValue);

					parser.Add(field);
				}
			}
		}
	}
}
