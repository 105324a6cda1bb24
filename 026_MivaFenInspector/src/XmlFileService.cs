/*
 * Holds FunctionTable entries by name, working either at document level (no owner) or for one
 * XmlFileInvoker owner. At document level, entries are added with ReduceAspect, and removal
 * detaches their wrappers from the owners. With an owner, inserting hands the entry's wrappers to
 * the owner and merges duplicate names into the existing entry. Removal then drops only that
 * owner's wrappers. SplitBookmark, Join and ToggleResource call the base methods and skip this
 * bookkeeping.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace MivaFen.Inspector
{
	public class XmlFileService : Collection<FunctionTable>
	{
		private FileDictionary document;
		/// <summary>
		/// When set, InsertItem leaves a wrapper's GenerateImage value of 0 as it is instead of
		/// giving it the owner's value.
		/// </summary>
		private bool suppressPageAssignment = false;
		private XmlFileInvoker owner = null;

		/// <summary>
		/// Makes sure the document has a QueueOptions under firstReason, creating one if needed.
		/// </summary>
		internal XmlFileService(FileDictionary document)
		{
			this.document = document;

			if (document != null)
			{
				QueueOptions optionsMapping = document.DetachControl[SolutionEventArgs.firstReason] as QueueOptions;

				if (optionsMapping == null)
				{
					optionsMapping = new QueueOptions();

					document.DetachControl[SolutionEventArgs.firstReason] = optionsMapping;
				}
			}
		}

		internal bool OrderPackage
		{
			get
			{
				return this.suppressPageAssignment;
			}

			set
			{
				this.suppressPageAssignment = value;
			}
		}

		internal XmlFileInvoker Publish
		{
			get
			{
				return this.owner;
			}

			set
			{
				this.owner = value;
			}
		}

		/// <summary>
		/// Only allowed without an owner. It links the entry to the document, registers its name
		/// there, and appends it unless an entry of that name is already held.
		/// </summary>
		internal void ReduceAspect(FunctionTable field)
		{
			if (this.owner != null)
			{
				throw new InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(183738));
			}

			field.CheckTeltanex = this.document;

			this.document.DeployProject(field, field.JoinFile);

			if (this[field.JoinFile] == null)
			{
				base.InsertItem(Count, field);
			}
		}

		/// <summary>
		/// Only allowed with an owner; every wrapper joins the owner's GenerateImage list before
		/// the duplicate check.
		/// </summary>
		protected override void InsertItem(int index, FunctionTable newItem)
		{
			if (this.owner == null)
			{
				throw new ArgumentException(ImageOptionsAspectDesigner.BuildDomain(183841));
			}

			for (int i = 0; i < newItem.EditStub.Count; i++)
			{
				if ((newItem.EditStub[i].GenerateImage == 0) && (this.suppressPageAssignment == false))
				{
					newItem.EditStub[i].GenerateImage = this.owner.JoinFile;
				}

				this.owner.GenerateImage.Add(newItem.EditStub[i]);
			}

			bool option = false;

			// Same name already held: both entries are remapped, the wrappers move into the
			// existing entry, and the new entry is not inserted.
			if (this[newItem.JoinFile] != null)
			{
				newItem.ShowBookmark();
				this[newItem.JoinFile].ShowBookmark();

				for (int i = 0; i < newItem.EditStub.Count; i++)
				{
					newItem.EditStub[i].DeleteResource = null;
					this[newItem.JoinFile].EditStub.Add(newItem.EditStub[i]);
				}

				option = true;
			}

			// Otherwise the owner's DisableProject collection is checked. A match absorbs the
			// wrappers and takes the new entry's place here; with no match, the new entry is
			// registered there.
			if ((this.owner.DisableProject != null) && (option == false))
			{
				FunctionTable queryDocument = this.owner.DisableProject.ShowBookmark.CleanEditor[newItem.JoinFile];

				if (queryDocument != null)
				{
					newItem.ShowBookmark();
					queryDocument.ShowBookmark();

					for (int i = 0; i < newItem.EditStub.Count; i++)
					{
						newItem.EditStub[i].DeleteResource = null;
						queryDocument.EditStub.Add(newItem.EditStub[i]);
					}

					newItem = queryDocument;
				}
				else
				{
					this.owner.DisableProject.ShowBookmark.CleanEditor.ReduceAspect(newItem);
				}
			}

			if ((option == false) && (this.IndexOf(newItem) == -1))
			{
				base.InsertItem(index, newItem);
			}
		}

		protected override void RemoveItem(int index)
		{
			FunctionTable queryDocument = this[index];

			if (this.owner != null)
			{
				// Iterates backward so removals do not shift indices still to be visited.
				for (int i = queryDocument.EditStub.Count - 1; i >= 0; --i)
				{
					if (queryDocument.EditStub[i].DisposeCondition == this.owner)
					{
						queryDocument.EditStub.Remove(queryDocument.EditStub[i]);
					}
				}

				// An entry left with no wrappers is also dropped from the DisableProject
				// collection.
				if ((queryDocument.EditStub.Count == 0) && (this.owner.DisableProject != null))
				{
					this.owner.DisableProject.ShowBookmark.CleanEditor.Remove(queryDocument);
				}
			}
			else
			{
				for (int i = queryDocument.EditStub.Count - 1; i >= 0; --i)
				{
					if (queryDocument.EditStub[i].DisposeCondition != null)
					{
						queryDocument.EditStub[i].DisposeCondition.GenerateImage.Remove(queryDocument.EditStub[i]);
					}
				}

				this.document.InsertBookmark(queryDocument);
			}

			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			int count = this.Count;

			if (this.owner != null)
			{
				// Uses RemoveAt from the end so that RemoveItem's per-entry cleanup runs for each
				// entry.
				for (int i = count - 1; i >= 0; --i)
				{
					this.RemoveAt(i);
				}
			}
			else
			{
				for (int i = 0; i < this.document.FormatPackage.DisposeDirectory.Count; i++)
				{
					if (this.document.FormatPackage.DisposeDirectory[i].OrderProject != null)
					{
						this.document.FormatPackage.DisposeDirectory[i].OrderProject.Clear();
					}
				}
			}

			base.ClearItems();
		}

		internal void SplitBookmark(FunctionTable field)
		{
			int index = this.IndexOf(field);

			if (index != -1)
			{
				base.RemoveItem(index);
			}
		}

		internal void Join(FunctionTable field)
		{
			int index = this.IndexOf(field);

			if (index == -1)
			{
				base.InsertItem(this.Count, field);

				if (this.document != null)
				{
					field.CheckTeltanex = this.document;
				}
			}
		}

		internal void ToggleResource(int index, FunctionTable field)
		{
			if (this.IndexOf(field) == -1)
			{
				base.InsertItem(index, field);
			}
		}

		/// <summary>
		/// Returns the first wrapper, in entry order, whose ViewOptions equals the node, or null.
		/// </summary>
		internal QueueDesigner ReplaceConnection(QueueType dictionary)
		{
			for (int i = 0; i < this.Count; i++)
			{
				ConnectionEventArgs connectionList = this[i].EditStub;

				for (int j = 0; j < connectionList.Count; j++)
				{
					if (connectionList[j].ViewOptions == dictionary)
					{
						return connectionList[j];
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Linear search that returns the first entry whose JoinFile matches, or null.
		/// </summary>
		[IndexerName("DetachControl")]
		public FunctionTable this[string name]
		{
			get
			{
				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].JoinFile == name)
					{
						return this[i];
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Goes through Remove, so RemoveItem's cleanup runs; an unknown name does nothing.
		/// </summary>
		public void FormatPackage(string name)
		{
			FunctionTable queryDocument = this[name];

			if (queryDocument != null)
			{
				this.Remove(queryDocument);
			}
		}
	}
}
