/*
 * Reads a form data file into a flat list of terminal fields. FormatConfig creates the collection
 * and parses the stream through StoreConverterAddinService. It then walks the FDF dictionary's
 * Fields array recursively and keeps that dictionary's file entry. A field with a non-empty Kids
 * array is not recorded itself; its children get names prefixed with the parent's name. The stream
 * is disposed at the end of parsing only when a non-empty file name was given, so a stream passed
 * to the name-less overload stays open.
 */
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Win
{
	internal class ServerConverterAddinService
	{
		private string fileName;
		private CommandTableAddinService fields;
		private string pdfFileName;

		/// <summary>
		/// Instances come only from the static FormatConfig and ExitImage entry points.
		/// </summary>
		protected ServerConverterAddinService()
		{
			fileName = "";
			fields = new CommandTableAddinService();
		}

		internal string DisconnectForm
		{
			get
			{
				return fileName;
			}

			set
			{
				fileName = value;
			}
		}

		public CommandTableAddinService AddAddin
		{
			get
			{
				return fields;
			}
		}

		internal string ConnectPane
		{
			get
			{
				return pdfFileName;
			}
		}

		internal static ServerConverterAddinService FormatConfig(System.IO.Stream stream)
		{
			return FormatConfig("", stream);
		}

		internal static ServerConverterAddinService FormatConfig(string fileName, System.IO.Stream stream)
		{
			ServerConverterAddinService formFieldInfoCollection = new ServerConverterAddinService();

			formFieldInfoCollection.DisconnectForm = fileName;
			try
			{
				formFieldInfoCollection.ChangeIcon(stream);
			}
			finally
			{
				if (fileName != null)
				{
					formFieldInfoCollection.EditNetwork();
				}
			}

			return formFieldInfoCollection;
		}

		internal void EditNetwork()
		{
		}
		private void ChangeIcon(System.IO.Stream stream)
		{
			// The start position is captured before the reader consumes anything and is passed to
			// SelectTreeNode; the reader calls then run in the order shown before SearchDirectory
			// is read.
			long catalogPosition = stream.Position;

			StoreConverterAddinService reader = new StoreConverterAddinService(stream);
			bool addPages = reader.SelectTreeNode(catalogPosition);
			reader.ProcessStream();
			reader.DisconnectClient();
			reader.ExitEmulator();

			// Without an FDF dictionary the field list stays empty and the file name stays null.
			PdfCosDictionary form = reader.SearchDirectory[MivaFen.Core.PdfNames.FDF] as PdfCosDictionary;
			if (form != null)
			{
				PdfCosArray fieldsArray = form[MivaFen.Core.PdfNames.Fields] as PdfCosArray;
				if (fieldsArray != null)
				{
					Unregister(fieldsArray, "", fields);
				}
			}

			if (form != null)
				pdfFileName = form.OpenDrive(VectorSiteAddinService.EditPlugin(173), "");
			// A file name marks a stream this class opened or was told to close; the name-less
			// overload passes "" and leaves it open.
			if (this.fileName != "")
				stream.Dispose();
		}

		/// <summary>
		/// Depth-first walk in which each name is the parent name, a fixed separator and the
		/// field's own name. Only leaves are added, so fields a &gt; b &gt; c yield a single record
		/// whose name joins all three.
		/// </summary>
		internal void Unregister(PdfCosArray fieldsArray, string parentName, CommandTableAddinService fieldInfos)
		{
			for (int i = 0; i < fieldsArray.Length; ++i)
			{
				PdfCosDictionary field = fieldsArray[i] as PdfCosDictionary;
				string fieldName = field.OpenDrive(VectorSiteAddinService.EditPlugin(1227), "");
				if (parentName != "")
				{
					fieldName = parentName + VectorSiteAddinService.EditPlugin(120344) + fieldName;
				}

				PdfCosArray kids = field[MivaFen.Core.PdfNames.Kids] as PdfCosArray;
				// An empty Kids array counts as terminal, so such a field is recorded itself.
				bool isNonTerminalField = kids != null && kids.Length != 0;
				if (isNonTerminalField)
				{
					Unregister(kids, fieldName, fieldInfos);
				}
				else
				{
					DeviceFactoryAddinService formFieldInfo = new DeviceFactoryAddinService();
					formFieldInfo.Unregister = fieldName;
					formFieldInfo.ExitImage = field.OpenDrive(VectorSiteAddinService.EditPlugin(168), "");
					// Each missing flag entry falls back to long.MaxValue, matching
					// DeviceFactoryAddinService's initial values.
					formFieldInfo.ExtractDrive = (long)field.FindProject(VectorSiteAddinService.EditPlugin(135425), long.MaxValue);
					formFieldInfo.Detach = (long)field.FindProject(VectorSiteAddinService.EditPlugin(207272), long.MaxValue);
					formFieldInfo.UnregisterCondition = (long)field.FindProject(VectorSiteAddinService.EditPlugin(207285), long.MaxValue);
					formFieldInfo.DisableToolbar = (long)field.FindProject(VectorSiteAddinService.EditPlugin(173), long.MaxValue);
					formFieldInfo.ExtractQueue = (long)field.FindProject(VectorSiteAddinService.EditPlugin(207298), long.MaxValue);
					formFieldInfo.IncreaseStore = (long)field.FindProject(VectorSiteAddinService.EditPlugin(207309), long.MaxValue);
					fieldInfos.Add(formFieldInfo);
				}
			}
		}

		/// <summary>
		/// The file is opened read-only with shared read access. Because the file name is passed
		/// along, the stream is disposed after parsing.
		/// </summary>
		public static ServerConverterAddinService ExitImage(string fileName)
		{
			System.IO.FileStream fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
			return FormatConfig(fileName, fileStream);
		}
	}
}
