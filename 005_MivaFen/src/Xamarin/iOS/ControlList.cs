/*
 * Wraps a portfolio collection dictionary and exposes its view mode, sort information, attribute
 * schema, root folder and initial item as typed properties. One constructor builds a new
 * dictionary typed as Collection; the other wraps an existing one and reads its Sort, Schema and
 * Folders sub-dictionaries into wrapper objects. The setters for sort, schema and folder keep each
 * field and its dictionary entry in step, so the dictionary can be written out as is.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Portfolios;

namespace MivaFen.Xamarin.iOS
{
  internal class ControlList
  {
    /// <summary>
    /// Backing store for the view mode and for the Sort, Schema and Folders entries that the typed
    /// fields below mirror.
    /// </summary>
    private PdfCosDictionary dictionary;
    private PdfPortfolioItem initialItem;
    private PdfPortfolioSortInformation sortInformation;
    private PdfPortfolioAttributeDefinitions attributeDefinitions;
    private PdfPortfolioFolder rootFolder;

    internal ControlList()
    {
      this.dictionary = new PdfCosDictionary();
      this.dictionary[PdfNames.Type] = PdfNames.Collection;
      // Assigning through ShowActivity rather than the field writes the new empty folder's
      // TestIcon into the Folders entry straight away.
      this.ShowActivity = new PdfPortfolioFolder();
    }

    internal ControlList(PdfCosDictionary dictionary)
    {
      this.dictionary = dictionary;

      // Each sub-dictionary is optional: a missing or non-dictionary entry leaves the matching
      // field null, so OpenContext and RemoveDirectory return null.
      PdfCosDictionary sortDictionary = dictionary[PdfNames.Sort] as PdfCosDictionary;
      if (sortDictionary != null)
      {
        this.sortInformation = new PdfPortfolioSortInformation(sortDictionary);
      }

      PdfCosDictionary schemaDictionary = dictionary[PdfNames.Schema] as PdfCosDictionary;
      if (schemaDictionary != null)
      {
        this.attributeDefinitions = new PdfPortfolioAttributeDefinitions(schemaDictionary);
      }

      PdfCosDictionary foldersDictionary = dictionary[PdfNames.Folders] as PdfCosDictionary;
      if (foldersDictionary != null)
      {
        this.rootFolder = new PdfPortfolioFolder(foldersDictionary);
      }
      else
      {
        // Only the folder tree gets a default, and going through the setter also adds it to the
        // dictionary that was passed in.
        this.ShowActivity = new PdfPortfolioFolder();
      }
    }

    internal PdfCosDictionary TestIcon
    {
      get
      {
        return this.dictionary;
      }
    }

    internal PdfPortfolioDisplayMode OpenPlugin
    {
      get
      {
        PdfPortfolioDisplayMode displayMode = PdfPortfolioDisplayMode.Details;
        // A result that matches none of the three compared strings falls through to Details.
        String view = this.dictionary.RegisterActivator(SolutionQueue.TestLine(26419), SolutionQueue.TestLine(24223));

        if (view == SolutionQueue.TestLine(24223))
        {
          displayMode = PdfPortfolioDisplayMode.Details;
        }
        else if (view == SolutionQueue.TestLine(24228))
        {
          displayMode = PdfPortfolioDisplayMode.Tile;
        }
        else if (view == SolutionQueue.TestLine(26430))
        {
          displayMode = PdfPortfolioDisplayMode.Hidden;
        }
        return displayMode;
      }
      set
      {
        // The name is a fixed prefix plus the first letter of the enum member's name, so Tile adds
        // "T" and Hidden adds "H".
        String view = SolutionQueue.TestLine(131) + value.ToString().Substring(0, 1);
        this.dictionary[PdfNames.View] = PdfNames.GetMatchingName(view);
      }
    }

    /// <summary>
    /// Unlike the other properties, this value lives only in this object and is never written to
    /// the dictionary.
    /// </summary>
    internal PdfPortfolioItem ReplaceToolbar
    {
      get
      {
        return this.initialItem;
      }
      set
      {
        this.initialItem = value;
      }
    }

    internal PdfPortfolioSortInformation OpenContext
    {
      get
      {
        return this.sortInformation;
      }
      set
      {
        // Assigning the current value again changes nothing; otherwise the Sort entry becomes the
        // new object's TestLine dictionary, or null when the value is cleared.
        if (this.sortInformation != value)
        {
          this.sortInformation = value;
          if (this.sortInformation != null)
          {
            this.dictionary[PdfNames.Sort] = this.sortInformation.TestLine;
          }
          else
          {
            this.dictionary[PdfNames.Sort] = null;
          }
        }
      }
    }

    internal PdfPortfolioAttributeDefinitions RemoveDirectory
    {
      get
      {
        return this.attributeDefinitions;
      }
      set
      {
        // Keeps the Schema entry in step with the field the same way, using the wrapper's
        // CheckVector dictionary.
        if (this.attributeDefinitions != value)
        {
          this.attributeDefinitions = value;
          if (this.attributeDefinitions != null)
          {
            this.dictionary[PdfNames.Schema] = this.attributeDefinitions.CheckVector;
          }
          else
          {
            this.dictionary[PdfNames.Schema] = null;
          }
        }
      }
    }

    internal PdfPortfolioFolder ShowActivity
    {
      get
      {
        return this.rootFolder;
      }
      set
      {
        // Keeps the Folders entry in step with the root folder, using the folder's TestIcon
        // dictionary.
        if (this.rootFolder != value)
        {
          this.rootFolder = value;
          if (this.rootFolder != null)
          {
            this.dictionary[PdfNames.Folders] = this.rootFolder.TestIcon;
          }
          else
          {
            this.dictionary[PdfNames.Folders] = null;
          }
        }
      }
    }
  }
}
