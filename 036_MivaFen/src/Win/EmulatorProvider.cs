/*
 * Mutable record of integer, flag, AddinSettings and ResourceResolver values, which
 * ConditionAttribute groups into arrays. Every value is exposed through a plain getter and setter
 * pair with no checks or side effects.
 */
namespace MivaFen.Win
{
    internal class EmulatorProvider
    {
        /// <summary>
        /// Backing fields map one-to-one onto the properties below, in the same order.
        /// </summary>
        private int _position;
        private AddinSettings _geometry;
        private AddinSettings _variant;
        private bool _tag;
        private bool _margin;
        private int _code;
        private ResourceResolver _node;
        private int _key;
        private int _lookup;
        private int _value;
        private int _length;

        /// <summary>
        /// Only ExtractConfig and NavigateMemory get explicit starting values, -1 and
        /// ResourceResolver.BE. Every other field keeps its type's default, so the integers start
        /// at zero and both flags at false.
        /// </summary>
        internal EmulatorProvider()
        {
            _code = -1;
            _node = ResourceResolver.BE;
        }

        internal int PublishDatabase
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        internal AddinSettings SaveTreeNode
        {
            get
            {
                return _geometry;
            }
            set
            {
                _geometry = value;
            }
        }

        internal AddinSettings ShowStore
        {
            get
            {
                return _variant;
            }
            set
            {
                _variant = value;
            }
        }

        /// <summary>
        /// Both flags are independent booleans; nothing here keeps them consistent with each other
        /// or with the integer values.
        /// </summary>
        internal bool DisconnectView
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }

        internal bool DisconnectClient
        {
            get
            {
                return _margin;
            }
            set
            {
                _margin = value;
            }
        }

        /// <summary>
        /// Reads -1 until some caller assigns it, unlike the other integers here, which read zero.
        /// </summary>
        internal int ExtractConfig
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
            }
        }

        /// <summary>
        /// Reads ResourceResolver.BE until reassigned; setting it changes no other field.
        /// </summary>
        internal ResourceResolver NavigateMemory
        {
            get
            {
                return _node;
            }
            set
            {
                _node = value;
            }
        }

        internal int IncreaseControl
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }

        internal int OrderOptions
        {
            get
            {
                return _lookup;
            }
            set
            {
                _lookup = value;
            }
        }

        internal int ListFile
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        internal int ResolveConfig
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value;
            }
        }

    }
}
