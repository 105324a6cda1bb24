/*
 * Declares storage only, for a class derived from MenuStack: mostly static fields in repeating
 * groups of a string-keyed integer dictionary, an integer array and a jagged byte array, plus
 * three per-object fields. No field has an initializer, so each holds null until assigned.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Render.Mono {
    internal partial class TeltanexType : MenuStack {
        /// <summary>
        /// Static fields are shared by every TeltanexType instance and every thread that uses the
        /// class, so any change made through one object is seen by all of them.
        /// </summary>
        static  Dictionary<  string,   int > currentContainer ;
        /// <summary>
        /// Nothing here creates these collections, so indexing one before assignment throws
        /// NullReferenceException.
        /// </summary>
        static  int [] rootMessage;
        static  byte [] [] namesAvailable;
        static  Dictionary<  string,   int > firstPath ;
        static  int [] uriHandle;
        static  byte [] [] handlerLength;
        static  Dictionary<  string,   int > parentQuery ;
        static  int [] keywordsHandle;
        static  byte [] [] versionID;
        static  Dictionary<  string,   int > nextQuery ;
        static  int [] messageAvailable;
        static  byte [] [] firstManager;
        /// <summary>
        /// This is the only jagged string array. Each inner array is its own object, can have its
        /// own length and stays null until set.
        /// </summary>
        static  string [] [] colorPosition;
         /// <summary>
         /// Unlike the static fields, this field and the next two belong to each instance, so
         /// separate TeltanexType objects don't share them.
         /// </summary>
         Dictionary<  string,   int > parentValues ;
         byte [] [] lineHeader;
          /// <summary>
          /// The element type comes from the imported Otf fonts namespace.
          /// </summary>
          OtfEncodingRecordTable  [] keywordsToken;
        static  Dictionary<  string,   int > versionAvailable ;
        static  int [] urlID;
        static  byte [] [] filterLength;
        static  Dictionary<  string,   int > rootSession ;
        static  int [] rootOptions;
        static  byte [] [] lastCategory;
        static  Dictionary<  string,   int > fontHeader ;
        static  int [] syncObjectEnabled;
        static  byte [] [] dataAvailable;
        static  Dictionary<  string,   int > firstVariable ;
        static  int [] variableHandle;
        static  byte [] [] querySet;
        static  Dictionary<  string,   int > valuesPosition ;
        static  int [] wrapperToken;
        static  byte [] [] windowEnabled;
        static  Dictionary<  string,   int > propStoreHeader ;
        static  int [] currentFont;
        static  byte [] [] addressLength;
        static  Dictionary<  string,   int > activeAddress ;
        static  int [] idCache;
        static  byte [] [] handlerToken;
        static  Dictionary<  string,   int > childOutput ;
        static  int [] windowHeader;
        static  byte [] [] versionCollection;
        static  Dictionary<  string,   int > parentName ;
        static  int [] generatorPosition;
        static  byte [] [] fontLength;
        /// <summary>
        /// The last group keeps the same dictionary, integer array and byte array pattern.
        /// </summary>
        static  Dictionary<  string,   int > reasonID ;
        static  int [] userDataEnabled;
        static  byte [] [] wrapperHeader;
    }
}
