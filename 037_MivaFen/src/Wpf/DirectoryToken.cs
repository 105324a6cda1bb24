/*
 * Reads one GSUB lookup with its subtables and applies them in order. ReplaceProcess reads the
 * shared header through PublishXmlFile, seeks to each subtable and builds the subclass matching
 * m_lookupType, tagging each with its effective type. UpdateAssembly and BuildDisk feed each
 * subtable's result into the next, so later subtables see earlier substitutions.
 */
using System;

namespace MivaFen.Wpf
{
	internal class DirectoryToken : DirectorySettings
	{
		private SolutionLoader[] m_substTable;

		internal DirectoryToken()
		{
		}

		internal SolutionLoader[] ProcessFile
		{
			get
			{
				return m_substTable;
			}
			set { m_substTable = value; }
		}

		internal static DirectoryToken ReplaceProcess(System.IO.Stream st, int startPos, FileCollection fsv)
		{
			long pos = st.Position;
			DirectoryToken result = new DirectoryToken();
			if (startPos > 0)
			{
				// A positive startPos marks the lookup invalid when pos + startPos would pass the
				// end of the stream.
				result.IsValid = pos + startPos <= st.Length;
			}
			PublishXmlFile(result, st);
			ushort substLookupType = 0;
			//GsubLookups
			result.m_substTable = new SolutionLoader[result.m_lookupOffsets.Length];
			for (int i = 0; i < result.m_lookupOffsets.Length; i++)
			{
				// Subtable offsets are relative to the lookup start captured in pos.
				st.Seek(pos + result.m_lookupOffsets[i], System.IO.SeekOrigin.Begin);
				switch (result.m_lookupType)
				{
					case 1:
						result.m_substTable[i] = MenuItemSerializer.ReplaceProcess(st);
						break;
					case 2:
						result.m_substTable[i] = SolutionQueue.ReplaceProcess(st);
						break;
					case 3:
						result.m_substTable[i] = AspectSerializer.ReplaceProcess(st);
						break;
					case 4:
						result.m_substTable[i] = OutlineCollection.ReplaceProcess(st);
						break;
					case 5:
						result.m_substTable[i] = DatabaseToken.ReplaceProcess(st, fsv);
						break;
					case 6:
						result.m_substTable[i] = StreamLoader.ReplaceProcess(st, fsv);
						break;
					case 7:
						// The type 7 parser reports the type of the lookup it wraps through
						// substLookupType, which is stored as the subtable's IncreaseTemplate
						// below in place of 7.
						result.m_substTable[i] = ProcessDesigner.ReplaceProcess(st, fsv, out substLookupType);
						break;
					case 8:
						throw new NotSupportedException();
				}
				result.m_substTable[i].IncreaseTemplate = result.m_lookupType == 7 ? substLookupType : result.m_lookupType;
			}
			return result;
		}

		internal override bool EditDevice()
		{
			// For type 7 the answer depends on the type wrapped by the first subtable; an empty
			// list gives false.
			if (m_lookupType == 7)
			{
				if (m_substTable.Length != 0)
					return m_substTable[0].IncreaseTemplate == 8;
				else
					return false;
			}
			return m_lookupType == 8;
		}

		internal override bool JoinAspect(int gid)
		{
			bool result = false;
			for (int i = 0; i < m_substTable.Length; i++)
			{
				result = m_substTable[i].JoinAspect(gid);
				if (result)
					break;
			}
			return result;
		}

		/// <summary>
		/// For example, if the first subtable maps 10 to 20 and the second maps 20 to 30, the
		/// result for 10 is 30.
		/// </summary>
		internal int UpdateAssembly(int gid)
		{
			int result = gid;
			for (int i = 0; i < m_substTable.Length; i++)
			{
				result = m_substTable[i].UpdateAssembly(result);

			}
			return result;
		}

		internal ushort[] BuildDisk(ushort[] gids)
		{
			ushort[] result = gids;
			for (int i = 0; i < m_substTable.Length; i++)
			{
				result = m_substTable[i].BuildDisk(result);
			}
			return result;
		}

		public override string ToString()
		{
			string result = "AnalyseExpressionKey1";
			switch (m_lookupType)
			{
				case 1:
					result = "AnalyseExpressionKey2";
					break;
				case 2:
					result = "AnalyseExpressionKey3";
					break;
				case 3:
					result = "AnalyseExpressionKey4";
					break;
				case 4:
					result = "AnalyseExpressionKey5";
					break;
				case 5:
					result = "AnalyseExpressionKey16";
					break;
				case 6:
					result = "AnalyseExpressionKey17";
					break;
				case 7:
					result = "AnalyseExpressionKey18";
					break;
				case 8:
					result = "AnalyseExpressionKey19";
					break;
			}

			return result;
		}
	}
}
