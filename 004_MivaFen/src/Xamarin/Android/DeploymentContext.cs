/*
 * Loads an FDF document and turns it into a list of form fields, a list of annotations and one
 * extra string. CloneDockingPane opens a file and hands it to AttachControl, and AttachControl
 * with a stream alone passes an empty path. AttachControl records the path first and then runs
 * FormatAssembly. FormatAssembly has DriveQueue read the header, body and trailer, then looks up
 * the root FDF dictionary. Its Fields array is flattened by ReduceTreeNode into DiskInfo entries
 * and each dictionary in Annots becomes a PdfAnnotation. The stored path decides who disposes the
 * stream: the document when loaded from a file, the caller when loaded from a stream.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represents an FDF document.
    /// </summary>
    internal class DeploymentContext
	{
		/// <summary>
		/// An empty string means the document came from a caller's stream, and FormatAssembly then
		/// leaves that stream open.
		/// </summary>
		private string path;
		/// <summary>
		/// Gets one entry per leaf field, added in document order by ReduceTreeNode.
		/// </summary>
		private DiskInfo fdfItems;
		private List<PdfAnnotation> annotations;
		/// <summary>
		/// Stays null when the root FDF dictionary is missing; otherwise it holds the looked-up
		/// entry, or empty when that entry is absent.
		/// </summary>
		private string rotation;

		/// <summary>
		/// Initializes a new instance of the class that represents an FDF document.
		/// </summary>
		protected DeploymentContext()
		{
			path = string.Empty;
			fdfItems = new DiskInfo();
			annotations = new List<PdfAnnotation>();
		}
		
		/// <summary>
		/// Gets or sets location of the file.
		/// </summary>
		internal string CheckDatabase
		{
			get { return path; }
            set { path = value; }
		}
		
		/// <summary>
		/// Gets fields collection.
		/// </summary>
		internal DiskInfo DisconnectAssistant
		{
			get { return fdfItems; }
		}

        /// <summary>
		/// Gets Annotations collection.
		/// </summary>
		internal List<PdfAnnotation> CheckComponent
        {
			get { return annotations; }
		}
		
		internal string Replace
        {
			get { return rotation; }
		}
		
		/// <summary>
		/// Loads FDF document from a file.
		/// </summary>
		/// <param name="path">Path of a file to be loaded.</param>
		public static DeploymentContext CloneDockingPane(string path)
		{
            // The file is opened read-only with shared read access, so other readers can open it
            // at the same time.
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                // On success the stream is already closed, because FormatAssembly disposes it
                // whenever the stored path is non-empty.
                return AttachControl(path, stream);
            }
            catch
            {
                // Parsing failed before FormatAssembly could dispose the stream, so it is closed
                // here before the exception is rethrown.
                stream.Dispose();
                throw;
            }
		}

		/// <summary>
		/// Loads FDF document from a stream.
		/// </summary>
		/// <param name="inputStream">Stream containing FDF document.</param>
		internal static DeploymentContext AttachControl(Stream inputStream)
		{
            // The empty path leaves ownership of the stream with the caller, since FormatAssembly
            // disposes it only for a non-empty path.
            return AttachControl(string.Empty, inputStream);
        }

        /// <summary>
		/// Loads FDF document from a stream.
		/// </summary>
		/// <param name="inputStream">Stream containing FDF document.</param>
		internal static DeploymentContext AttachControl(string path, Stream inputStream)
        {
			DeploymentContext document = new DeploymentContext();
            // Must be set before parsing, because FormatAssembly reads the path to decide whether
            // to dispose the stream.
            document.CheckDatabase = path;

            try
			{
                document.FormatAssembly(inputStream);
            }
			catch (PdfException)
			{
				throw;
			}
			finally
			{
                // Runs after parsing, whether it succeeded or threw, for any non-null path,
                // including the empty one.
                if (path != null)
                {
                    document.ShowControl();
                }
			}
			return document;
		}
		
		internal void ShowControl()
		{
		}

		/// <summary>
		/// Parse loaded FDF document.
		/// </summary>
		/// <param name="rootSyncObject">Stream containing FDF document.</param>
		private void FormatAssembly(Stream rootSyncObject)
        {
			// The current offset is taken before the reader wraps the stream, so the header is
			// read where the caller left the stream, not at offset zero.
			long position = rootSyncObject.Position;

			DriveQueue reader = new DriveQueue(rootSyncObject);
            bool open = reader.ProcessSelection(position);

			// parse body of FDF document
			reader.ChangeMemory();

			// trailer
			reader.ToggleDialog();

			// get root object of the document 
			reader.JoinDirectory();

            // When the trailer gives no FDF dictionary, no fields or annotations are loaded and
            // Replace stays null.
            PdfCosDictionary rootObject = reader.JoinDeployment[PdfNames.FDF] as PdfCosDictionary;
			if (rootObject != null)
			{
				PdfCosArray fields = rootObject[PdfNames.Fields] as PdfCosArray;
				if (fields != null)
				{
					// The empty prefix keeps top-level names bare; only nested names get the
					// separator.
					ReduceTreeNode(fields, string.Empty, fdfItems);
				}

				PdfCosArray annots = rootObject[PdfNames.Annots] as PdfCosArray;
				if (annots != null)
                {
					for (int i = 0; i < annots.Length; i++)
                    {
						PdfCosDictionary annot = annots[i] as PdfCosDictionary;
						// Entries that are not dictionaries are skipped, so the annotation list
						// can be shorter than Annots.
						if (annot != null)
                        {
							PdfAnnotation annotation = PdfAnnotation.PrintControl(annot);
							this.annotations.Add(annotation);
						}
					}
				}
				this.rotation = rootObject.FreeAction(TemplateToken.ListMethod(463), string.Empty);
			}
            
			// Reached only after a successful parse; streams passed in without a path stay open
			// for the caller.
			if (this.path != string.Empty)
			{
				rootSyncObject.Dispose();
			}
		}

		/// <summary>
		/// Walks the field tree depth-first and builds each leaf's full name from its ancestors'
		/// names. Example: a parent named "a" with a child "b" gives a leaf named "a", then the
		/// separator string, then "b". Fields with non-empty Kids are not added themselves; only
		/// their leaves reach uriLength.
		/// </summary>
		internal void ReduceTreeNode(PdfCosArray rootSyncObject, string childReason, DiskInfo uriLength)
		{
			for (int i = 0; i < rootSyncObject.Length; i++)
            {
				PdfCosDictionary field = rootSyncObject[i] as PdfCosDictionary; 
				string fieldName = field.FreeAction(TemplateToken.ListMethod(23259), string.Empty);
				if (childReason != string.Empty)
                {
					fieldName = childReason + TemplateToken.ListMethod(23648) + fieldName;
				}

                PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
				// A Kids entry that is an empty array counts as no kids, so that field is stored
				// as a leaf.
				bool hasKids = (kids != null && kids.Length != 0);
				if (hasKids)
                {
					ReduceTreeNode(kids, fieldName, uriLength);
                }
				else
                {
					TextFileQueue xfdfField = new TextFileQueue();
					xfdfField.ShowControl = fieldName;

					// An array value is kept element by element as text; any other value is read
					// as a single string, with empty text when V is absent.
					PdfCosArray v = field[PdfNames.V] as PdfCosArray;
					if (v != null)
					{
						xfdfField.ReduceTreeNode = new string[v.Length];
						for (int j = 0; j < v.Length; j++)
						{
							xfdfField.ReduceTreeNode[j] = v[j].ToString();
						}
					}
					else
                    {
						xfdfField.FormatAssembly = field.GetKeyValueAsString(PdfNames.V, string.Empty);
                    }

					// The six flag entries are read with long.MaxValue as the fallback, which is
					// what is stored when the key is absent.
					xfdfField.FreeXmlFile = field.SortServer(PdfNames.Ff, long.MaxValue);
					xfdfField.DeleteEditor = field.SortServer(PdfNames.SetFf, long.MaxValue);
					xfdfField.CloseEditor = field.SortServer(PdfNames.ClrFf, long.MaxValue);
					xfdfField.ClearMenuItem = field.SortServer(PdfNames.F, long.MaxValue);
					xfdfField.AddAspect = field.SortServer(PdfNames.SetF, long.MaxValue);
					xfdfField.ShowMenu = field.SortServer(PdfNames.ClrF, long.MaxValue);
					uriLength.Add(xfdfField);
				}
			}
		}
	}
}
