/*
 * Reads a fixed record of six consecutive ushort values and exposes each one through a read/write
 * property. No offsets are followed and no nested tables are parsed.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class PathList : OtfTable
	{
		ushort lastOffset;
		ushort fieldOffset;
		ushort requiredFeatureIndex;
        ushort listCount;
        ushort indexList;
		ushort lookupIndexArrayOffset;

		internal PathList()
		{
		}

		internal ushort CloneMenu
		{
		    get
		    {
                return this.lastOffset;
            }
            set
            {
                this.lastOffset = value;
            }
        }


        internal ushort UnregisterSelection
        {
            get
            {
                return this.fieldOffset;
            }
            set
            {
                this.fieldOffset = value;
            }
        }


        internal ushort GenerateMethod
        {
			get
			{
                return this.requiredFeatureIndex;
            }
            set
			{
                this.requiredFeatureIndex = value;
            }
        }


        internal ushort SortPath
        {
            get
            {
                return this.listCount;
            }
            set
            {
                this.listCount = value;
            }
        }


        internal ushort BuildProject
        {
            get
            {
                return this.indexList;
            }
            set
            {
                this.indexList = value;
            }
        }


        internal ushort SearchDatabase
        {
			get
			{
                return this.lookupIndexArrayOffset;
            }
            set
			{
                this.lookupIndexArrayOffset = value;
            }
        }


        /// <summary>
        /// userDataSet is an int here, unlike the uint length parameters of the other parsers in
        /// these files. A negative value therefore skips the length check, just as zero does. When
        /// it is positive, IsValid records whether the stream holds that many bytes from the
        /// current position.
        /// </summary>
        internal static PathList RemoveLine(Stream generatorToken, int userDataSet)
		{
			long dataStart = generatorToken.Position;

			PathList FeatureParams = new PathList();

			if (userDataSet > 0)
			{
                FeatureParams.IsValid = dataStart + userDataSet <= generatorToken.Length;
			}

			// The fields are read strictly in declaration order, so reordering these six reads
			// changes which stored value each property returns. The stream is left just after the
			// sixth value, and each read takes isValid by ref.
			FeatureParams.lastOffset = SaveSolution(generatorToken, ref FeatureParams.isValid);
			FeatureParams.fieldOffset = SaveSolution(generatorToken, ref FeatureParams.isValid);
			FeatureParams.requiredFeatureIndex = SaveSolution(generatorToken, ref FeatureParams.isValid);
			FeatureParams.listCount = SaveSolution(generatorToken, ref FeatureParams.isValid);
			FeatureParams.indexList = SaveSolution(generatorToken, ref FeatureParams.isValid);
			FeatureParams.lookupIndexArrayOffset = SaveSolution(generatorToken, ref FeatureParams.isValid);

			return FeatureParams;
		}
	}
}
