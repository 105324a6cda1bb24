/*
 * Parses a header of four ushorts followed by an inline array of WindowSerializer entries. The
 * fourth header value gives the array length, and everything is exposed through read/write
 * properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class ProcessManager : OtfTable
	{
		ushort version;
		ushort flags;
		ushort style;
		ushort langGroupCount;
		WindowSerializer[] langGroupOffsetList;

		internal ProcessManager()
		{
			// Assigns the fixed tag value for this table type.
			this.tag = 1635148146;
		}

		internal ushort BatchBuildForm
		{
		    get
		    {
		        return this.version;
		    }
		    set
		    {
                this.version = value;
		    }
		}


		internal ushort RebuildConfig
		{
			get
			{
				return this.flags;
			}
		    set
		    {
                this.flags = value;
		    }
		}


        internal ushort CopyEmulator
        {
            get
            {
				return this.style;
            }
            set
            {
                this.style = value;
            }
        }


        internal ushort CloseXmlFile
        {
            get
            {
                return this.langGroupCount;
            }
            set
            {
                this.langGroupCount = value;
            }
        }


        internal WindowSerializer[] ResolveOutline
        {
            get
            {
                return this.langGroupOffsetList;
            }
            set
            {
                this.langGroupOffsetList = value;
            }
        }


        /// <summary>
        /// No start position is kept because nothing is reached by offset. The entries are read
        /// back to back from where the header ends, and each WindowSerializer parse starts where
        /// the previous one stopped. A nonzero userDataSet sets IsValid to whether that many bytes
        /// remain.
        /// </summary>
        internal static ProcessManager RemoveLine(Stream generatorToken, uint userDataSet)
        {
			ProcessManager LangGroupList = new ProcessManager();

			if (userDataSet > 0)
			{
                LangGroupList.IsValid = generatorToken.Position + userDataSet <= generatorToken.Length;
			}

			LangGroupList.version = SaveSolution(generatorToken, ref LangGroupList.isValid);
			LangGroupList.flags = SaveSolution(generatorToken, ref LangGroupList.isValid);
            LangGroupList.style = SaveSolution(generatorToken, ref LangGroupList.isValid);
			LangGroupList.langGroupCount = SaveSolution(generatorToken, ref LangGroupList.isValid);
			// The array is sized from langGroupCount before any entry is read, so a count of zero
			// gives an empty array and no WindowSerializer reads. Setting CloseXmlFile later does
			// not resize ResolveOutline.
			LangGroupList.langGroupOffsetList = new WindowSerializer[LangGroupList.langGroupCount];

			for (int i = 0; i < LangGroupList.langGroupCount; i++)
			{
				LangGroupList.langGroupOffsetList[i] = WindowSerializer.RemoveLine(generatorToken, 0);
			}

			return LangGroupList;
        }
    }
}
