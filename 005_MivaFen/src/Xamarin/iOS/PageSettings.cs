/*
 * Wraps a PDF collection dictionary and gives typed access to its view mode, sort, schema and root
 * folder. Each setter writes the new object back into the dictionary, so the wrapper and the
 * dictionary stay in step. The initial item is held only in a field. Both constructors ensure that
 * a root folder exists.
 */
using System;
using MivaFen.Portfolios;
using MivaFen.Core.Cos;
using MivaFen.Core;
namespace MivaFen.Xamarin.iOS
{
	class PageSettings
	{
		PdfCosDictionary dictionary;
		PdfPortfolioItem initialItem;
		PdfPortfolioSortInformation sortInformation;
		PdfPortfolioAttributeDefinitions attributeDefinitions;
		PdfPortfolioFolder rootFolder;
		internal PageSettings()
		{
			dictionary = new PdfCosDictionary();
			dictionary[PdfNames.Type] = PdfNames.Collection;
			EnableForm = new PdfPortfolioFolder();
		}
		internal PageSettings(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
			PdfCosDictionary sortDictionary = dictionary[PdfNames.Sort] as PdfCosDictionary;
			if (sortDictionary != null)
			{
				sortInformation = new PdfPortfolioSortInformation(sortDictionary);
			}
			PdfCosDictionary schemaDictionary
				= dictionary[PdfNames.Schema] as PdfCosDictionary;
			if (schemaDictionary != null)
			{
				attributeDefinitions = new PdfPortfolioAttributeDefinitions(schemaDictionary);
			}
			PdfCosDictionary foldersDictionary = dictionary[PdfNames.Folders] as PdfCosDictionary;
			if (foldersDictionary != null)
			{
				rootFolder = new PdfPortfolioFolder(foldersDictionary);
			}
			else
			{
				// When the folders entry is missing, a new root folder is created, and the setter
				// writes it into the wrapped dictionary, so loading can change that dictionary.
				EnableForm = new PdfPortfolioFolder();
			}
		}
		internal PdfCosDictionary DisposeDialog {
			get {
				return dictionary;
			}
		}
		internal PdfPortfolioDisplayMode BatchBuildAction {
			get {
				PdfPortfolioDisplayMode mode = PdfPortfolioDisplayMode.Details;
				// A missing entry falls back to the same name as the first test, so it reads as
				// Details; an unrecognised name also yields Details.
				string view = dictionary.BatchBuildMenuItem(PaneToken.SplitClient(26419), PaneToken.SplitClient(24223));
				if (view == PaneToken.SplitClient(24223))
				{
					mode = PdfPortfolioDisplayMode.Details;
				}
				else if (view == PaneToken.SplitClient(24228))
				{
					mode = PdfPortfolioDisplayMode.Tile;
				}
				else if (view == PaneToken.SplitClient(26430))
				{
					mode = PdfPortfolioDisplayMode.Hidden;
				}
				return mode;
			}
			set {
				// The name is a fixed prefix plus the first letter of the mode name, so Tile
				// contributes T and Hidden contributes H.
				string original = PaneToken.SplitClient(131) + value.ToString().Substring(0, 1);
				dictionary[PdfNames.View] = PdfNames.GetMatchingName(original);
			}
		}
		/// <summary>
		/// This value is kept only in the field; nothing reads it from the dictionary or writes it
		/// there.
		/// </summary>
		internal PdfPortfolioItem LoadDialog {
			get {
				return initialItem;
			}
			set {
				initialItem = value;
			}
		}
		internal PdfPortfolioSortInformation FindClient {
			get {
				return sortInformation;
			}
			set {
				// Writes only when a different object is given; null clears the Sort entry.
				if (sortInformation != value)
				{
					sortInformation = value;
					if (sortInformation != null)
					{
						dictionary[PdfNames.Sort] = sortInformation.SplitClient;
					}
					else
					{
						dictionary[PdfNames.Sort] = null;
					}
				}
			}
		}
		internal PdfPortfolioAttributeDefinitions OpenAddin {
			get {
				return attributeDefinitions;
			}
			set {
				if (attributeDefinitions != value)
				{
					attributeDefinitions = value;
					if (attributeDefinitions != null)
					{
						dictionary[PdfNames.Schema] = attributeDefinitions.UncheckTemplate;
					}
					else
					{
						dictionary[PdfNames.Schema] = null;
					}
				}
			}
		}
		internal PdfPortfolioFolder EnableForm {
			get {
				return rootFolder;
			}
			set {
				if (rootFolder != value)
				{
					rootFolder = value;
					if (rootFolder != null)
					{
						dictionary[PdfNames.Folders] = rootFolder.DisposeDialog;
					}
					else
					{
						dictionary[PdfNames.Folders] = null;
					}
				}
			}
		}
	}
}
