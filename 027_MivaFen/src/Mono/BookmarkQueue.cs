/*
 * Loads an FDF document from a file path or a stream and collects its form field values and
 * annotations. ChangeRegistry creates an instance, records the file name and has ReplaceSymbol
 * parse the stream through EditorScope. The FDF dictionary's Fields array is flattened by the
 * recursive DisposeEmulator into ControlLoader entries, and its Annots entries become
 * PdfAnnotation objects. One further string entry of the dictionary is kept in referencedFile.
 * ReplaceSymbol disposes the stream only when the file name is not empty, so a caller that passes
 * its own stream with an empty name still has to close it.
 */
using System.IO;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Annotations;

namespace MivaFen.Mono
{
	class BookmarkQueue
	{
		/// <summary>
		/// Empty when loading from a caller's stream; a non-empty value makes ReplaceSymbol dispose
		/// the stream after parsing.
		/// </summary>
		private string fileName;

		private EmulatorAttribute fields;

		private List<PdfAnnotation> annotations;

		/// <summary>
		/// Stays null when the document has no FDF dictionary; otherwise holds the looked-up entry,
		/// or an empty string when that entry is absent.
		/// </summary>
		private string referencedFile;

		protected BookmarkQueue()
		{
			this.fileName = "";
			this.fields = new EmulatorAttribute();
			this.annotations = new List<PdfAnnotation>();
		}

		internal string JoinServer
		{
			get
			{
				return this.fileName;
			}
			set
			{
				this.fileName = value;
			}
		}

		internal EmulatorAttribute OrderDeployment
		{
			get
			{
				return this.fields;
			}
		}

		internal List<PdfAnnotation> QuoteFunction
		{
			get
			{
				return this.annotations;
			}
		}

		internal string GenerateGroup
		{
			get
			{
				return this.referencedFile;
			}
		}

		/// <summary>
		/// Opens the file read-only with shared read access. Because the file name is not empty,
		/// ReplaceSymbol disposes this FileStream once parsing is done.
		/// </summary>
		public static BookmarkQueue ExitAssembly(string fileName)
		{
			FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
			return BookmarkQueue.ChangeRegistry(fileName, fileStream);
		}

		internal static BookmarkQueue ChangeRegistry(Stream stream)
		{
			return BookmarkQueue.ChangeRegistry("", stream);
		}

		/// <summary>
		/// Any parsing exception reaches the caller after the finally block has run.
		/// </summary>
		internal static BookmarkQueue ChangeRegistry(string fileName, Stream stream)
		{
			BookmarkQueue bookmarkQueue = new BookmarkQueue();
			bookmarkQueue.JoinServer = fileName;
			try
			{
				bookmarkQueue.ReplaceSymbol(stream);
			}
			finally
			{
				if (fileName != null)
				{
					bookmarkQueue.FormatControl();
				}
			}
			return bookmarkQueue;
		}

		internal void FormatControl()
		{
		}

		private void ReplaceSymbol(Stream stream)
		{
			long position = stream.Position;
			EditorScope editorScope = new EditorScope(stream);
			editorScope.ViewServer(position);
			editorScope.CleanSymbol();
			editorScope.RemoveResource();
			editorScope.CleanDrive();
			// Without an FDF dictionary in ListNode, the field list and annotation list stay empty
			// and referencedFile stays null.
			PdfCosDictionary pdfCosDictionary = editorScope.ListNode[PdfNames.FDF] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				PdfCosArray pdfCosArray = pdfCosDictionary[PdfNames.Fields] as PdfCosArray;
				if (pdfCosArray != null)
				{
					this.DisposeEmulator(pdfCosArray, "", this.fields);
				}
				PdfCosArray pdfCosArray2 = pdfCosDictionary[PdfNames.Annots] as PdfCosArray;
				if (pdfCosArray2 != null)
				{
					for (int i = 0; i < pdfCosArray2.Length; i++)
					{
						// Array entries that are not dictionaries are skipped.
						PdfCosDictionary pdfCosDictionary2 = pdfCosArray2[i] as PdfCosDictionary;
						if (pdfCosDictionary2 != null)
						{
							PdfAnnotation item = PdfAnnotation.DisposePackage(pdfCosDictionary2);
							this.annotations.Add(item);
						}
					}
				}
				this.referencedFile = pdfCosDictionary.DisposeReference(SolutionList.UncheckAction(463), "");
			}
			if (this.fileName != "")
			{
				stream.Dispose();
			}
		}

		/// <summary>
		/// Walks the field tree depth first. Each dictionary's name is prefixed with its parent's
		/// full name and a separator string. Nodes with a non-empty Kids array recurse with that
		/// full name, and only leaves become ControlLoader entries in fieldList. For example, a
		/// parent named a with one kid b yields a single entry whose name is a, then the separator,
		/// then b.
		/// </summary>
		internal void DisposeEmulator(PdfCosArray fieldArray, string parentName, EmulatorAttribute fieldList)
		{
			for (int i = 0; i < fieldArray.Length; i++)
			{
				PdfCosDictionary pdfCosDictionary = fieldArray[i] as PdfCosDictionary;
				string text = pdfCosDictionary.DisposeReference(SolutionList.UncheckAction(24086), "");
				if (parentName != "")
				{
					text = parentName + SolutionList.UncheckAction(24475) + text;
				}
				PdfCosArray pdfCosArray = pdfCosDictionary[PdfNames.Kids] as PdfCosArray;
				if (pdfCosArray != null && pdfCosArray.Length != 0)
				{
					this.DisposeEmulator(pdfCosArray, text, fieldList);
				}
				else
				{
					ControlLoader controlLoader = new ControlLoader();
					controlLoader.DisposeEmulator = text;
					// A V array becomes a string array in PublishOutline, built by calling
					// ToString on each item. Otherwise V is read as one string into CheckIcon,
					// which is empty when V is absent.
					PdfCosArray pdfCosArray2 = pdfCosDictionary[PdfNames.V] as PdfCosArray;
					if (pdfCosArray2 != null)
					{
						controlLoader.PublishOutline = new string[pdfCosArray2.Length];
						for (int j = 0; j < pdfCosArray2.Length; j++)
						{
							controlLoader.PublishOutline[j] = pdfCosArray2[j].ToString();
						}
					}
					else
					{
						controlLoader.CheckIcon = pdfCosDictionary.GetKeyValueAsString(PdfNames.V, "");
					}
					// Each flag key defaults to long.MaxValue when it is absent, so that value
					// marks a missing entry.
					controlLoader.ReplaceSelection = pdfCosDictionary.DeployView(PdfNames.Ff, long.MaxValue);
					controlLoader.ListSolution = pdfCosDictionary.DeployView(PdfNames.SetFf, long.MaxValue);
					controlLoader.BatchBuildStub = pdfCosDictionary.DeployView(PdfNames.ClrFf, long.MaxValue);
					controlLoader.PublishAction = pdfCosDictionary.DeployView(PdfNames.F, long.MaxValue);
					controlLoader.NavigateActivity = pdfCosDictionary.DeployView(PdfNames.SetF, long.MaxValue);
					controlLoader.PrintIcon = pdfCosDictionary.DeployView(PdfNames.ClrF, long.MaxValue);
					fieldList.Add(controlLoader);
				}
			}
		}
	}
}
