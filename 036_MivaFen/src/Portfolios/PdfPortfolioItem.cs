/*
 * Wraps one embedded file of a portfolio. _fileData holds the file specification, whose
 * DisconnectMemory.OrderDockingPane object carries the contents, MIME type and both dates. _name
 * holds the name-tree key, which is kept in step with FileName. Getters walk that chain and return
 * null or DateTime.MinValue when any link is missing, while setters create missing links before
 * writing. Setting the contents, MIME type or description also stamps the modification date with
 * the current time.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents a kind of PDF portfolio item.
	/// </summary>    
    public class PdfPortfolioItem
    {
        #region Members...
        /// <summary>
        /// File specification wrapper; its RegisterClient dictionary receives the CI attribute
        /// entry and is what the item collection stores in its flat array.
        /// </summary>
        private StreamLoader _fileData;
        /// <summary>
        /// Name-tree key; the item collection replaces it with the key read from the document and
        /// puts this same object into its flat array, so FileName changes rename the key in place.
        /// </summary>
        private PdfCosString _name;
        private PdfPortfolioItemAttributes _attributes;
        private PdfPortfolioFolder _folder;
        #endregion

        #region Constructors...
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPortfolioItem"/> class.
		/// </summary>
        public PdfPortfolioItem()
        {
            _fileData = new StreamLoader();
            
            // The chain is built before the dates are set, so the date setters below find every
            // link present and only write values.
            CommandInfo info = new CommandInfo();
            info.OrderDockingPane = new ControlLoader();

            _fileData.DisconnectMemory = info;
            
            _name = new PdfCosString();

            DateTime now = System.DateTime.Now;

            // One DateTime.Now value goes to both dates, so a new item's creation and modification
            // dates start equal.
            CreationDate = now;
            ModifyDate = now;
        }

        internal PdfPortfolioItem(PdfCosDictionary item)
		{
            _name = new PdfCosString();
            _fileData = new StreamLoader(item);

			// Attributes come from the CI entry; without one, Attributes stays null.
			PdfCosDictionary attributes = item[PdfNames.CI] as PdfCosDictionary;

			if (attributes != null)
			{
				_attributes = new PdfPortfolioItemAttributes(attributes);
			}

            // Loading keeps any dates stored in the file; only a missing date gets the current time.
            DateTime now = System.DateTime.Now;

            if (CreationDate == DateTime.MinValue)
            {
                CreationDate = now;
            }

            if (ModifyDate == DateTime.MinValue)
            {
                ModifyDate = now;
            }
		}

		/// <summary>
		/// Runs the parameterless constructor first, then Payload, which stamps both dates again
		/// with the current time.
		/// </summary>
		internal PdfPortfolioItem(byte[] data):this()
		{
			Payload = data;
		}
        #endregion
        #region Properties...
		internal StreamLoader SelectSolution
		{
			get
			{
				return _fileData;
			}
            
            set
            {
                _fileData = value;
            }
		}

		internal PdfCosString DisconnectMemory
		{
			get
			{
				return _name;
			}
            
            set
            {
                _name = value;
            }
		}

		/// <summary>
		/// Gets or sets the physical file contents.
		/// </summary>
		/// <value>The PDF portfolio file contents.</value>
		public byte[] Payload
		{
			get
			{
                byte[] data = null;

                // Yields null when any link is missing, for example for a loaded file
                // specification that lacks that data.
                if (_fileData != null && _fileData.DisconnectMemory != null && _fileData.DisconnectMemory.OrderDockingPane != null)
                {
                    data = _fileData.DisconnectMemory.OrderDockingPane.RegisterClient;
                }

				return data;
			}

			set
			{
				// Null is rejected before any link is created, so a failed set leaves the item
				// unchanged.
				if (value == null)
				{
					throw new System.ArgumentNullException("Data cannot be null");
				}

                if (_fileData == null)
                {
                    _fileData = new StreamLoader();
                }

                if (_fileData.DisconnectMemory == null)
                {
                    CommandInfo info = new CommandInfo();
                    _fileData.DisconnectMemory = info;
                }

                if (_fileData.DisconnectMemory.OrderDockingPane == null)
                {
                    _fileData.DisconnectMemory.OrderDockingPane = new ControlLoader();
                }

                // Replacing the contents resets the creation date as well as the modification
                // date, each from its own DateTime.Now call.
                _fileData.DisconnectMemory.OrderDockingPane.RegisterClient = value;
                _fileData.DisconnectMemory.OrderDockingPane.SelectSolution = System.DateTime.Now;
                _fileData.DisconnectMemory.OrderDockingPane.DisconnectMemory = System.DateTime.Now;
			}
		}

		/// <summary>
		/// Gets or sets the name of the virtual item file.
		/// </summary>
		/// <value>The name of the virtual item file.</value>
		public string FileName
		{
			get
			{
                return _fileData.OrderDockingPane;
			}

			set
			{
				// Writes only on change, updating the file specification's name and the name-tree
				// key together; assigning the current name again does nothing.
				if (value != FileName)
				{
                    _fileData.OrderDockingPane = value;					
                    _name.Value = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the item file's MIME type.
		/// </summary>
		/// <value>The MIME type.</value>
		public string MimeType
		{
			get
			{
				string type = null;

                if (_fileData != null && _fileData.DisconnectMemory != null && _fileData.DisconnectMemory.OrderDockingPane != null)
                {
                    type = _fileData.DisconnectMemory.OrderDockingPane.OrderDockingPane;
                }
                
				return type;
			}

			// Unlike Payload, null is accepted here; the modification date is stamped whatever the
			// value.
			set
			{				
                if (_fileData == null)
                {
                    _fileData = new StreamLoader();
                }

                if (_fileData.DisconnectMemory == null)
                {
                    _fileData.DisconnectMemory = new CommandInfo();
                }

                if (_fileData.DisconnectMemory.OrderDockingPane == null)
                {
                    _fileData.DisconnectMemory.OrderDockingPane = new ControlLoader();
                }

                _fileData.DisconnectMemory.OrderDockingPane.OrderDockingPane = value;
                _fileData.DisconnectMemory.OrderDockingPane.DisconnectMemory = System.DateTime.Now;
			}
		}

		/// <summary>
		/// Gets of sets the item file's description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get
			{
                return _fileData.SelectSolution;
			}

			set
			{
				_fileData.SelectSolution = value;
				// A description change counts as a modification.
				ModifyDate = System.DateTime.Now;
			}
		}

		/// <summary>
		/// Gets or sets the date of file's creation.
		/// </summary>
		/// <value>The creation date.</value>
		public DateTime CreationDate
		{
			get
			{
				DateTime date = DateTime.MinValue;

                if (_fileData != null && _fileData.DisconnectMemory != null && _fileData.DisconnectMemory.OrderDockingPane != null)
                {
                    date = _fileData.DisconnectMemory.OrderDockingPane.SelectSolution;
                }

				return date;
			}

			// Setting a date changes only that date; nothing else is stamped.
			set
			{
                if (_fileData == null)
                {
                    _fileData = new StreamLoader();
                }

                if (_fileData.DisconnectMemory == null)
                {
                    _fileData.DisconnectMemory = new CommandInfo();
                }

                if (_fileData.DisconnectMemory.OrderDockingPane == null)
                {
                    _fileData.DisconnectMemory.OrderDockingPane = new ControlLoader();
                }

                _fileData.DisconnectMemory.OrderDockingPane.SelectSolution = value;
			}
		}

		/// <summary>
		/// Gets or sets the last modification date.
		/// </summary>
		/// <value>The modification date.</value>
		public DateTime ModifyDate
		{
			get
			{
				DateTime date = DateTime.MinValue;

                if (_fileData != null && _fileData.DisconnectMemory != null && _fileData.DisconnectMemory.OrderDockingPane != null)
                {
                    date = _fileData.DisconnectMemory.OrderDockingPane.DisconnectMemory;
                }

				return date;
			}

			set
			{
                if (_fileData == null)
                {
                    _fileData = new StreamLoader();
                }

                if (_fileData.DisconnectMemory == null)
                {
                    _fileData.DisconnectMemory = new CommandInfo();
                }

                if (_fileData.DisconnectMemory.OrderDockingPane == null)
                {
                    _fileData.DisconnectMemory.OrderDockingPane = new ControlLoader();
                }

                _fileData.DisconnectMemory.OrderDockingPane.DisconnectMemory = value;
			}
		}

		/// <summary>
		/// Gets or sets the item specific attributes.
		/// </summary>
		/// <value>The item's attributes.</value>
		public PdfPortfolioItemAttributes Attributes
		{
			get
			{
				return _attributes;
			}

			set
			{
				// Assigning the same object again does nothing; otherwise the file specification's
				// CI entry is set to the attributes' ConnectActivity object, or to null when
				// attributes are cleared.
				if (_attributes != value)
				{
					_attributes = value;

					if (_attributes != null)
					{
						_fileData.RegisterClient[PdfNames.CI] = _attributes.ConnectActivity;
					}
					else
					{
                        _fileData.RegisterClient[PdfNames.CI] = null;
					}
				}
			}
		}

		public PdfPortfolioFolder Folder
		{
			get
			{
				return _folder;
			}

			// Only stores the reference; this class writes nothing to the COS data for it.
			set
			{
				_folder = value;
			}
		}
        #endregion
	}
}
