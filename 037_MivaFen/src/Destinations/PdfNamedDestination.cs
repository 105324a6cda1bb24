/*
 * Models a PDF named destination: a name, held as a COS string or COS name, plus a dictionary
 * whose D entry holds the target destination's array. The public constructors start from an empty
 * dictionary and no target. The internal constructor wraps a dictionary that already exists and
 * builds a page-number or page-direct destination from its D array. Setting Destination writes the
 * target's array back into the dictionary so the two stay in sync.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Destinations
{
	/// <summary>
	/// Represents a named destination.
	/// </summary>
	public class PdfNamedDestination : PdfDestination
	{
        /// <summary>
        /// Backing dictionary; its D entry is kept in step with the destination field by the
        /// Destination setter.
        /// </summary>
        PdfCosDictionary namesDestination;
        PdfCosObject name;
        PdfDestination destination;
        
        /// <summary>
        /// Creates new instance of the PdfNamedDestination class.
        /// </summary>
        public PdfNamedDestination()
        {
            // Clears the default XYZ array the base constructor built, because a named destination
            // reaches its target through the dictionary instead.
            ConnectPath = null;
            // The default name is a newly generated unique identifier, so each instance gets its
            // own name.
            name = new PdfCosString(Guid.NewGuid().ToString("N"));
            namesDestination = new PdfCosDictionaryContainer(); 
            type = PdfDestinationType.NamedDestination;
        }

        /// <summary>
        /// Creates new instance of the PdfNamedDestination class.
        /// </summary>
        /// <param name="name">Name of the named destination.</param>
        public PdfNamedDestination(string name)
        {
            // A name that is null, empty or only whitespace is rejected here, while the Name
            // setter only rejects null or empty.
            if (name == null || name.Trim() == "")
            {
                throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(26608));
            }

            ConnectPath = null;            
            this.name = new PdfCosString(name);
            namesDestination = new PdfCosDictionaryContainer();                                                          
            type = PdfDestinationType.NamedDestination;            
        }

		internal PdfNamedDestination(PdfCosDictionary namesDestination)
		{            
            ConnectPath = null;
			this.namesDestination = namesDestination;
            // A missing or non-array D entry, or an empty array, leaves destination null.
            PdfCosArray destination = namesDestination[PdfNames.D] as PdfCosArray;

            if (destination != null)
            {                
                if (destination.Length > 0)
                {
                    // A number as the first element selects a page-number destination; anything
                    // else, such as a page reference, selects a direct-page destination.
                    if (destination[0] is PdfCosNumber)
                    {
                        this.destination = new PdfPageNumberDestination(destination);
                    }
                    else
                    {
                        this.destination = new PdfPageDirectDestination(destination);
                    }
                }
            }
            
            type = PdfDestinationType.NamedDestination;
		}	             

		internal PdfCosDictionary SelectActivator
		{
			get
			{
                return namesDestination;
			}
		}	
        
        internal PdfCosObject CheckBuilder
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }	
        
        /// <summary>
		/// Gets or sets the name of the named destination.
		/// </summary>
		public string Name
		{
			get
			{
                string resName = "";

				// Names of any COS type other than string or name read back as an empty string.
				switch (name.Type)
				{
					case PdfCosObjectType.String:
						resName = (name as PdfCosString).Value;
						break;
					case PdfCosObjectType.Name:
						resName = (name as PdfCosName).Value;
						break;
				}

				return resName;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(567));
				}

				// The existing COS object is changed in place, so a name read as a COS name stays
				// a COS name.
				switch (name.Type)
				{
					case PdfCosObjectType.String:
						(name as PdfCosString).Value = value;
						break;
					case PdfCosObjectType.Name:
						(name as PdfCosName).Value = value;
						break;
				}
			}
		}

        /// <summary>
        /// Gets or sets the destination.
        /// </summary>
		public PdfDestination Destination
		{
			get
			{
				return destination;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(449308));
				}

                destination = value;
                // Copies the new target's array into the dictionary's D entry, replacing any
                // previous one.
                namesDestination[PdfNames.D] = destination.ConnectPath;
			}
		}	
	}	
}
