/*
 * Parses a table that starts with five ushort header values. Three of those values serve as
 * offsets from the table start, used to read a TextFileSite, a MenuDictionary and a ReferenceType.
 * The header values and nested objects are exposed through read/write properties. The stream must
 * be at the table start when RemoveLine is called. The features argument is passed only to the
 * MenuDictionary parse.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class DriveQueue : OtfTable
	{
		ushort flags;
		ushort lookupType;
		ushort mappingCount;
		ushort mappingIndex;
		ushort classDefOffset;
		TextFileSite primaryClassDef;
        MenuDictionary mappings;
        ReferenceType primaryCoverageTable;

		internal DriveQueue()
		{
            // Assigns the fixed tag value for this table type.
            this.tag = 1196643650;
		}

		internal ushort BatchBuildForm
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

        internal ushort RebuildConfig
        {
            get
            {
				return this.lookupType;
            }
            set
            {
                this.lookupType = value;
            }
        }
			
				
		internal ushort InsertWindow
		{
            get
			{
                return this.mappingCount;
            }
            set
			{
                this.mappingCount = value;
            }
        }


        internal ushort FormatCommand
        {
			get
			{
                return this.mappingIndex;
            }
            set
			{
                this.mappingIndex = value;
            }
        }


        internal ushort DetachTextFile
        {
            get
            {
                return this.classDefOffset;
            }
            set
            {
                this.classDefOffset = value;
            }
        }

			
		internal TextFileSite DeployDockingPane
		{
            get
            {
                return this.primaryClassDef;
            }
            set
			{
                this.primaryClassDef = value;
            }
        }
            

        internal MenuDictionary ReplaceToolbox
        {
            get
            {
                return this.mappings;
            }
            set
            {
                this.mappings = value;
            }
        }

            
        internal ReferenceType CopyMenu
        {
            get
            {
               return this.primaryCoverageTable;
            }
            set
            {
				this.primaryCoverageTable = value;
            }
        }
			

        internal static DriveQueue RemoveLine(Stream generatorToken, uint userDataSet, PdfTrueTypeFontFeatures features)
		{
            long dataStart = generatorToken.Position;

            DriveQueue Base = new DriveQueue();

			// userDataSet is an expected length in bytes. When it is nonzero, IsValid records
			// whether that many bytes remain from the start: a start of 100 with a length of 50
			// needs a stream of at least 150 bytes. Zero skips the check.
			if (userDataSet > 0)
			{
                Base.IsValid = dataStart + userDataSet <= generatorToken.Length;
			}

            // The header order is fixed: flags, lookupType, mappingCount, mappingIndex,
            // classDefOffset. Each read takes isValid by ref.
            Base.flags = SaveSolution(generatorToken, ref Base.isValid);
            Base.lookupType = SaveSolution(generatorToken, ref Base.isValid);
            Base.mappingCount = SaveSolution(generatorToken, ref Base.isValid);
            Base.mappingIndex = SaveSolution(generatorToken, ref Base.isValid);
            Base.classDefOffset = SaveSolution(generatorToken, ref Base.isValid);

            // mappingCount, mappingIndex and classDefOffset are each added to dataStart, so every
            // nested read is an absolute seek that does not depend on where the previous read
            // ended.
            long primaryClassDefOffset = generatorToken.Seek(dataStart + Base.mappingCount, SeekOrigin.Begin);
            Base.primaryClassDef = TextFileSite.RemoveLine(generatorToken, 0);

            long mappingArrayOffset = generatorToken.Seek(dataStart + Base.mappingIndex, SeekOrigin.Begin);
            Base.mappings = MenuDictionary.RemoveLine(generatorToken, 0, features);

            long primaryCoverageTableOffset = generatorToken.Seek(dataStart + Base.classDefOffset, SeekOrigin.Begin);
            // The ReferenceType parse receives this partly built DriveQueue, so its header fields
            // and the first two nested objects are already set when that parse runs.
            Base.primaryCoverageTable = ReferenceType.RemoveLine(generatorToken, 0, null, Base);

			return Base;
		}
	}
}
