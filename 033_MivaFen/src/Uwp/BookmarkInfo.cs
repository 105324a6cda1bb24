/*
 * Builds a dictionary with Type set to Rendition and S set to MR, or wraps one passed in, and
 * exposes its entries as properties. HideRegistry and RebuildActivity both live under the nested P
 * and BE dictionaries, which the setters create only when a value actually changes.
 * CloseConnection keeps a DirectoryOptions object whose dictionary is written to the C entry.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
  internal class BookmarkInfo
  {
    private PdfCosDictionaryContainer _bssDict;
    private DirectoryOptions _recModeOptions;

    internal BookmarkInfo()
      : this(new PdfCosDictionaryContainer())
    {
      this._bssDict[PdfNames.Type] = (PdfCosObject) PdfNames.Rendition;
      this._bssDict[PdfNames.S] = (PdfCosObject) PdfNames.MR;
      // Setting HideRegistry to false here changes nothing, because an absent entry already reads
      // as false, so no P dictionary is created.
      this.CloseConnection = new DirectoryOptions();
      this.HideRegistry = false;
    }

    internal BookmarkInfo(PdfCosDictionaryContainer bssDictionary) => this._bssDict = bssDictionary;

    internal PdfCosDictionaryContainer EnableClient => this._bssDict;

    internal string ToggleView
    {
      // A missing N entry reads as an empty string; the setter stores text as a string object, and
      // null clears the entry.
      get => this._bssDict.JoinForm("/N", "");
      set
      {
        if (value != null)
          this._bssDict[PdfNames.N] = (PdfCosObject) new PdfCosString(value);
        else
          this._bssDict[PdfNames.N] = (PdfCosObject) null;
      }
    }

    internal DirectoryOptions CloseConnection
    {
      get => this._recModeOptions;
      set
      {
        this._recModeOptions = value;
        if (this._recModeOptions != null)
          this._bssDict[PdfNames.C] = (PdfCosObject) this._recModeOptions.EnableClient;
        else
          this._bssDict[PdfNames.C] = (PdfCosObject) null;
      }
    }

    internal bool HideRegistry
    {
      get
      {
        bool registry = false;
        // The flag is read from C inside BE inside P; if either dictionary is absent, it reads as
        // false.
        if (this._bssDict[PdfNames.P] is PdfCosDictionary pdfCosDictionary)
        {
          PdfCosDictionary dictionary = pdfCosDictionary[PdfNames.BE] as PdfCosDictionary;
          if (dictionary != null)
            registry = dictionary.ProcessDirectory("/C", false);
        }
        return registry;
      }
      set
      {
        // Returning early when the value is unchanged avoids creating empty P and BE dictionaries.
        if (value == this.HideRegistry)
          return;
        if (!(this._bssDict[PdfNames.P] is PdfCosDictionary parametersDictionary))
        {
          parametersDictionary = new PdfCosDictionary();
          this._bssDict[PdfNames.P] = (PdfCosObject) parametersDictionary;
        }
        if (!(parametersDictionary[PdfNames.BE] is PdfCosDictionary dictionary))
        {
          dictionary = new PdfCosDictionary();
          parametersDictionary[PdfNames.BE] = (PdfCosObject) dictionary;
        }
        dictionary[PdfNames.C] = (PdfCosObject) new PdfCosBoolean(value);
      }
    }

    internal double RebuildActivity
    {
      get
      {
        // -1 stands for no duration: it is the result when P, BE or D is absent, when S is neither
        // T nor F, or when a T timespan lacks a dictionary or V.
        double rebuildActivity = -1.0;
        if (this._bssDict[PdfNames.P] is PdfCosDictionary pdfCosDictionary)
        {
          PdfCosDictionary dictionary1 = pdfCosDictionary[PdfNames.BE] as PdfCosDictionary;
          if (dictionary1 != null)
          {
            PdfCosDictionary dictionary2 = dictionary1[PdfNames.D] as PdfCosDictionary;
            if (dictionary2 != null)
            {
              string str = dictionary2.JoinForm("/S", "");
              if (str == "/T")
              {
                if (dictionary2[PdfNames.T] is PdfCosDictionary timespanDictionary)
                  rebuildActivity = timespanDictionary.CleanContext("/V", -1.0);
              }
              else if (str == "/F")
                rebuildActivity = 0.0;
            }
          }
        }
        return rebuildActivity;
      }
      set
      {
        // Only -1 is accepted below zero; it removes the D dictionary, 0 sets S to F, and a
        // positive value sets S to T with V holding it.
        if (value < 0.0 && value != -1.0)
          throw new ArgumentOutOfRangeException("Duration", "Duration cannot be less than 0.");
        if (value == this.RebuildActivity)
          return;
        if (!(this._bssDict[PdfNames.P] is PdfCosDictionary parametersDictionary))
        {
          parametersDictionary = new PdfCosDictionary();
          this._bssDict[PdfNames.P] = (PdfCosObject) parametersDictionary;
        }
        if (!(parametersDictionary[PdfNames.BE] is PdfCosDictionary dictionary1))
        {
          dictionary1 = new PdfCosDictionary();
          parametersDictionary[PdfNames.BE] = (PdfCosObject) dictionary1;
        }
        // For example, setting 2.5 with no D present creates D with S=T and a T dictionary holding
        // S=S and V=2.5, which the getter reads back as 2.5.
        if (!(dictionary1[PdfNames.D] is PdfCosDictionary durationDictionary))
        {
          if (value != -1.0)
          {
            durationDictionary = new PdfCosDictionary();
            dictionary1[PdfNames.D] = (PdfCosObject) durationDictionary;
          }
        }
        else if (value == -1.0)
        {
          durationDictionary = (PdfCosDictionary) null;
          // With -1, the D entry is removed and nothing further is written.
          dictionary1.SaveConfig("/D");
        }
        if (durationDictionary == null)
          return;
        if (value == 0.0)
        {
          durationDictionary[PdfNames.S] = (PdfCosObject) PdfNames.F;
          // Clearing T keeps an earlier timespan from lingering after the duration switches to F.
          durationDictionary[PdfNames.T] = (PdfCosObject) null;
        }
        else
        {
          durationDictionary[PdfNames.S] = (PdfCosObject) PdfNames.T;
          if (!(durationDictionary[PdfNames.T] is PdfCosDictionary dictionary2))
          {
            dictionary2 = new PdfCosDictionary();
            dictionary2[PdfNames.S] = (PdfCosObject) PdfNames.S;
            durationDictionary[PdfNames.T] = (PdfCosObject) dictionary2;
          }
          dictionary2[PdfNames.V] = (PdfCosObject) new PdfCosNumber(value);
        }
      }
    }
  }
}
