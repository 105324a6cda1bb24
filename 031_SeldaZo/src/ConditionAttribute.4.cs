/*
 * Two private static factories each build a new ConditionAttribute from literal data and return
 * it. Each one sets TestAssembly from EditorTable.CloneMenu, turns RegisterQueue on, adds the same
 * two ConditionSet entries to ProcessBuilder, turns a table of ushort triples into
 * EmulatorCollection entries on JoinReference, and appends extra ushorts to OpenAddin. In every
 * triple the middle value is packed: its bits above the lowest two (value >> 2) and its lowest two
 * bits (value & 3, cast to Toolbox) become separate constructor arguments. DeleteBookmark fills a
 * smaller table and links a freshly built GenerateComponent result through LoadDomain, so each of
 * its calls also runs GenerateComponent.
 */
using System.Collections.Generic;

namespace SeldaZo
{
  internal partial class ConditionAttribute
  {
    /// <summary>
    /// Builds the larger of the two ConditionAttribute objects. It keeps no cached copy, so every
    /// call allocates a new instance and repeats the whole table expansion below. DeleteBookmark
    /// calls it once per call to fill LoadDomain. Any code that needs this object several times
    /// gets separate, independent copies unless it stores the first result itself.
    /// </summary>
    private static ConditionAttribute GenerateComponent()
    {
      // A fresh instance per call means the ProcessBuilder, JoinReference and OpenAddin
      // collections filled below belong only to this result. Nothing added here is shared with
      // other instances, including the one DeleteBookmark builds around it.
      ConditionAttribute conditionAttribute = new ConditionAttribute();
      // The argument 1552 is passed straight through to EditorTable.CloneMenu and is not used
      // anywhere else in this method. DeleteBookmark makes the same kind of call with 1571, so the
      // two factories differ here only in this literal.
      conditionAttribute.TestAssembly = EditorTable.CloneMenu(1552);
      // Both factories set this flag to true before they fill any collections. Setting it does not
      // depend on the table contents below.
      conditionAttribute.RegisterQueue = true;
      // The same two ConditionSet entries, with the same arguments in the same order, are added in
      // DeleteBookmark. If one pair changes, the other factory still holds the old values unless
      // it is edited too. The order of Add calls fixes their positions in ProcessBuilder: this
      // entry goes first, the one with 41280 and 65278 second.
      conditionAttribute.ProcessBuilder.Add(new ConditionSet((ushort) 1, (ushort) 0, (ushort) 128));
      // The second ConditionSet spans 41280 to 65278. Apart from the first row (32), every
      // first-column value in the table below falls inside that span: the table starts at 41280
      // and its last row starts at 63958.
      conditionAttribute.ProcessBuilder.Add(new ConditionSet((ushort) 2, (ushort) 41280, (ushort) 65278));
      // Each row is one triple: column 0 is passed through unchanged, column 1 is a packed value
      // split by the loop, and column 2 is passed through unchanged. Rows are listed with column 0
      // rising, and the loop keeps that order in JoinReference. A row whose column 1 is 0 yields 0
      // for both split parts, because 0 >> 2 and 0 & 3 are both 0.
      ushort[,] numArray = new ushort[,]
      {
        {
          (ushort) 32,
          (ushort) 377,
          (ushort) 13648
        },
        {
          (ushort) 41280,
          (ushort) 97,
          (ushort) 99
        },
        {
          (ushort) 41305,
          (ushort) 13,
          (ushort) 13743
        },
        {
          (ushort) 41309,
          (ushort) 133,
          (ushort) 128
        },
        {
          (ushort) 41377,
          (ushort) 337,
          (ushort) 162
        },
        {
          (ushort) 41462,
          (ushort) 6,
          (ushort) 0
        },
        {
          (ushort) 41464,
          (ushort) 25,
          (ushort) 249
        },
        {
          (ushort) 41536,
          (ushort) 249,
          (ushort) 256
        },
        {
          (ushort) 41633,
          (ushort) 373,
          (ushort) 319
        },
        {
          (ushort) 41792,
          (ushort) 249,
          (ushort) 413
        },
        {
          (ushort) 41889,
          (ushort) 105,
          (ushort) 476
        },
        {
          (ushort) 41917,
          (ushort) 9,
          (ushort) 503
        },
        {
          (ushort) 42048,
          (ushort) 249,
          (ushort) 595
        },
        {
          (ushort) 42145,
          (ushort) 373,
          (ushort) 658
        },
        {
          (ushort) 42304,
          (ushort) 249,
          (ushort) 752
        },
        {
          (ushort) 42401,
          (ushort) 373,
          (ushort) 815
        },
        {
          (ushort) 42560,
          (ushort) 249,
          (ushort) 909
        },
        {
          (ushort) 42657,
          (ushort) 373,
          (ushort) 972
        },
        {
          (ushort) 42816,
          (ushort) 249,
          (ushort) 1066
        },
        {
          (ushort) 42913,
          (ushort) 373,
          (ushort) 1129
        },
        {
          (ushort) 43072,
          (ushort) 249,
          (ushort) 1223
        },
        {
          (ushort) 43169,
          (ushort) 373,
          (ushort) 1286
        },
        {
          (ushort) 43328,
          (ushort) 249,
          (ushort) 1380
        },
        {
          (ushort) 43425,
          (ushort) 373,
          (ushort) 1443
        },
        {
          (ushort) 43584,
          (ushort) 249,
          (ushort) 1537
        },
        {
          (ushort) 43681,
          (ushort) 373,
          (ushort) 1600
        },
        {
          (ushort) 43840,
          (ushort) 249,
          (ushort) 1694
        },
        {
          (ushort) 43937,
          (ushort) 373,
          (ushort) 1757
        },
        {
          (ushort) 44096,
          (ushort) 249,
          (ushort) 1851
        },
        {
          (ushort) 44193,
          (ushort) 369,
          (ushort) 1914
        },
        {
          (ushort) 44286,
          (ushort) 0,
          (ushort) 2431
        },
        {
          (ushort) 44352,
          (ushort) 249,
          (ushort) 2007
        },
        {
          (ushort) 44449,
          (ushort) 373,
          (ushort) 2070
        },
        {
          (ushort) 44608,
          (ushort) 249,
          (ushort) 2164
        },
        {
          (ushort) 44705,
          (ushort) 373,
          (ushort) 2227
        },
        {
          (ushort) 44864,
          (ushort) 249,
          (ushort) 2321
        },
        {
          (ushort) 44961,
          (ushort) 185,
          (ushort) 2384
        },
        {
          (ushort) 45008,
          (ushort) 185,
          (ushort) 2432
        },
        {
          (ushort) 45120,
          (ushort) 249,
          (ushort) 2479
        },
        {
          (ushort) 45217,
          (ushort) 373,
          (ushort) 2542
        },
        {
          (ushort) 45376,
          (ushort) 249,
          (ushort) 2636
        },
        {
          (ushort) 45473,
          (ushort) 373,
          (ushort) 2699
        },
        {
          (ushort) 45632,
          (ushort) 249,
          (ushort) 2793
        },
        {
          (ushort) 45729,
          (ushort) 373,
          (ushort) 2856
        },
        {
          (ushort) 45888,
          (ushort) 249,
          (ushort) 2950
        },
        {
          (ushort) 45985,
          (ushort) 373,
          (ushort) 3013
        },
        {
          (ushort) 46144,
          (ushort) 249,
          (ushort) 3107
        },
        {
          (ushort) 46241,
          (ushort) 373,
          (ushort) 3170
        },
        {
          (ushort) 46400,
          (ushort) 249,
          (ushort) 3264
        },
        {
          (ushort) 46497,
          (ushort) 373,
          (ushort) 3327
        },
        {
          (ushort) 46656,
          (ushort) 249,
          (ushort) 3421
        },
        {
          (ushort) 46753,
          (ushort) 373,
          (ushort) 3484
        },
        {
          (ushort) 46912,
          (ushort) 249,
          (ushort) 3578
        },
        {
          (ushort) 47009,
          (ushort) 373,
          (ushort) 3641
        },
        {
          (ushort) 47168,
          (ushort) 249,
          (ushort) 3735
        },
        {
          (ushort) 47265,
          (ushort) 373,
          (ushort) 3798
        },
        {
          (ushort) 47424,
          (ushort) 249,
          (ushort) 3892
        },
        {
          (ushort) 47521,
          (ushort) 373,
          (ushort) 3955
        },
        {
          (ushort) 47680,
          (ushort) 249,
          (ushort) 4049
        },
        {
          (ushort) 47777,
          (ushort) 373,
          (ushort) 4112
        },
        {
          (ushort) 47936,
          (ushort) 249,
          (ushort) 4206
        },
        {
          (ushort) 48033,
          (ushort) 153,
          (ushort) 4269
        },
        {
          (ushort) 48072,
          (ushort) 217,
          (ushort) 4309
        },
        {
          (ushort) 48192,
          (ushort) 249,
          (ushort) 4364
        },
        {
          (ushort) 48289,
          (ushort) 373,
          (ushort) 4427
        },
        {
          (ushort) 48448,
          (ushort) 249,
          (ushort) 4521
        },
        {
          (ushort) 48545,
          (ushort) 373,
          (ushort) 4584
        },
        {
          (ushort) 48704,
          (ushort) 69,
          (ushort) 4678
        },
        {
          (ushort) 48722,
          (ushort) 0,
          (ushort) 4308
        },
        {
          (ushort) 48723,
          (ushort) 173,
          (ushort) 4696
        },
        {
          (ushort) 48801,
          (ushort) 373,
          (ushort) 4740
        },
        {
          (ushort) 48960,
          (ushort) 249,
          (ushort) 4834
        },
        {
          (ushort) 49057,
          (ushort) 373,
          (ushort) 4897
        },
        {
          (ushort) 49216,
          (ushort) 249,
          (ushort) 4991
        },
        {
          (ushort) 49313,
          (ushort) 373,
          (ushort) 5054
        },
        {
          (ushort) 49472,
          (ushort) 249,
          (ushort) 5148
        },
        {
          (ushort) 49569,
          (ushort) 37,
          (ushort) 5211
        },
        {
          (ushort) 49579,
          (ushort) 333,
          (ushort) 5222
        },
        {
          (ushort) 49728,
          (ushort) 249,
          (ushort) 5306
        },
        {
          (ushort) 49825,
          (ushort) 165,
          (ushort) 5369
        },
        {
          (ushort) 49867,
          (ushort) 0,
          (ushort) 5221
        },
        {
          (ushort) 49868,
          (ushort) 201,
          (ushort) 5411
        },
        {
          (ushort) 49984,
          (ushort) 129,
          (ushort) 5462
        },
        {
          (ushort) 50017,
          (ushort) 117,
          (ushort) 5496
        },
        {
          (ushort) 50081,
          (ushort) 93,
          (ushort) 5526
        },
        {
          (ushort) 50105,
          (ushort) 6,
          (ushort) 2
        },
        {
          (ushort) 50107,
          (ushort) 269,
          (ushort) 5552
        },
        {
          (ushort) 50240,
          (ushort) 85,
          (ushort) 5620
        },
        {
          (ushort) 50262,
          (ushort) 0,
          (ushort) 5495
        },
        {
          (ushort) 50263,
          (ushort) 157,
          (ushort) 5642
        },
        {
          (ushort) 50337,
          (ushort) 373,
          (ushort) 5682
        },
        {
          (ushort) 50496,
          (ushort) 249,
          (ushort) 5776
        },
        {
          (ushort) 50593,
          (ushort) 373,
          (ushort) 5839
        },
        {
          (ushort) 50752,
          (ushort) 249,
          (ushort) 5933
        },
        {
          (ushort) 50849,
          (ushort) 117,
          (ushort) 506
        },
        {
          (ushort) 50879,
          (ushort) 97,
          (ushort) 537
        },
        {
          (ushort) 50904,
          (ushort) 25,
          (ushort) 13747
        },
        {
          (ushort) 50911,
          (ushort) 0,
          (ushort) 6036
        },
        {
          (ushort) 50912,
          (ushort) 121,
          (ushort) 13754
        },
        {
          (ushort) 51008,
          (ushort) 249,
          (ushort) 13785
        },
        {
          (ushort) 51105,
          (ushort) 373,
          (ushort) 13848
        },
        {
          (ushort) 51264,
          (ushort) 249,
          (ushort) 13942
        },
        {
          (ushort) 51361,
          (ushort) 201,
          (ushort) 14005
        },
        {
          (ushort) 51520,
          (ushort) 37,
          (ushort) 5996
        },
        {
          (ushort) 51530,
          (ushort) 0,
          (ushort) 628
        },
        {
          (ushort) 51531,
          (ushort) 129,
          (ushort) 6006
        },
        {
          (ushort) 51564,
          (ushort) 73,
          (ushort) 6040
        },
        {
          (ushort) 51617,
          (ushort) 113,
          (ushort) 6059
        },
        {
          (ushort) 51646,
          (ushort) 0,
          (ushort) 6039
        },
        {
          (ushort) 51647,
          (ushort) 181,
          (ushort) 6088
        },
        {
          (ushort) 51693,
          (ushort) 69,
          (ushort) 6135
        },
        {
          (ushort) 51776,
          (ushort) 249,
          (ushort) 6153
        },
        {
          (ushort) 51873,
          (ushort) 341,
          (ushort) 6216
        },
        {
          (ushort) 51959,
          (ushort) 0,
          (ushort) 6134
        },
        {
          (ushort) 51960,
          (ushort) 25,
          (ushort) 6302
        },
        {
          (ushort) 52032,
          (ushort) 249,
          (ushort) 6309
        },
        {
          (ushort) 52129,
          (ushort) 373,
          (ushort) 6372
        },
        {
          (ushort) 52288,
          (ushort) 249,
          (ushort) 6466
        },
        {
          (ushort) 52385,
          (ushort) 373,
          (ushort) 6529
        },
        {
          (ushort) 52544,
          (ushort) 249,
          (ushort) 6623
        },
        {
          (ushort) 52641,
          (ushort) 373,
          (ushort) 6686
        },
        {
          (ushort) 52800,
          (ushort) 249,
          (ushort) 6780
        },
        {
          (ushort) 52897,
          (ushort) 373,
          (ushort) 6843
        },
        {
          (ushort) 53056,
          (ushort) 249,
          (ushort) 6937
        },
        {
          (ushort) 53153,
          (ushort) 373,
          (ushort) 7000
        },
        {
          (ushort) 53312,
          (ushort) 249,
          (ushort) 7094
        },
        {
          (ushort) 53409,
          (ushort) 373,
          (ushort) 7157
        },
        {
          (ushort) 53568,
          (ushort) 249,
          (ushort) 7251
        },
        {
          (ushort) 53665,
          (ushort) 373,
          (ushort) 7314
        },
        {
          (ushort) 53824,
          (ushort) 249,
          (ushort) 7408
        },
        {
          (ushort) 53921,
          (ushort) 373,
          (ushort) 7471
        },
        {
          (ushort) 54080,
          (ushort) 249,
          (ushort) 7565
        },
        {
          (ushort) 54177,
          (ushort) 373,
          (ushort) 7628
        },
        {
          (ushort) 54336,
          (ushort) 249,
          (ushort) 7722
        },
        {
          (ushort) 54433,
          (ushort) 373,
          (ushort) 7785
        },
        {
          (ushort) 54592,
          (ushort) 249,
          (ushort) 7879
        },
        {
          (ushort) 54689,
          (ushort) 373,
          (ushort) 7942
        },
        {
          (ushort) 54848,
          (ushort) 249,
          (ushort) 8036
        },
        {
          (ushort) 54945,
          (ushort) 169,
          (ushort) 8099
        },
        {
          (ushort) 54988,
          (ushort) 0,
          (ushort) 8788
        },
        {
          (ushort) 54989,
          (ushort) 197,
          (ushort) 8143
        },
        {
          (ushort) 55104,
          (ushort) 229,
          (ushort) 8193
        },
        {
          (ushort) 55162,
          (ushort) 0,
          (ushort) 8889
        },
        {
          (ushort) 55163,
          (ushort) 13,
          (ushort) 8251
        },
        {
          (ushort) 55201,
          (ushort) 373,
          (ushort) 8255
        },
        {
          (ushort) 55360,
          (ushort) 249,
          (ushort) 8349
        },
        {
          (ushort) 55457,
          (ushort) 373,
          (ushort) 8412
        },
        {
          (ushort) 55616,
          (ushort) 249,
          (ushort) 8506
        },
        {
          (ushort) 55713,
          (ushort) 373,
          (ushort) 8569
        },
        {
          (ushort) 55872,
          (ushort) 249,
          (ushort) 8663
        },
        {
          (ushort) 55969,
          (ushort) 245,
          (ushort) 8726
        },
        {
          (ushort) 56031,
          (ushort) 0,
          (ushort) 8142
        },
        {
          (ushort) 56032,
          (ushort) 121,
          (ushort) 8789
        },
        {
          (ushort) 56128,
          (ushort) 249,
          (ushort) 8820
        },
        {
          (ushort) 56225,
          (ushort) 21,
          (ushort) 8883
        },
        {
          (ushort) 56231,
          (ushort) 349,
          (ushort) 8890
        },
        {
          (ushort) 56384,
          (ushort) 249,
          (ushort) 8978
        },
        {
          (ushort) 56481,
          (ushort) 373,
          (ushort) 9041
        },
        {
          (ushort) 56640,
          (ushort) 249,
          (ushort) 9135
        },
        {
          (ushort) 56737,
          (ushort) 361,
          (ushort) 9198
        },
        {
          (ushort) 56828,
          (ushort) 0,
          (ushort) 9089
        },
        {
          (ushort) 56829,
          (ushort) 5,
          (ushort) 9289
        },
        {
          (ushort) 56896,
          (ushort) 249,
          (ushort) 9291
        },
        {
          (ushort) 56993,
          (ushort) 373,
          (ushort) 9354
        },
        {
          (ushort) 57152,
          (ushort) 249,
          (ushort) 9448
        },
        {
          (ushort) 57249,
          (ushort) 373,
          (ushort) 9511
        },
        {
          (ushort) 57408,
          (ushort) 249,
          (ushort) 9605
        },
        {
          (ushort) 57505,
          (ushort) 373,
          (ushort) 9668
        },
        {
          (ushort) 57664,
          (ushort) 249,
          (ushort) 9762
        },
        {
          (ushort) 57761,
          (ushort) 373,
          (ushort) 9825
        },
        {
          (ushort) 57920,
          (ushort) 249,
          (ushort) 9919
        },
        {
          (ushort) 58017,
          (ushort) 373,
          (ushort) 9982
        },
        {
          (ushort) 58176,
          (ushort) 249,
          (ushort) 10076
        },
        {
          (ushort) 58273,
          (ushort) 373,
          (ushort) 10139
        },
        {
          (ushort) 58432,
          (ushort) 249,
          (ushort) 10233
        },
        {
          (ushort) 58529,
          (ushort) 373,
          (ushort) 10296
        },
        {
          (ushort) 58688,
          (ushort) 249,
          (ushort) 10390
        },
        {
          (ushort) 58785,
          (ushort) 373,
          (ushort) 10453
        },
        {
          (ushort) 58944,
          (ushort) 249,
          (ushort) 10547
        },
        {
          (ushort) 59041,
          (ushort) 373,
          (ushort) 10610
        },
        {
          (ushort) 59200,
          (ushort) 249,
          (ushort) 10704
        },
        {
          (ushort) 59297,
          (ushort) 373,
          (ushort) 10767
        },
        {
          (ushort) 59456,
          (ushort) 249,
          (ushort) 10861
        },
        {
          (ushort) 59553,
          (ushort) 5,
          (ushort) 10924
        },
        {
          (ushort) 59555,
          (ushort) 365,
          (ushort) 10927
        },
        {
          (ushort) 59712,
          (ushort) 213,
          (ushort) 11019
        },
        {
          (ushort) 59766,
          (ushort) 33,
          (ushort) 11074
        },
        {
          (ushort) 59809,
          (ushort) 373,
          (ushort) 11083
        },
        {
          (ushort) 59968,
          (ushort) 249,
          (ushort) 11177
        },
        {
          (ushort) 60065,
          (ushort) 373,
          (ushort) 11240
        },
        {
          (ushort) 60224,
          (ushort) 105,
          (ushort) 11334
        },
        {
          (ushort) 60251,
          (ushort) 141,
          (ushort) 11362
        },
        {
          (ushort) 60321,
          (ushort) 317,
          (ushort) 11398
        },
        {
          (ushort) 60401,
          (ushort) 0,
          (ushort) 10926
        },
        {
          (ushort) 60402,
          (ushort) 49,
          (ushort) 11478
        },
        {
          (ushort) 60480,
          (ushort) 249,
          (ushort) 11491
        },
        {
          (ushort) 60577,
          (ushort) 241,
          (ushort) 11554
        },
        {
          (ushort) 60638,
          (ushort) 0,
          (ushort) 11073
        },
        {
          (ushort) 60639,
          (ushort) 125,
          (ushort) 11615
        },
        {
          (ushort) 60736,
          (ushort) 249,
          (ushort) 11647
        },
        {
          (ushort) 60833,
          (ushort) 33,
          (ushort) 11710
        },
        {
          (ushort) 60842,
          (ushort) 337,
          (ushort) 11720
        },
        {
          (ushort) 60992,
          (ushort) 249,
          (ushort) 11805
        },
        {
          (ushort) 61089,
          (ushort) 293,
          (ushort) 11868
        },
        {
          (ushort) 61163,
          (ushort) 0,
          (ushort) 12308
        },
        {
          (ushort) 61164,
          (ushort) 73,
          (ushort) 11942
        },
        {
          (ushort) 61248,
          (ushort) 249,
          (ushort) 11961
        },
        {
          (ushort) 61345,
          (ushort) 373,
          (ushort) 12024
        },
        {
          (ushort) 61504,
          (ushort) 85,
          (ushort) 12118
        },
        {
          (ushort) 61526,
          (ushort) 0,
          (ushort) 11719
        },
        {
          (ushort) 61527,
          (ushort) 157,
          (ushort) 12140
        },
        {
          (ushort) 61601,
          (ushort) 165,
          (ushort) 12180
        },
        {
          (ushort) 61643,
          (ushort) 0,
          (ushort) 11361
        },
        {
          (ushort) 61644,
          (ushort) 201,
          (ushort) 12222
        },
        {
          (ushort) 61760,
          (ushort) 137,
          (ushort) 12273
        },
        {
          (ushort) 61795,
          (ushort) 29,
          (ushort) 12309
        },
        {
          (ushort) 61803,
          (ushort) 0,
          (ushort) 12640
        },
        {
          (ushort) 61804,
          (ushort) 73,
          (ushort) 12317
        },
        {
          (ushort) 61857,
          (ushort) 373,
          (ushort) 12336
        },
        {
          (ushort) 62016,
          (ushort) 157,
          (ushort) 12430
        },
        {
          (ushort) 62056,
          (ushort) 0,
          (ushort) 12783
        },
        {
          (ushort) 62057,
          (ushort) 85,
          (ushort) 12470
        },
        {
          (ushort) 62113,
          (ushort) 133,
          (ushort) 12492
        },
        {
          (ushort) 62147,
          (ushort) 237,
          (ushort) 12527
        },
        {
          (ushort) 62272,
          (ushort) 209,
          (ushort) 12587
        },
        {
          (ushort) 62325,
          (ushort) 37,
          (ushort) 12641
        },
        {
          (ushort) 62369,
          (ushort) 373,
          (ushort) 12651
        },
        {
          (ushort) 62528,
          (ushort) 149,
          (ushort) 12745
        },
        {
          (ushort) 62566,
          (ushort) 97,
          (ushort) 12784
        },
        {
          (ushort) 62625,
          (ushort) 77,
          (ushort) 12809
        },
        {
          (ushort) 62645,
          (ushort) 0,
          (ushort) 12526
        },
        {
          (ushort) 62646,
          (ushort) 281,
          (ushort) 12829
        },
        {
          (ushort) 62717,
          (ushort) 5,
          (ushort) 12901
        },
        {
          (ushort) 62784,
          (ushort) 249,
          (ushort) 12903
        },
        {
          (ushort) 62881,
          (ushort) 373,
          (ushort) 12966
        },
        {
          (ushort) 63040,
          (ushort) 137,
          (ushort) 13060
        },
        {
          (ushort) 63075,
          (ushort) 0,
          (ushort) 12900
        },
        {
          (ushort) 63076,
          (ushort) 105,
          (ushort) 13095
        },
        {
          (ushort) 63137,
          (ushort) 373,
          (ushort) 13122
        },
        {
          (ushort) 63296,
          (ushort) 249,
          (ushort) 13216
        },
        {
          (ushort) 63393,
          (ushort) 373,
          (ushort) 13279
        },
        {
          (ushort) 63552,
          (ushort) 249,
          (ushort) 13373
        },
        {
          (ushort) 63649,
          (ushort) 373,
          (ushort) 13436
        },
        {
          (ushort) 63808,
          (ushort) 217,
          (ushort) 13530
        },
        {
          (ushort) 63863,
          (ushort) 29,
          (ushort) 13586
        },
        {
          (ushort) 63905,
          (ushort) 137,
          (ushort) 13594
        },
        {
          (ushort) 63940,
          (ushort) 10,
          (ushort) 4
        },
        {
          (ushort) 63943,
          (ushort) 41,
          (ushort) 13630
        },
        {
          (ushort) 63954,
          (ushort) 13,
          (ushort) 13642
        },
        {
          (ushort) 63958,
          (ushort) 161,
          (ushort) 14056
        }
      };
      // The row count comes from the array itself, so rows can be added or removed in the
      // initializer without changing the loop bound. DeleteBookmark uses a fixed count instead.
      int length1 = numArray.GetLength(0);
      // Each row becomes one EmulatorCollection, added in table order. Column 1 is split in two.
      // The shift keeps the bits above the lowest two, and the mask with 65535 only keeps the
      // result within ushort range. The & 3 takes the lowest two bits and casts them to Toolbox,
      // so that part is always 0 to 3. Example: for row {41280, 97, 99}, 97 >> 2 = 24 and 97 & 3 =
      // 1, so the call gets (41280, 24, (Toolbox)1, 99). For row {41462, 6, 0}, 6 >> 2 = 1 and 6 &
      // 3 = 2.
      for (int index = 0; index < length1; ++index)
        conditionAttribute.JoinReference.Add(new EmulatorCollection(numArray[index, 0], (ushort) ((int) numArray[index, 1] >> 2 & 65535), (Toolbox) ((int) numArray[index, 1] & 3), numArray[index, 2]));
      // These seven values are appended to OpenAddin as they are, in the listed order, without any
      // splitting or conversion. The array length 7 must match the initializer's element count, or
      // the compiler rejects the code.
      ushort[] numArray1 = new ushort[7]
      {
        (ushort) 248,
        (ushort) 247,
        (ushort) 5551,
        (ushort) 5550,
        (ushort) 13585,
        (ushort) 13629,
        (ushort) 13641
      };
      // AddRange appends after any items already in OpenAddin. On this newly built instance, those
      // are only items the constructor may have placed there. The cast to IEnumerable<ushort> is
      // only an upcast; the array itself is what gets enumerated.
      conditionAttribute.OpenAddin.AddRange((IEnumerable<ushort>) numArray1);
      // By this point the object is fully populated. JoinReference holds one entry per table row,
      // and OpenAddin ends with the seven values above.
      return conditionAttribute;
    }

    /// <summary>
    /// Builds the second ConditionAttribute. Its setup matches GenerateComponent except for the
    /// CloneMenu argument and the data, and it also stores a freshly built GenerateComponent result
    /// in LoadDomain. So each call constructs two ConditionAttribute objects and runs both table
    /// expansions.
    /// </summary>
    private static ConditionAttribute DeleteBookmark()
    {
      // This fixed bound drives the loop below and must equal the number of rows in numArray. If
      // rows are added without raising it, the extra rows are silently skipped. If it is raised
      // past the row count, numArray[index, 0] throws IndexOutOfRangeException.
      int num1 = 13;
      // Like GenerateComponent, this allocates a new object per call, so the collections filled
      // here are not shared with the nested object put in LoadDomain.
      ConditionAttribute conditionAttribute = new ConditionAttribute();
      // The argument here is 1571, where GenerateComponent uses 1552; that literal is the only
      // difference in this step.
      conditionAttribute.TestAssembly = EditorTable.CloneMenu(1571);
      // Set to true, the same as in GenerateComponent.
      conditionAttribute.RegisterQueue = true;
      // These two ConditionSet additions repeat GenerateComponent's exactly, in the same order. So
      // both the outer object and the nested LoadDomain object hold equal entries in
      // ProcessBuilder.
      conditionAttribute.ProcessBuilder.Add(new ConditionSet((ushort) 1, (ushort) 0, (ushort) 128));
      conditionAttribute.ProcessBuilder.Add(new ConditionSet((ushort) 2, (ushort) 41280, (ushort) 65278));
      // GenerateComponent runs in full here, building its own instance with all its table rows.
      // That happens before this method's table is processed, though neither step reads the
      // other's data.
      conditionAttribute.LoadDomain = ConditionAttribute.GenerateComponent();
      // The declared size [13, 3] makes the compiler check that the initializer has exactly 13
      // rows of 3 values. It does not tie num1 to that size. Column 1 here holds only 0 or 5. 0
      // splits to (0, (Toolbox)0); 5 splits to (1, (Toolbox)1), because 5 >> 2 = 1 and 5 & 3 = 1.
      ushort[,] numArray = new ushort[13, 3]
      {
        {
          (ushort) 41291,
          (ushort) 0,
          (ushort) 13646
        },
        {
          (ushort) 41306,
          (ushort) 0,
          (ushort) 13743
        },
        {
          (ushort) 41308,
          (ushort) 0,
          (ushort) 13745
        },
        {
          (ushort) 41309,
          (ushort) 5,
          (ushort) 130
        },
        {
          (ushort) 41313,
          (ushort) 5,
          (ushort) 134
        },
        {
          (ushort) 41317,
          (ushort) 5,
          (ushort) 138
        },
        {
          (ushort) 41321,
          (ushort) 5,
          (ushort) 142
        },
        {
          (ushort) 41325,
          (ushort) 5,
          (ushort) 146
        },
        {
          (ushort) 41329,
          (ushort) 5,
          (ushort) 150
        },
        {
          (ushort) 41333,
          (ushort) 5,
          (ushort) 154
        },
        {
          (ushort) 41337,
          (ushort) 5,
          (ushort) 158
        },
        {
          (ushort) 41443,
          (ushort) 0,
          (ushort) 13647
        },
        {
          (ushort) 50916,
          (ushort) 5,
          (ushort) 14097
        }
      };
      // Uses the same split as GenerateComponent, but bounded by num1 rather than GetLength(0).
      // Example: row {41313, 5, 134} becomes EmulatorCollection(41313, 1, (Toolbox)1, 134), and
      // row {41291, 0, 13646} becomes (41291, 0, (Toolbox)0, 13646). Entries are added in table
      // order, from 41291 up to 50916.
      for (int index = 0; index < num1; ++index)
        conditionAttribute.JoinReference.Add(new EmulatorCollection(numArray[index, 0], (ushort) ((int) numArray[index, 1] >> 2 & 65535), (Toolbox) ((int) numArray[index, 1] & 3), numArray[index, 2]));
      // An array created with only a length holds default values, so this is one element equal to
      // 0.
      ushort[] numArray1 = new ushort[1];
      // Appends that single element, so OpenAddin gains exactly one entry here. GenerateComponent,
      // by contrast, adds seven.
      conditionAttribute.OpenAddin.AddRange((IEnumerable<ushort>) numArray1);
      // The returned object carries its own thirteen JoinReference entries and, through
      // LoadDomain, the separate object GenerateComponent built on this call.
      return conditionAttribute;
    }
  }
}
