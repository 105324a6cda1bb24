/*
 * Records which (InsertTemplate, SaveSolution) pairs have been seen, grouping the int values into
 * a set under each long key.
 */
using System;
using System.Collections.Generic;
using System.Collections;
namespace MivaFen.View.Win
{
	class ObjectTracker
	{
		private Dictionary<long, HashSet<int>> objects;
		internal ObjectTracker()
		{
			this.objects = new Dictionary<long, HashSet<int>>();
		}
		/// <summary>
		/// Counts distinct keys, not pairs.
		/// </summary>
		internal int Count
		{
			get
			{
				return this.objects.Count;
			}
		}
		internal void Add(ConditionConverter pdfObject)
		{
			if (!this.objects.ContainsKey(pdfObject.InsertTemplate))
			{
				this.objects[pdfObject.InsertTemplate] = new HashSet<int>();
			}
			this.objects[pdfObject.InsertTemplate].Add(pdfObject.SaveSolution);
		}
		internal bool Contains(ConditionConverter pdfObject)
		{
			bool found = false;
			if (this.objects.ContainsKey(pdfObject.InsertTemplate))
			{
				found = this.objects[pdfObject.InsertTemplate].Contains(pdfObject.SaveSolution);
			}
			return found;
		}
		internal bool Remove(ConditionConverter pdfObject)
		{
			bool removed = false;
			if (this.objects.ContainsKey(pdfObject.InsertTemplate))
			{
				HashSet<int> values = this.objects[pdfObject.InsertTemplate];
				if (values.Contains(pdfObject.SaveSolution))
				{
					removed = values.Remove(pdfObject.SaveSolution);
					// Dropping emptied sets keeps Count equal to the number of keys that still
					// hold a value.
					if (values.Count == 0)
					{
						this.objects.Remove(pdfObject.InsertTemplate);
					}
				}
			}
			return removed;
		}
		internal void Remove(IEnumerable<ConditionConverter> pdfObjects)
		{
			foreach (ConditionConverter info in pdfObjects)
			{
				this.Remove(info);
			}
		}
		internal void RemoveAll(int highBit)
		{
			if (this.objects.Count > 0)
			{
				// The keys are copied first because removing from the dictionary while enumerating
				// its key collection would throw.
				long[] keys = new long[this.objects.Count];
				this.objects.Keys.CopyTo(keys, 0);
				for (int i = 0; i < keys.Length; i++)
				{
					// The arithmetic shift moves the sign bit into bit 0, so highBit 1 removes
					// negative keys and 0 removes the rest. For example, key -5 gives 1 and key 7
					// gives 0, and any other highBit value matches nothing.
					if (((keys[i] >> 63) & 1) == highBit)
					{
						this.objects.Remove(keys[i]);
					}
				}
			}
		}
	}
}
