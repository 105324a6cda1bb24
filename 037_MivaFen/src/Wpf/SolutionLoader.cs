/*
 * Base for GSUB subtables: stores the effective lookup type and supplies defaults for subclasses
 * to override, where EditDevice and JoinAspect throw, UpdateAssembly returns -1 and BuildDisk
 * returns null.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class SolutionLoader : OtfTable
	{
		private int m_globalSubstLookupType;

		public SolutionLoader()
		{
		}

		internal int IncreaseTemplate
		{
			get
			{
				return m_globalSubstLookupType;
			}
			set
			{
				m_globalSubstLookupType = value;
			}
		}

		// return true if this instance contains gsub lookup type 8
		internal virtual bool EditDevice()
		{
			throw new NotSupportedException();
		}

		// return true if this instance contains the glyph id 
		internal virtual bool JoinAspect(int gid)
		{
			throw new NotSupportedException();
		}

		// -1: no substitution is found
		internal virtual int UpdateAssembly(int gid)
		{
			return -1;
		}

		//inter glyphs substitution
		internal virtual ushort[] BuildDisk(params ushort[] gids)
		{
			return null;
		}
	}
}
