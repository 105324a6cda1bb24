/*
 * Keeps an ordered list of AssistantTable items that can refuse every change while read-only. When
 * it is built with an owner QueueOptions, each insert, replace, removal and clear is also applied
 * to that owner through the item's OrderPackage. A separate string-keyed dictionary gives lookup
 * by key, and only AddWithKey fills it. An item already in the list is never added a second time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
	public class ClientConverter : Collection<AssistantTable>
	{
		private QueueOptions m_owner;

		private bool m_isReadOnly;

		private Dictionary<string, AssistantTable> m_objectLookup;

		internal ClientConverter(bool isReadOnly)
		{
			m_isReadOnly = isReadOnly;

			m_objectLookup = new Dictionary<string, AssistantTable>();
		}

		internal ClientConverter(QueueOptions owner)
		{
			m_isReadOnly = PaneScopeAspectDesigner.HideSolution(1617024) != 0;

			m_owner = owner;
		}

		internal bool IsReadOnly
		{
			get { return m_isReadOnly; }
			set { m_isReadOnly = value; }
		}

		/// <summary>
		/// This returns null for any key that was never registered through AddWithKey, because
		/// TryGetValue leaves value at its default.
		/// </summary>
		internal AssistantTable this[string key]
		{
			get
			{
				AssistantTable value = null;

				bool    hasValue = m_objectLookup.TryGetValue(key, out value);

				return value;
			}
		}

		/// <summary>
		/// Add runs through InsertItem, so the read-only and owner checks happen first, and a throw
		/// there leaves the key unrecorded. A repeated key replaces the earlier lookup entry, but
		/// the old item stays in the list.
		/// </summary>
		internal void AddWithKey(string key, AssistantTable value)
		{
			Add(value);

			m_objectLookup[key] = value;
		}

		protected override void InsertItem(int index, AssistantTable item)
		{
			if (m_isReadOnly) throw new InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(107844));

			if (m_owner != null)
			{
				if ((object)item is StubInvoker) throw new InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(107967));

				// The package is passed to the owner only when SortConfig returns -1 for it, so
				// the owner does not get it twice.
				if (m_owner.SortConfig(item.OrderPackage) == -1) m_owner.DeleteProject(index, item.OrderPackage);
			}

			// An item that is already present is ignored without error, so the list holds each
			// item at most once.
			if (IndexOf(item) == -1) base.InsertItem(index, item);
		}

		protected override void SetItem(int index, AssistantTable item)
		{
			if (m_isReadOnly) throw new InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(107844));

			if (m_owner != null)
			{
				if ((object)item is StubInvoker) throw new InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(107967));

				if (m_owner.SortConfig(item.OrderPackage) == -1) m_owner[index] = item.OrderPackage;
			}

			if (IndexOf(item) == -1) base.SetItem(index, item);
		}

		protected override void ClearItems()
		{
			if (m_isReadOnly) throw new InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(108090));

			base.ClearItems();

			// The owner is cleared only after the local list has been emptied.
			if (m_owner != null)
			{
				m_owner.DeployPartition();
			}
		}

		protected override void RemoveItem(int index)
		{
			if (m_isReadOnly) throw new InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(108090));

			if (m_owner != null)
			{
				// The owner is updated before the base removal, so the index still points at the
				// same position in both.
				m_owner.ReplaceTemplate(index);
			}

			base.RemoveItem(index);
		}
	}
}
