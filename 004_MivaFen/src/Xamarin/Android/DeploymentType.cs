/*
 * Base type for lookup subtables, whose factory reads the leading type number and hands the stream
 * to a matching parser. Type 1 goes to TemplateInfo.DisableVector and type 2 to
 * ImageType.AddFunction. Any other type, or a failed read of the type, yields null.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class DeploymentType : DeviceType
	{
		protected short childWindow;
		protected short uriCollection;
		protected EditorTree urlCollection;

		public DeploymentType()
			: base()
		{
		}

		#region Configuration
		internal short DetachMenuItem
		{
			get { return childWindow; }
			set { this.childWindow = value; }
		}

		internal short AddXmlFile
		{
			get { return uriCollection; }
		}

		internal EditorTree RemoveActivator
		{
			get { return urlCollection; }
		}
		#endregion Configuration

		#region Static Methods
		/// <summary>
		/// Reads the gsub lookup subtable.
		/// </summary>
		/// <param name="keywordsInstance">the data stream</param>
		/// <returns>the lookup subtable (null if unknown type)</returns>
		internal static DeploymentType CleanConfig(Stream keywordsInstance)
		{
			long tableStart = keywordsInstance.Position;
			DeploymentType table = null;
			bool bIsValid = true;

			ushort lookupType = ChangePartition(keywordsInstance, ref bIsValid);
			if (bIsValid)
			{
				// Rewinds the two bytes just read so the chosen parser starts at the beginning of
				// the subtable, including the type field that it reads again itself.
				keywordsInstance.Seek(-2, SeekOrigin.Current); //have to back up since need to read lookup type
				switch (lookupType)
				{
					case 1:
						table = TemplateInfo.DisableVector(keywordsInstance);
						break;
					case 2:
						table = ImageType.AddFunction(keywordsInstance);
						break;
				}
			}
			return table;
		}
		#endregion Static Methods

		#region Methods
		/// <summary>
		/// Answers by delegating the test of the given value to the EditorTree in urlCollection.
		/// </summary>
		internal override bool EnableAspect(int keywordsInstance)
		{
			return urlCollection.EnableAspect(keywordsInstance);
		}
		#endregion Methods
	}
}
