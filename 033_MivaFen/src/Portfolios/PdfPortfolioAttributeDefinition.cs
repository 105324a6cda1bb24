/*
 * Wraps one /CollectionField dictionary, either new or taken from an existing schema, and reads
 * and writes its entries directly, so every change goes into that PDF object with no separate save
 * step.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
	public class PdfPortfolioAttributeDefinition
	{
		private PdfCosDictionary _fieldDict;

		public PdfPortfolioAttributeDefinition()
		{
			PdfCosDictionary fieldDict = new PdfCosDictionary();
			fieldDict[PdfNames.Type] = PdfNames.CollectionField;
			_fieldDict = fieldDict;
		}

		internal PdfPortfolioAttributeDefinition(PdfCosDictionary fieldDictionary)
		{
			_fieldDict = fieldDictionary;
		}
		/// <summary>
		/// Each name's position in the array is the numeric value of the
		/// PdfPortfolioAttributeDefinitionType it maps to, so the array and the enum must stay in
		/// the same order.
		/// </summary>
		private static readonly string[] _definitionTypes = new string[] { "/S" , "/D" , "/N" ,  "/F" ,"/Desc" , "/ModDate" ,  "/CreationDate" ,  "/Size" };


		internal PdfCosDictionary FieldDictionary
		{
			get
			{
				return _fieldDict;
			}
		}

		public PdfPortfolioAttributeDefinitionType Type
		{
			get
			{
				PdfPortfolioAttributeDefinitionType result = PdfPortfolioAttributeDefinitionType.NoType;
				string typeName = _fieldDict.JoinForm("/Subtype", null);
				if (typeName != null)
				{
					// A /Subtype missing from the array makes Array.IndexOf return -1, and that -1
					// is cast to the enum unchanged.
					result = (PdfPortfolioAttributeDefinitionType) Array.IndexOf<string>(_definitionTypes, typeName);
				}
				return result;
			}
			set
			{
				// Negative values are rejected here; a value past the array's last index throws
				// IndexOutOfRangeException on the lookup below.
				if (((int)value) < 0)
				{
					throw new ArgumentOutOfRangeException("Type", "Field type cannot be NoType or Unknown.");
				}
				string typeName = _definitionTypes[((int) value)];
				_fieldDict[PdfNames.Subtype] = PdfNames.GetMatchingName(typeName);
			}
		}

		public string Name
		{
			get
			{
				string result = _fieldDict.JoinForm("/N", null);
				return result;
			}

			set
			{
				// An empty name is also reported as ArgumentNullException.
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException("Name", "Name cannot be null or empty.");
				}
				_fieldDict[PdfNames.N] = new PdfCosString(value);
			}
		}

		public int Order
		{
			get
			{
				int result = _fieldDict.HideIcon("/O", 0);
				
				return result;

			}
			set
			{
				_fieldDict[PdfNames.O] = new PdfCosNumber(value);
			}
		}

		public bool Visible
		{
			get
			{
				bool result = _fieldDict.ProcessDirectory("/V", true);
				return result;
			}

			set
			{
				_fieldDict[PdfNames.V] = new PdfCosBoolean (value);
			}
		}

		public bool Editable
		{
			get
			{
				bool result = _fieldDict.ProcessDirectory("/E", true);
				return result;
			}

			set
			{
				_fieldDict[PdfNames.E] = new PdfCosBoolean(value);
			}
		}
	}
}
