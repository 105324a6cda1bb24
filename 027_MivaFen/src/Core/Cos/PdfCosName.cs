/*
 * Holds a name string that must be non-empty and start with a fixed prefix, checked on every
 * assignment including construction. It compares, hashes and copies by that string, and its output
 * passes the value through ComponentTable.ListPage, a step that subclasses may replace.
 */
using System;

namespace MivaFen.Core.Cos
{
	//PUBLIC CLASS FD25EA98-8F14-462c-9C7D-8B1A6A93C173
	public class PdfCosName : PdfCosObject
	{
		//PROTECTED FIELD 338CE9B8-537C-48dd-9CE9-58F8D8C151E9
		protected string value;

		//CONSTRUCTOR 056A7CDF-7D8C-4577-BD36-B189D600D3F7
		public PdfCosName() : base()
		{
			nodeHandle = PdfCosObjectType.Name;
		}

		//CONSTRUCTOR B802616E-D973-470c-8CE6-0278A677ECAD
		public PdfCosName(string value):this()
		{
			// Assigning through the property rather than the field makes constructed names pass
			// the same checks as later assignments.
			Value =value;
		}

		//PROPERTY EB0F9D34-B151-4bb7-A91E-49F247F57999
		public string Value
		{
			get { return value; }
			set 
			{
				if(value == null || value.Length == 0)
				{
					throw new ArgumentNullException(Mono.ClientSettings.CloneDirectory(137831));
				}

				// An empty or null name raises ArgumentNullException above, and one without the
				// required prefix raises ArgumentException here; in both cases the previous value
				// is kept.
				if(!value.StartsWith(Mono.ClientSettings.CloneDirectory(131)))
				{
					throw new ArgumentException(Mono.ClientSettings.CloneDirectory(622034));
				}

				this.value = value; 
				AllocateDialog();
			}
		}

		//METHOD 222BA946-7F2A-4a23-94F0-5B9597AD73A4
		public override string ToString()
		{
			return value;
		}

        //METHOD 27937C58-E51C-43b5-983F-84F4E5312F5A
        internal override void OpenMenuItem(Mono.FunctionContext syncObjectHandle, long firstNode)
        {
            Mono.BookmarkInvoker.CloneDirectory(syncObjectHandle.SelectTreeNode, Mono.ComponentTable.ListPage(value, true));
        }

		//METHOD AE1923B0-F594-4fe2-8EAE-A954DE9272E9
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosName name = objectToMatch as PdfCosName;

			if(name == null)
			{ 
				return false;
			}

			return name.Value == Value;
		}

		//METHOD ACF69B17-6BB3-44cc-9DE8-429874F14215
		internal override PdfCosObject ResolveDisk()
		{
			// Builds a fresh PdfCosName through the checking constructor; called on a subclass
			// such as FormSettings or ContextFactory, it still returns the base type, so the copy
			// uses the base OpenMenuItem.
			return new PdfCosName(value);
		}

        //METHOD 8BC798AD-2FBF-49d8-9E32-B0F4BE8E5552
        public override bool Equals(object obj)
        {
            PdfCosName castObj = obj as PdfCosName;
            if (castObj == null)
            {
                return false;
            }
            else
            {
                return value.CompareTo(castObj.Value) == 0;
            }
       }

        //METHOD CD0E8F3C-4117-47d7-9471-940DD2B14BC1
        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
