namespace MivaFen.Inspector {
    using System;
    
    
    /// <summary>
    /// Hash attributes.
    /// </summary>
    internal class MenuItemAttributeAspectDesigner {
        
        /// <summary>
        /// Hash type.
        /// </summary>
        private readonly PartitionEventArgsAspectDesigner hashType;
        
        /// <summary>
        /// Hash title.
        /// </summary>
        private string title;
        
        /// <summary>
        /// Hash salt.
        /// </summary>
        private ushort salt;
        
        /// <summary>
        /// Hash DateTime.
        /// </summary>
        private System.DateTime dateTime;
        
        /// <summary>
        /// Hash count.
        /// </summary>
        private byte count;
        
        /// <summary>
        /// Hash server count.
        /// </summary>
        private byte serverCount;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemAttributeAspectDesigner"/> class.
        /// </summary>
        public MenuItemAttributeAspectDesigner(PartitionEventArgsAspectDesigner hashType) {
            // The title starts out empty rather than null.
            this.title = string.Empty;
            this.hashType = hashType;
            // Every instance gets a fresh random salt, so equal settings give different hashes
            // unless apw is set explicitly afterwards.
            using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider()) {
                byte[] saltBytes = new byte[PaneScopeAspectDesigner.HideSolution(2955907)];
                rng.GetBytes(saltBytes);
                // The first random byte is shifted into the high part and the second fills the low
                // part, so the salt can be any ushort.
                this.apw = ((ushort)(((((int)(saltBytes[PaneScopeAspectDesigner.HideSolution(2955911)])) 
                                << PaneScopeAspectDesigner.HideSolution(2955915)) 
                                + saltBytes[PaneScopeAspectDesigner.HideSolution(2955919)])));
            }
        }
        
        /// <summary>
        /// Gets hash type.
        /// </summary>
        public PartitionEventArgsAspectDesigner apu {
            // The hash type's byte value selects MD5 or SHA256 when hashing; any other value makes
            // hashing throw. It is set only in the constructor.
            get {
                return this.hashType;
            }
        }
        
        /// <summary>
        /// Gets or sets hash title.
        /// </summary>
        public string apv {
            get {
                return this.title;
            }
            set {
                this.title = value;
            }
        }
        
        /// <summary>
        /// Gets or sets hash salt.
        /// </summary>
        public ushort apw {
            get {
                return this.salt;
            }
            set {
                this.salt = value;
            }
        }
        
        /// <summary>
        /// Gets or sets hash DateTime.
        /// </summary>
        public System.DateTime apx {
            // This value is stored but is not included in the hashed input.
            get {
                return this.dateTime;
            }
            set {
                this.dateTime = value;
            }
        }
        
        /// <summary>
        /// Gets or sets hash count.
        /// </summary>
        public byte apy {
            get {
                return this.count;
            }
            set {
                this.count = value;
            }
        }
        
        /// <summary>
        /// Gets or sets hash server count.
        /// </summary>
        public byte apz {
            get {
                return this.serverCount;
            }
            set {
                this.serverCount = value;
            }
        }
    }
}
