/*
 * Combines several PDF files into one by making the first appended file the output document and
 * attaching each later file's page tree, outlines, optional content and form fields to it.
 * Destinations, JavaScript and embedded-file name trees from every file collect in three NameTree
 * fields and are written into the catalog only when Save runs. AppendFile must come before Save,
 * since Save and the DocumentInformation setter act on the document that the first append stores.
 * The static MergeFiles helpers run the append loop followed by a single Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.NetCore;
namespace MivaFen.Utilities
{
	public class PdfMerger
	{
		/// <summary>
		/// The first appended file; every later file is grafted onto its catalog, so this document
		/// is what Save writes.
		/// </summary>
		private PdfFile document;
		/// <summary>
		/// Named destinations gathered from all appended files, starting from an empty Names array
		/// and filled by CollectNameTree.
		/// </summary>
		private NameTree destinationsTree = new NameTree(new PdfCosDictionaryContainer(PdfNames.Names, new PdfCosArray()));
		/// <summary>
		/// JavaScript name-tree entries gathered from all appended files.
		/// </summary>
		private NameTree javaScriptTree = new NameTree(new PdfCosDictionaryContainer(PdfNames.Names, new PdfCosArray()));
		/// <summary>
		/// Embedded-file name-tree entries gathered from all appended files.
		/// </summary>
		private NameTree embeddedFilesTree = new NameTree(new PdfCosDictionaryContainer(PdfNames.Names, new PdfCosArray()));
		/// <summary>
		/// Held apart from the document so a value set before any append can still be applied when
		/// the first file arrives.
		/// </summary>
		private PdfDocumentInformation documentInformation;
		public PdfDocumentInformation DocumentInformation
		{
			get
			{
				return documentInformation;
			}
			// Setting null removes both the Info dictionary and the catalog's Metadata entry from
			// the merged document.
			set
			{
				documentInformation = value;
				// Before the first file is appended there is no document yet; AppendFile applies
				// the information then.
				if (document == null)
				{
					return;
				}
				if (documentInformation != null)
				{
					document.Info = documentInformation.Dictionary;
				}
				else
				{
					document.Info = null;
					document.Catalog[PdfNames.Metadata] = null;
				}
			}
		}
		/// <summary>
		/// Inputs are appended in argument order, so the output's pages follow that order; the
		/// streams are not disposed here.
		/// </summary>
		public static void MergeFiles(Stream output, params Stream[] input)
		{
			if (input == null || input.Length == 0)
			{
				throw new ArgumentException("inputFiles cannot be null or empty");
			}
			PdfMerger merger = new PdfMerger();
			for (int i = 0; i < input.Length; i++)
			{
				merger.AppendFile(input[i]);
			}
			merger.Save(output);
		}
		public void Save(Stream output, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
		{
			// Each save gets 16 fresh random bytes as the file ID. The same ID goes to the
			// security handler before Save runs, so both use the ID that is written.
			byte[] fileId = new byte[16];
			using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
			{
				rng.GetBytes(fileId);
			}
			// A fresh dictionary is built on each call; when it has no entries, the first file's
			// own Names entry is left in place.
			PdfCosDictionary names = BuildNamesDictionary();
			if (names.Objects.Count != 0)
			{
				document.Catalog[PdfNames.Names] = names;
			}
			if (securityHandler != null)
			{
				securityHandler.DocumentID = fileId;
				securityHandler.CalculateObjectEncryptionKeyLength();
			}
			document.Save(output, fileId, securityHandler, enableObjectCompression);
		}
		/// <summary>
		/// The password is passed to PdfFile for reading protected input; the first call stores the
		/// file, and each later call merges into it.
		/// </summary>
		public void AppendFile(Stream input, string password = null)
		{
			PdfFile sourceFile = new PdfFile(input, password, null);
			if (document == null)
			{
				document = sourceFile;
				if (documentInformation != null)
				{
					document.Info = documentInformation.Dictionary;
				}
				// The first file's page tree root becomes the only kid of a new Pages node, so
				// later files can be added beside it; a first file with 3 pages gives a new root
				// with Count 3 and Kids [old root].
				PdfCosDictionary rootObject2 = document.Catalog[PdfNames.Pages] as PdfCosDictionary;
				PdfCosDictionaryContainer tree = new PdfCosDictionaryContainer();
				tree[PdfNames.Type] = PdfNames.Pages;
				tree[PdfNames.Count] = new PdfCosNumber(rootObject2.GetKeyValueAsInteger(PdfNames.Count, 0));
				PdfCosArray kids = new PdfCosArray();
				kids.Add(rootObject2);
				tree[PdfNames.Kids] = kids;
				// The old root must point at the new node as its Parent to keep the tree
				// consistent.
				rootObject2[PdfNames.Parent] = tree;
				document.Catalog[PdfNames.Pages] = tree;
				// The first file's name trees come from its own catalog, which is also the target
				// catalog.
				PdfCosDictionary oNamesRootObject2 = document.Catalog[PdfNames.Names] as PdfCosDictionary;
				CollectNameTree(destinationsTree, oNamesRootObject2, PdfNames.Dests);
				CollectNameTree(javaScriptTree, oNamesRootObject2, PdfNames.JavaScript);
				CollectNameTree(embeddedFilesTree, oNamesRootObject2, PdfNames.EmbeddedFiles);
			}
			else
			{
				// Pages, outlines and optional content are merged first, then the source's name
				// trees are collected, and form fields come last.
				MergePages(document, sourceFile);
				MergeOutlines(document, sourceFile);
				MergeOptionalContent(document, sourceFile);
				PdfCosDictionary oNamesRootObject = sourceFile.Catalog[PdfNames.Names] as PdfCosDictionary;
				CollectNameTree(destinationsTree, oNamesRootObject, PdfNames.Dests);
				CollectNameTree(javaScriptTree, oNamesRootObject, PdfNames.JavaScript);
				CollectNameTree(embeddedFilesTree, oNamesRootObject, PdfNames.EmbeddedFiles);
				MergeForms(document, sourceFile);
			}
		}
		/// <summary>
		/// Adds the source's whole page tree root as one more kid of the target root and adds the
		/// counts; a missing Count counts as 0, so target 5 plus source 3 gives Count 8.
		/// </summary>
		private void MergePages(PdfFile target, PdfFile source)
		{
			PdfCosDictionary rootObject2 = target.Catalog[PdfNames.Pages] as PdfCosDictionary;
			PdfCosDictionary rootObject = source.Catalog[PdfNames.Pages] as PdfCosDictionary;
			int pageCount = rootObject2.GetKeyValueAsInteger(PdfNames.Count, 0);
			int addCount = rootObject.GetKeyValueAsInteger(PdfNames.Count, 0);
			pageCount += addCount;
			rootObject2[PdfNames.Count] = new PdfCosNumber(pageCount);
			// Keeps the reader's page count equal to the new Count in the tree.
			target.Reader.PageCount = pageCount;
			(rootObject2[PdfNames.Kids] as PdfCosArray).Add(rootObject);
			rootObject[PdfNames.Parent] = rootObject2;
		}
		/// <summary>
		/// If the target has no outline root, the source's root, which may be null, is used as it
		/// is; the same happens if the target root has no Last item.
		/// </summary>
		private void MergeOutlines(PdfFile target, PdfFile source)
		{
			PdfCosDictionary rootObject2 = target.Catalog[PdfNames.Outlines] as PdfCosDictionary;
			PdfCosDictionary rootObject = source.Catalog[PdfNames.Outlines] as PdfCosDictionary;
			if (rootObject2 == null)
			{
				target.Catalog[PdfNames.Outlines] = rootObject;
				return;
			}
			if (rootObject != null)
			{
				PdfCosDictionary lastItem = rootObject2[PdfNames.Last] as PdfCosDictionary;
				if (lastItem == null)
				{
					target.Catalog[PdfNames.Outlines] = rootObject;
					return;
				}
				// Chaining happens only when the source has a First item; otherwise the target
				// outline is left unchanged.
				PdfCosDictionary item = rootObject[PdfNames.First] as PdfCosDictionary;
				if (item != null)
				{
					// The two roots' Count entries are added, so 4 and 2 give 6.
					int pageCount = rootObject2.GetKeyValueAsInteger(PdfNames.Count, 0);
					int addCount = rootObject.GetKeyValueAsInteger(PdfNames.Count, 0);
					pageCount += addCount;
					rootObject2[PdfNames.Count] = new PdfCosNumber(pageCount);
					// The source's top-level items are linked after the target's last item, and
					// Last moves to the source's last item.
					lastItem[PdfNames.Next] = item;
					item[PdfNames.Prev] = lastItem;
					rootObject2[PdfNames.Last] = rootObject[PdfNames.Last];
					// Walks the Next chain from the source's first item so every moved top-level
					// item names the target root as its Parent.
					while (item != null)
					{
						item[PdfNames.Parent] = rootObject2;
						item = (item[PdfNames.Next] as PdfCosDictionary);
					}
				}
			}
		}
		/// <summary>
		/// When only the source has OCProperties, it is adopted whole; when both have it, the OCGs
		/// and Configs arrays are concatenated and the default configurations D are merged entry by
		/// entry.
		/// </summary>
		private void MergeOptionalContent(PdfFile target, PdfFile source)
		{
			PdfCosDictionary rootObject2 = target.Catalog[PdfNames.OCProperties] as PdfCosDictionary;
			PdfCosDictionary rootObject = source.Catalog[PdfNames.OCProperties] as PdfCosDictionary;
			if (rootObject != null)
			{
				if (rootObject2 == null)
				{
					target.Catalog[PdfNames.OCProperties] = rootObject;
					return;
				}
				PdfCosArray targetGroups = rootObject2[PdfNames.OCGs] as PdfCosArray;
				PdfCosArray sourceGroups = rootObject[PdfNames.OCGs] as PdfCosArray;
				if (sourceGroups != null)
				{
					if (targetGroups == null)
					{
						rootObject2[PdfNames.OCGs] = sourceGroups;
					}
					else
					{
						targetGroups.AddRange(sourceGroups);
					}
				}
				PdfCosDictionary targetDefaultConfig = rootObject2[PdfNames.D] as PdfCosDictionary;
				PdfCosDictionary sourceDefaultConfig = rootObject[PdfNames.D] as PdfCosDictionary;
				if (sourceDefaultConfig != null)
				{
					if (targetDefaultConfig == null)
					{
						rootObject2[PdfNames.D] = sourceDefaultConfig;
					}
					else
					{
						MergeOptionalContentConfig(targetDefaultConfig, sourceDefaultConfig);
					}
				}
				PdfCosArray targetConfigs = rootObject2[PdfNames.Configs] as PdfCosArray;
				PdfCosArray sourceConfigs = rootObject[PdfNames.Configs] as PdfCosArray;
				if (sourceConfigs != null)
				{
					if (targetConfigs == null)
					{
						rootObject2[PdfNames.Configs] = sourceConfigs;
					}
					else
					{
						targetConfigs.AddRange(sourceConfigs);
					}
				}
			}
		}
		/// <summary>
		/// Scalar entries keep the target's value and take the source's only when the target has
		/// none; array entries are concatenated, target first.
		/// </summary>
		private void MergeOptionalContentConfig(PdfCosDictionary target, PdfCosDictionary source)
		{
			CopyEntryIfMissing(target, source, PdfNames.Name);
			CopyEntryIfMissing(target, source, PdfNames.Creator);
			CopyEntryIfMissing(target, source, PdfNames.BaseState);
			MergeArrayEntry(target, source, PdfNames.ON);
			MergeArrayEntry(target, source, PdfNames.OFF);
			CopyEntryIfMissing(target, source, PdfNames.Intent);
			MergeArrayEntry(target, source, PdfNames.AS);
			MergeArrayEntry(target, source, PdfNames.Order);
			CopyEntryIfMissing(target, source, PdfNames.ListMode);
			MergeArrayEntry(target, source, PdfNames.RBGroups);
			MergeArrayEntry(target, source, PdfNames.Locked);
		}
		/// <summary>
		/// The target's value always wins; the source value is copied only when the target lacks
		/// the key.
		/// </summary>
		private void CopyEntryIfMissing(PdfCosDictionary target, PdfCosDictionary source, PdfCosName key)
		{
			PdfCosObject targetValue = target[key];
			PdfCosObject sourceValue = source[key];
			if (sourceValue != null)
			{
				if (targetValue == null)
				{
					target[key] = sourceValue;
				}
			}
		}
		/// <summary>
		/// A target value that is missing or not an array yields null from the cast and is replaced
		/// by the source array; otherwise the source items are appended.
		/// </summary>
		private void MergeArrayEntry(PdfCosDictionary target, PdfCosDictionary source, PdfCosName key)
		{
			PdfCosArray targetArray = target[key] as PdfCosArray;
			PdfCosArray sourceArray = source[key] as PdfCosArray;
			if (sourceArray != null)
			{
				if (targetArray == null)
				{
					target[key] = sourceArray;
				}
				else
				{
					targetArray.AddRange(sourceArray);
				}
			}
		}
		/// <summary>
		/// Does nothing when the Names dictionary is null or the key is missing or not a
		/// dictionary; otherwise the tree is flattened and its entries appended to the accumulated
		/// tree.
		/// </summary>
		private void CollectNameTree(NameTree target, PdfCosDictionary names, PdfCosName key)
		{
			if (names != null)
			{
				PdfCosDictionary treeRoot = names[key] as PdfCosDictionary;
				if (treeRoot != null)
				{
					NameTree encoder = new NameTree(treeRoot);
					encoder.Flatten();
					target.Append(encoder);
				}
			}
		}
		private PdfCosDictionary BuildNamesDictionary()
		{
			PdfCosDictionary rootObject = new PdfCosDictionary();
			// Only trees that are not empty go into the Names dictionary. Each one passes through
			// Sort and Balance(32) before its CosDictionary is stored.
			if (!destinationsTree.HasNames())
			{
				destinationsTree.Sort();
				destinationsTree.Balance(32);
				rootObject[PdfNames.Dests] = destinationsTree.CosDictionary;
			}
			if (!javaScriptTree.HasNames())
			{
				javaScriptTree.Sort();
				javaScriptTree.Balance(32);
				rootObject[PdfNames.JavaScript] = javaScriptTree.CosDictionary;
			}
			if (!embeddedFilesTree.HasNames())
			{
				embeddedFilesTree.Sort();
				embeddedFilesTree.Balance(32);
				rootObject[PdfNames.EmbeddedFiles] = embeddedFilesTree.CosDictionary;
			}
			return rootObject;
		}
		/// <summary>
		/// If the target has no AcroForm, the source's form is adopted; otherwise a Fields array is
		/// created if missing and each top-level source field is merged into it by name.
		/// </summary>
		private void MergeForms(PdfFile target, PdfFile source)
		{
			PdfCosDictionary rootObject2 = target.Catalog[PdfNames.AcroForm] as PdfCosDictionary;
			PdfCosDictionary rootObject = source.Catalog[PdfNames.AcroForm] as PdfCosDictionary;
			if (rootObject != null)
			{
				if (rootObject2 == null)
				{
					target.Catalog[PdfNames.AcroForm] = rootObject;
					return;
				}
				PdfCosArray targetFields = rootObject2[PdfNames.Fields] as PdfCosArray;
				if (targetFields == null)
				{
					targetFields = new PdfCosArray();
					rootObject2[PdfNames.Fields] = targetFields;
				}
				PdfCosArray sourceFields = rootObject[PdfNames.Fields] as PdfCosArray;
				if (sourceFields != null && sourceFields.Length > 0)
				{
					for (int i = 0; i < sourceFields.Length; i++)
					{
						MergeField(sourceFields[i] as PdfCosDictionary, targetFields);
					}
				}
			}
		}
		/// <summary>
		/// Fields with a missing or empty T are added as new entries; a named field is matched by T
		/// against the first field in the array with the same name, and unmatched fields are
		/// appended.
		/// </summary>
		private void MergeField(PdfCosDictionary field, PdfCosArray fields)
		{
			if (field == null)
			{
				return;
			}
			string fieldName = field.GetKeyValueAsString(PdfNames.T, "");
			if (fieldName == "")
			{
				fields.Add(field);
				return;
			}
			bool found2 = false;
			for (int j = 0; j < fields.Length; j++)
			{
				PdfCosDictionary existingField = fields[j] as PdfCosDictionary;
				if (existingField.GetKeyValueAsString(PdfNames.T, "") == fieldName)
				{
					PdfCosArray fieldKids = field[PdfNames.Kids] as PdfCosArray;
					PdfCosArray existingKids = existingField[PdfNames.Kids] as PdfCosArray;
					// When both fields already have kids, the source kids are merged one by one
					// into the existing kids, so fields with the same name nest recursively.
					if (fieldKids != null && existingKids != null)
					{
						for (int i = 0; i < fieldKids.Length; i++)
						{
							MergeField(fieldKids[i] as PdfCosDictionary, existingKids);
						}
					}
					else
					{
						if (fieldKids == null && existingKids == null)
						{
							// SplitFieldAndWidget must run before ReplaceFieldInAnnotations,
							// because that method reads the widget from Kids[0].
							FormFieldHelper.SplitFieldAndWidget(existingField);
							ReplaceFieldInAnnotations(existingField);
							FormFieldHelper.SplitFieldAndWidget(field);
							ReplaceFieldInAnnotations(field);
							// Kids are read again after the split, since the split is what creates
							// the Kids arrays on fields that had none.
							fieldKids = (field[PdfNames.Kids] as PdfCosArray);
							existingKids = (existingField[PdfNames.Kids] as PdfCosArray);
							existingKids.AddRange(fieldKids);
						}
						else
						{
							// Only the existing field has kids, so just the source field is split
							// before its widget is appended to them.
							if (fieldKids == null && existingKids != null)
							{
								FormFieldHelper.SplitFieldAndWidget(field);
								ReplaceFieldInAnnotations(field);
								fieldKids = (field[PdfNames.Kids] as PdfCosArray);
								existingKids.AddRange(fieldKids);
							}
							else
							{
								// Only the source has kids, so the existing field is split to give
								// it a Kids array that can receive them.
								FormFieldHelper.SplitFieldAndWidget(existingField);
								ReplaceFieldInAnnotations(existingField);
								existingKids = (existingField[PdfNames.Kids] as PdfCosArray);
								existingKids.AddRange(fieldKids);
							}
						}
						// Runs for all three split cases but not for the recursive case, where
						// nested calls handle the kids.
						SetKidsParent(fieldKids, existingField);
					}
					found2 = true;
					break;
				}
			}
			if (!found2)
			{
				fields.Add(field);
			}
		}
		// Kids moved under the kept field must name it as their Parent.
		private static void SetKidsParent(PdfCosArray kids, PdfCosDictionary parent)
		{
			for (int i = 0; i < kids.Length; i++)
			{
				PdfCosDictionary kid = kids[i] as PdfCosDictionary;
				if (kid != null)
				{
					kid[PdfNames.Parent] = parent;
				}
			}
		}
		/// <summary>
		/// After a split, the first kid is the widget; the page's Annots entry that referred to the
		/// field dictionary is redirected to that widget. A missing P leaves everything unchanged;
		/// a missing Annots gets an empty array, and only the first match is replaced.
		/// </summary>
		private void ReplaceFieldInAnnotations(PdfCosDictionary field)
		{
			PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
			PdfCosDictionary rootObject = kids[0] as PdfCosDictionary;
			PdfCosDictionary rootObject2 = rootObject[PdfNames.P] as PdfCosDictionary;
			if (rootObject2 != null)
			{
				PdfCosArray rootObject3 = rootObject2[PdfNames.Annots] as PdfCosArray;
				if (rootObject3 == null)
				{
					rootObject3 = new PdfCosArray();
					rootObject2[PdfNames.Annots] = rootObject3;
				}
				for (int i = 0; i < rootObject3.Length; i++)
				{
					if (rootObject3[i] == field)
					{
						rootObject3[i] = rootObject;
						break;
					}
				}
			}
		}
		/// <summary>
		/// File.Create overwrites any existing file at the path.
		/// </summary>
		public void Save(string fileName, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
		{
			using (FileStream fs = File.Create(fileName))
			{
				Save(fs, securityHandler, enableObjectCompression);
				fs.Flush();
			}
		}
		/// <summary>
		/// The file stream is opened for reading and closed when the append returns.
		/// </summary>
		public void AppendFile(string fileName, string password = null)
		{
			using (FileStream fs = File.OpenRead(fileName))
			{
				AppendFile(fs, password);
			}
		}
		/// <summary>
		/// Same as the stream overload, but with paths; throws ArgumentException for a null or
		/// empty list.
		/// </summary>
		public static void MergeFiles(string outputFile, params string[] inputFiles)
		{
			if (inputFiles == null || inputFiles.Length == 0)
			{
				throw new ArgumentException("inputFiles cannot be null or empty");
			}
			PdfMerger merger = new PdfMerger();
			for (int i = 0; i < inputFiles.Length; i++)
			{
				merger.AppendFile(inputFiles[i]);
			}
			merger.Save(outputFile);
		}
	}
}
