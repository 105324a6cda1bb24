/*
 * Exposes a PDF output intent dictionary as typed properties, reading and writing its entries
 * directly so the dictionary stays the single store. The public constructor first delegates to the
 * internal one with a new dictionary container, then sets the type entry and a default condition
 * identifier. The internal constructor wraps an existing dictionary and, when a destination
 * profile dictionary is present, resolves it once into a cached ICC color space. Only
 * DestinationOutputProfile keeps separate state, and its setter updates the cache and the
 * dictionary together.
 */
using System;

using MivaFen.Win;

namespace MivaFen
{
  /// <summary>
  /// Provides characterization of the target output device.
  /// </summary>
  public class PdfOutputIntent
  {
    private MivaFen.Core.Cos.PdfCosDictionary _dictionary;
    private MivaFen.Graphics.PdfIccColorSpace _destinationProfile;

    /// <summary>
    /// Initializes a new instance of the <see cref="MivaFen.PdfOutputIntent"/> class.
    /// </summary>
    public PdfOutputIntent() : this(new MivaFen.Core.Cos.PdfCosDictionaryContainer()) { 
        // The chained constructor has already assigned _dictionary by this point, so writing to it
        // here is valid.
        _dictionary[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.OutputIntent;
        
        // This must be a non-empty value, because the OutputConditionIdentifier setter throws on
        // null or empty and would make the constructor fail.
        this.OutputConditionIdentifier = ActivatorEditor.ConnectActivity(1526);
    }

    internal PdfOutputIntent(MivaFen.Core.Cos.PdfCosDictionary dictionary)
    {
      _dictionary = dictionary;

      MivaFen.Core.Cos.PdfCosDictionary iccProfileDictionary = _dictionary[MivaFen.Core.PdfNames.DestOutputProfile] as MivaFen.Core.Cos.PdfCosDictionary;

      if (iccProfileDictionary != null)
      {
          // The profile dictionary is wrapped as a two-element array, ICCBased name then profile,
          // so that it can go through the generic color-space factory.
          MivaFen.Core.Cos.PdfCosArray iccRootDictionary = new MivaFen.Core.Cos.PdfCosArray();
          iccRootDictionary.Add(MivaFen.Core.PdfNames.ICCBased);
          iccRootDictionary.Add(iccProfileDictionary);

          // If the factory returns a color space that is not ICC-based, the cast yields null and
          // the profile stays unset.
          _destinationProfile = MivaFen.Graphics.PdfColorSpace.CreateFromCosColorSpace(iccRootDictionary, PdfDocumentPermission.All) as MivaFen.Graphics.PdfIccColorSpace;
      }
    }

    internal Core.Cos.PdfCosDictionary RegisterClient
    {
        get { return _dictionary; }
        set { _dictionary = value; }
    }

    /// <summary>
    /// Gets or sets the type of the output intent.
    /// </summary>
    public PdfOutputIntentType Type
    {
        get
        {
            PdfOutputIntentType type = PdfOutputIntentType.Unknown;

            // A missing entry is read with an empty-string fallback, so it matches neither
            // comparison and the getter returns Unknown.
            string standard = _dictionary.ClearEditor(ActivatorEditor.ConnectActivity(1222), "");

            if (standard == ActivatorEditor.ConnectActivity(1227))
            {
                type = PdfOutputIntentType.PdfX;
            }
            else if (standard == ActivatorEditor.ConnectActivity(1246))
            {
                type = PdfOutputIntentType.PdfA1;
            }
            return type;
        }
        set
        {
            // Unknown cannot be written back, so the setter rejects it before anything in the
            // dictionary changes.
            if (value == PdfOutputIntentType.Unknown)
            {
                throw (new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(1267), ActivatorEditor.ConnectActivity(1276)));
            }
            switch (value)
            {
                case PdfOutputIntentType.PdfX:
                    _dictionary[MivaFen.Core.PdfNames.S] = MivaFen.Core.PdfNames.GTS_PDFX;
                    break;
                case PdfOutputIntentType.PdfA1:
                    _dictionary[MivaFen.Core.PdfNames.S] = MivaFen.Core.PdfNames.GTS_PDFA1;
                    break;
            }
        }
    }

    /// <summary>
    /// Gets or sets human readable version of the output intent.
    /// </summary>
    public String OutputCondition
    {
      get
      {
        return _dictionary.ClearEditor(ActivatorEditor.ConnectActivity(1351), null);
      }
      set
      {
        if (value == null)
          _dictionary[MivaFen.Core.PdfNames.OutputCondition] = null;
        else
          _dictionary[MivaFen.Core.PdfNames.OutputCondition] = new MivaFen.Core.Cos.PdfCosString(value);
      }
    }
    /// <summary>
    /// Gets or sets the identifier of the target output condition.
    /// </summary>
    public String OutputConditionIdentifier
    {
      get
      {
        return _dictionary.ClearEditor(ActivatorEditor.ConnectActivity(1384), null);
      }
      set
      {
          // An empty string is rejected with ArgumentNullException as well, so this entry can
          // never be set blank or removed through the property.
          if (String.IsNullOrEmpty(value))
          {
              throw new ArgumentNullException(ActivatorEditor.ConnectActivity(1437));
          }

          _dictionary[MivaFen.Core.PdfNames.OutputConditionIdentifier] = new MivaFen.Core.Cos.PdfCosString(value);
      }
    }
    /// <summary>
    /// Gets or sets the name of the identifier within the external registry.
    /// </summary>
    public String RegistryName
    {
      get
      {
        return _dictionary.ClearEditor(ActivatorEditor.ConnectActivity(1488), null);
      }
      set
      {
        if (value == null)
          _dictionary[MivaFen.Core.PdfNames.RegistryName] = null;
        else
          _dictionary[MivaFen.Core.PdfNames.RegistryName] = new MivaFen.Core.Cos.PdfCosString(value);
      }
    }

    /// <summary>
    /// Gets or sets additional information about the intended target.
    /// </summary>
    public String Info
    {
      get
      {
        return _dictionary.ClearEditor(ActivatorEditor.ConnectActivity(1515), null);
      }
      set
      {
        if (value == null)
          _dictionary[MivaFen.Core.PdfNames.Info] = null;
        else
          _dictionary[MivaFen.Core.PdfNames.Info] = new MivaFen.Core.Cos.PdfCosString(value);
      }
    }
    /// <summary>
    /// Gets or sets the destination characterization
    /// </summary>
    public MivaFen.Graphics.PdfIccColorSpace DestinationOutputProfile
    {
      get
      {
          return _destinationProfile;
      }
      set 
      {
        // The cache is updated first, so the getter returns the new value even though the profile
        // is not read back from the dictionary.
        _destinationProfile = value;
        if (_destinationProfile == null)
          _dictionary[MivaFen.Core.PdfNames.DestOutputProfile] = null;
        else
          _dictionary[MivaFen.Core.PdfNames.DestOutputProfile] = _destinationProfile.AttachStream[1];
      }
    }
  }
}
