/*
 * Parses two linked record structures from a font-table stream, with each record pointing by
 * offset to a sub-table that is parsed elsewhere. ProcessToken reads a value and an offset, then
 * jumps to a base position plus that offset to parse a FormAttribute. Client reads a count of tag
 * and offset pairs, then parses a DirectoryProvider at each offset from the table start. Both set
 * IsValid from the declared length and pass the isValid field by reference to every reader.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Imaging;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Resources;


namespace MivaFen.Win
{
	internal class ProcessToken : OtfTable
	{
		internal ProcessToken() : base()
		{
		}

		internal CommandScope IncreaseResource
		{
			get { return this.currentVersion; }
			set { this.currentVersion = value; }
		}

		internal ushort DeployView
		{
			get { return this.lastManager; }
			set { this.lastManager = value; }
		}

		internal FormAttribute GenerateControl
		{
			get { return this.lastLine; }
			set { this.lastLine = value; }
		}

		/// <summary>
		/// A positive wrapperSet marks the record invalid if it would run past the stream end. A
		/// value of zero or less skips that check.
		/// </summary>
		internal static ProcessToken EnableConfig(
			System.IO.Stream reasonSet, 
			int wrapperSet,
			long queryID)
		{
			ProcessToken value = new ProcessToken();

			if (wrapperSet > 0)
			{
				value.IsValid =
					reasonSet.Position + wrapperSet <= reasonSet.Length;
			}

			value.currentVersion = (CommandScope)
				OtfTable.TestDeployment(reasonSet, ref value.isValid);
			value.lastManager = OtfTable.SortAspect(
				reasonSet, ref value.isValid);

			// The position is saved after both fields are read, so restoring it leaves the stream
			// just past this record. For example, with queryID 100 and an offset of 20, the entry
			// is parsed at 120.
			long backPosition = reasonSet.Position;

			// Seek to the description entry and parse it.
			long dummyIndex = reasonSet.Seek(queryID + value.lastManager, System.IO.SeekOrigin.Begin);
			value.lastLine = FormAttribute.EnableConfig(reasonSet, 0);

			// Restore stream position.
			reasonSet.Position = backPosition;

			return value;
		}

        public override string ToString()
        {
            return this.currentVersion.ToString(); 
        }

		private CommandScope currentVersion;
		private ushort lastManager;				//Format: uint16
		/// <summary>
		/// The FormAttribute is parsed at queryID plus lastManager, not inline.
		/// </summary>
		private FormAttribute lastLine;
	}

	internal class Client : OtfTable
	{
		internal Client() : base()
		{ }

		internal NetworkHelper[] RebuildOptions
		{
			get { return this.categoryCollection; }
			set { this.categoryCollection = value; }
		}

		internal static Client EnableConfig(
			System.IO.Stream reasonSet,
			int wrapperSet,
			PdfTrueTypeFontFeatures queryID)
		{
			//Save the position of the table.
			long dictionaryHandle = reasonSet.Position;

			Client value = new Client();

			if (wrapperSet > 0)
			{
				value.IsValid =
					dictionaryHandle + wrapperSet <= reasonSet.Length;
			}

			//Read the number of FeatureRecords.
			int yearManager = OtfTable.SortAspect(reasonSet, ref value.isValid);

			// All records are read before any seek, because seeking inside this loop would lose
			// the place in the record list. A count of zero yields an empty array.
			int[] l_featureTag = new int[yearManager];
			int[] l_featureOffset = new int[yearManager];

			//Parse the FeatureRecords.
			for (int i = 0; i < yearManager; ++i)
			{
				l_featureTag[i] = (int)OtfTable.TestDeployment(reasonSet, ref value.isValid);
				l_featureOffset[i] = OtfTable.SortAspect(reasonSet, ref value.isValid);
			}

			value.categoryCollection = new NetworkHelper[yearManager];

			for (int i = 0; i < yearManager; ++i)
			{
				// Seek to each Feature Table and parse it.
				long dummyIndex = reasonSet.Seek(dictionaryHandle + l_featureOffset[i],
					System.IO.SeekOrigin.Begin);

				value.categoryCollection[i] = new NetworkHelper();

				//Set the Tag.
				value.categoryCollection[i].FreeTextFile = (PaneSerializer)l_featureTag[i];

				value.categoryCollection[i].BuildDatabase = DirectoryProvider.EnableConfig(reasonSet, 0);
			}

			return value;
		}

		private NetworkHelper[] categoryCollection;
	}
}
