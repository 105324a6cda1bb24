/*
 * Holds the header shared by every GSUB lookup: its type, flag bits, subtable offsets and an extra
 * index that is read only when DatabaseInvoker.childName is set. PublishXmlFile fills these fields
 * from the stream in that order, and DirectoryToken calls it before reading the subtables.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class DirectorySettings : OtfTable
	{
		protected ushort m_lookupType;

		protected DatabaseInvoker m_gsubFlags;

		protected ushort m_lookupCount;

		protected ushort[] m_lookupOffsets;

		protected ushort m_sequenceIndex;

		internal DirectorySettings()
		{
		}

		internal ushort UnregisterDrive
		{
			get
			{
				return m_lookupType;
			}
			set
			{
				m_lookupType = value;
			}
		}

		internal DatabaseInvoker ListTemplate
		{
			get
			{
				return m_gsubFlags;
			}
			set
			{
				m_gsubFlags = value;
			}
		}

		internal ushort SortGroup
		{
			get
			{
				return m_lookupCount;
			}
			set
			{
				m_lookupCount = value;
			}
		}

		internal ushort[] ListFunction
		{
			get
			{
				return m_lookupOffsets;
			}
			set
			{
				m_lookupOffsets = value;
			}
		}

		internal ushort ClonePlugin
		{
			get
			{
				return m_sequenceIndex;
			}
			set
			{
				m_sequenceIndex = value;
			}
		}

		/// <summary>
		/// Packs the flags and, when childName is set, m_sequenceIndex into one int: with
		/// m_sequenceIndex 2 the result is 131072 (2 &lt;&lt; 16) ORed with the flag bits, and
		/// without the flag it is the flag bits alone.
		/// </summary>
		internal int SortPath()
		{
			int result = (int)m_gsubFlags;
			if ((m_gsubFlags & DatabaseInvoker.childName)
				== DatabaseInvoker.childName)
			{
				result = (m_sequenceIndex << 16) | result;
			}
			return result;
		}

		// return true if this instance contains gsub lookup type 8 or (7, 8)
		internal virtual bool EditDevice()
		{
			throw new NotSupportedException();
		}

		// return true if the specified gid is covered by this substitution
		internal virtual bool JoinAspect(int gid)
		{
			throw new NotSupportedException();
		}

		internal static void PublishXmlFile(DirectorySettings result, System.IO.Stream st)
		{
			result.m_lookupType = 
				OtfTable.SelectForm(st, ref result.isValid);
			result.m_gsubFlags = (DatabaseInvoker)
				OtfTable.SelectForm(st, ref result.isValid);
			result.m_lookupCount = 
				OtfTable.SelectForm(st, ref result.isValid);
			// m_lookupCount sizes the offset array, so the count has to be read before the
			// offsets.
			result.m_lookupOffsets = new ushort[result.m_lookupCount];
			OtfTable.QuoteForm(st, result.m_lookupOffsets, ref result.isValid);
			if ((result.m_gsubFlags & DatabaseInvoker.childName) == DatabaseInvoker.childName)
			{
				result.m_sequenceIndex = 
					OtfTable.SelectForm(st, ref result.isValid);
			}
		}
	}
}
