/*
 * Reads a fixed record of two ushorts followed by one uint and exposes them as read-only
 * properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class PartitionList : OtfTable
	{
		ushort cache;
		ushort type;
		uint descriptor;

        internal PartitionList()
		{
		}

		internal ushort SelectSolution
		{
		    get
		    {
                return this.cache;
            }
        }


        internal ushort JoinForm
        {
            get
            {
                return this.type;
            }
        }


        internal uint ResolveSymbol
        {
			get
			{
                return this.descriptor;
            }
        }

			
		/// <summary>
		/// Reads the three values in order from the current position without seeking, leaving the
		/// stream just after the uint. A nonzero userDataSet sets IsValid to whether that many
		/// bytes remain from the start.
		/// </summary>
		internal static PartitionList RemoveLine(Stream generatorToken, uint userDataSet)
		{
			long dataStart = generatorToken.Position;

			PartitionList LangSys = new PartitionList();

			if (userDataSet > 0)
			{
                LangSys.IsValid = dataStart + userDataSet <= generatorToken.Length;
			}

			LangSys.cache = SaveSolution(generatorToken, ref LangSys.isValid);
            LangSys.type = SaveSolution(generatorToken, ref LangSys.isValid);
            LangSys.descriptor = SaveDatabase(generatorToken, ref LangSys.isValid);

			return LangSys;
		}
	}
}
