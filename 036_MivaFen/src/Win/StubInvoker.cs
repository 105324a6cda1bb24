/*
 * Reads a format-1 table holding a list of offsets, each leading to an AspectDictionary parsed at
 * the table start plus that offset.
 */
using System.Security;
using MivaFen.Graphics.Fonts.Otf;
	
namespace MivaFen.Win
{
	internal class StubInvoker : OtfTable
	{
		AspectDictionary[] m_previousLog;

		internal StubInvoker()
		{
		}

		internal static StubInvoker RemoveDeployment(System.IO.Stream previousMessage)
		{
			long startPos = previousMessage.Position;

			StubInvoker liagureSet = null;

			bool isValid = true;

			// The format is read against a local flag; any format other than 1 returns null
			// without reading further.
			ushort format = GenerateResource(previousMessage, ref isValid);

			if (format == 0x0001)
			{
				liagureSet = new StubInvoker();

				ushort ligatureCount = GenerateResource(previousMessage, ref liagureSet.isValid);
				// Offsets here are unsigned 32-bit values measured from startPos.
				uint[] offLigSetTables = new uint[ligatureCount];
				ProcessPartition(previousMessage, offLigSetTables, ref liagureSet.isValid);

				liagureSet.m_previousLog = new AspectDictionary[ligatureCount];

				for (int count = 0; count < ligatureCount; count++)
				{
					previousMessage.Seek(startPos + offLigSetTables[count], System.IO.SeekOrigin.Begin);

					liagureSet.m_previousLog[count] = AspectDictionary.RemoveDeployment(previousMessage);
				}
			}
			return liagureSet;
		}

		internal AspectDictionary[] PrintDatabase
		{
			get { return m_previousLog; }
			set { m_previousLog = value; }
		}
	}
}
