/*
 * Builds preset SolutionInfo records. Each of the two private static factory methods creates a new
 * instance, sets its string and flag, and seeds EditPartition with one zeroed VectorStream. It
 * then turns a three-column ushort table into AssistantToken entries in SplitMenu and appends a
 * flat ushort list to UnregisterMethod. The middle column of every table row packs two values: its
 * upper bits hold a number and its low two bits hold an ActionType, and both methods unpack it the
 * same way. Every call returns a fresh instance, so separate results share no state.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
  internal class SolutionInfo
  {
    internal string BuildDomain
    { get; set; }
    internal bool BuildAspect
    { get; set; }
    /// <summary>
    /// The list properties are getter-only and initialized, so each instance starts with three
    /// empty lists that callers can fill but cannot replace or set to null.
    /// </summary>
    internal List<VectorStream> EditPartition
    { get; } = new List<VectorStream>();
    internal List<AssistantToken> SplitMenu
    { get; } = new List<AssistantToken>();
    internal List<ushort> UnregisterMethod
    { get; } = new List<ushort>();

    /// <summary>
    /// SplitMenu and UnregisterMethod are filled in source order, so their entry order matches the
    /// table and array order below.
    /// </summary>
    private static SolutionInfo OpenVector()
    {
      SolutionInfo PolicyContext = new SolutionInfo();
      // The text comes from OutlineStack.UpdateCondition with key 1617, while TestNetwork passes
      // 1644.
      PolicyContext.BuildDomain = OutlineStack.UpdateCondition(1617);
      PolicyContext.BuildAspect = true;
      // EditPartition always holds exactly one all-zero VectorStream in both factory methods.
      PolicyContext.EditPartition.Add(new VectorStream(0, 0, 0));
      // Each row is {first value, packed value, last value}, and the trailing comment on a row
      // shows a glyph for its first value.
      ushort[,] WidthPrinting = new ushort[,] 
      {
          {0xB0,0,8269//°
          },
          {0x2010,0,7893//‐
          },
          {0x2015,6,0//―
          },
          {0x2018,5,8281//‘
          },
          {0x201C,5,8279//“
          },
          {0x2025,6,2//‥
          },
          {0x2032,6,4//′
          },
          {0x2190,14,6//←
          },
          {0x2195,0,12214//↕
          },
          {0x21C4,10,10//⇄
          },
          {0x21E6,14,13//⇦
          },
          {0x2225,0,7895//∥
          },
          {0x223C,0,7894//∼
          },
          {0x22EF,0,7897//⋯
          },
          {0x2500,5,7481//─
          },
          {0x2502,5,7479//│
          },
          {0x2504,5,7485//┄
          },
          {0x2506,5,7483//┆
          },
          {0x2508,5,7489//┈
          },
          {0x250A,5,7487//┊
          },
          {0x250C,90,17//┌
          },
          {0x2523,5,7530//┣
          },
          {0x2525,30,40//┥
          },
          {0x252D,9,7517//┭
          },
          {0x2530,0,7516//┰
          },
          {0x2531,9,7520//┱
          },
          {0x2534,0,7507//┴
          },
          {0x2535,9,7509//┵
          },
          {0x2538,0,7508//┸
          },
          {0x2539,9,7512//┹
          },
          {0x253D,9,7543//┽
          },
          {0x2540,34,48//╀
          },
          {0x2549,5,7550//╉
          },
          {0x261C,14,57//☜
          },
          {0x2702,0,12178//✂
          },
          {0x27A1,0,8209//➡
          },
          {0x3001,5,7887//、
          },
          {0x3008,37,7907//〈
          },
          {0x3013,0,8270//〓
          },
          {0x3014,5,7901//〔
          },
          {0x301C,6,61//〜
          },
          {0x301F,0,7957//〟
          },
          {0x3041,0,7918//ぁ
          },
          {0x3043,0,7919//ぃ
          },
          {0x3045,0,7920//ぅ
          },
          {0x3047,0,7921//ぇ
          },
          {0x3049,0,7922//ぉ
          },
          {0x3063,0,7923//っ
          },
          {0x3083,0,7924//ゃ
          },
          {0x3085,0,7925//ゅ
          },
          {0x3087,0,7926//ょ
          },
          {0x308E,0,7927//ゎ
          },
          {0x309B,6,63//゛
          },
          {0x30A1,0,7928//ァ
          },
          {0x30A3,0,7929//ィ
          },
          {0x30A5,0,7930//ゥ
          },
          {0x30A7,0,7931//ェ
          },
          {0x30A9,0,7932//ォ
          },
          {0x30C3,0,7933//ッ
          },
          {0x30E3,0,7934//ャ
          },
          {0x30E5,0,7935//ュ
          },
          {0x30E7,0,7936//ョ
          },
          {0x30EE,0,7937//ヮ
          },
          {0x30F5,5,7938//ヵ
          },
          {0x30FC,0,7891//ー
          },
          {0x3300,0,8350//㌀
          },
          {0x3301,5,11958//㌁
          },
          {0x3303,42,65//㌃
          },
          {0x330E,21,11973//㌎
          },
          {0x3314,22,76//㌔
          },
          {0x331A,13,11984//㌚
          },
          {0x331E,0,8353//㌞
          },
          {0x331F,9,11988//㌟
          },
          {0x3322,22,82//㌢
          },
          {0x3328,5,11996//㌨
          },
          {0x332A,6,88//㌪
          },
          {0x332D,0,11999//㌭
          },
          {0x332E,9,12002//㌮
          },
          {0x3331,10,90//㌱
          },
          {0x3334,5,12008//㌴
          },
          {0x3336,30,93//㌶
          },
          {0x333E,9,12020//㌾
          },
          {0x3341,6,101//㍁
          },
          {0x3343,13,12023//㍃
          },
          {0x3347,14,103//㍇
          },
          {0x334B,5,12028//㍋
          },
          {0x334D,6,107//㍍
          },
          {0x334F,5,12030//㍏
          },
          {0x3351,14,109//㍑
          },
          {0x3355,5,12039//㍕
          },
          {0x3357,0,8344//㍗
          },
          {0x337F,0,8324//㍿
          },
          {0xFF08,5,7899//（
          },
          {0xFF0C,0,8268//，
          },
          {0xFF0E,0,8274//．
          },
          {0xFF1D,0,7917//＝
          },
          {0xFF3B,0,7903//［
          },
          {0xFF3D,0,7904//］
          },
          {0xFF3F,0,7890//＿
          },
          {0xFF5B,14,113//｛
          },
          {0xFFE3,0,7889//￣
          }
      };
      // GetLength(0) gives the row count, so the loop below visits each row once and SplitMenu
      // gets one token per row.
      int AgentRunner = WidthPrinting.GetLength(0);
      {
        for (int ProcessResult = 0; ProcessResult < AgentRunner; ProcessResult++)
        {
          // Shifting a ushort produces an int, so the result is cast back to ushort. For example,
          // row {0x2190,14,6} gives 14>>2=3 and 14&3=2, which yields AssistantToken(0x2190, 3,
          // (ActionType)2, 6). Masking with 0x03 keeps the ActionType within 0 to 3.
          PolicyContext.SplitMenu.Add(new AssistantToken((ushort)WidthPrinting[ProcessResult, 0], (ushort)((WidthPrinting[ProcessResult, 1] >> 2) & 0xffff), (ActionType)(WidthPrinting[ProcessResult, 1] & 0x03), WidthPrinting[ProcessResult, 2]));
        }
      }
      // These values are copied as they are, and List keeps duplicates, so 7894, which appears
      // twice, is added twice.
      ushort[] DesireSystem = { 
7892,
7895,
7898,
7897,
8273,
8283,
738,
736,
739,
737,
8311,
8310,
8312,
8012,
8014,
8011,
8013,
7495,
7497,
7496,
7498,
7503,
7505,
7504,
7506,
7491,
7493,
7492,
7494,
7499,
7501,
7500,
7502,
7523,
7527,
7525,
7524,
7526,
7529,
7528,
7535,
7533,
7532,
7534,
7537,
7536,
7538,
7515,
7541,
7540,
7542,
7547,
7549,
7546,
7548,
7553,
7552,
8221,
8219,
8222,
8220,
7894,
7956,
8272,
8271,
8338,
11960,
8333,
11961,
11965,
11963,
11968,
11966,
11970,
11972,
7950,
7941,
8340,
8330,
11980,
8339,
11982,
8329,
8348,
11991,
11993,
7951,
7945,
8356,
7953,
8358,
12005,
8334,
7947,
12014,
12016,
8343,
12017,
8349,
12010,
12018,
12019,
8347,
8357,
12027,
7940,
7954,
7943,
8337,
7948,
12034,
12038,
12035,
7905,
7896,
7906,
7894,
        };
      // The instance is new and its list is empty, so after AddRange UnregisterMethod holds
      // exactly this array in order.
      PolicyContext.UnregisterMethod.AddRange(DesireSystem);
      return PolicyContext;
    }

    /// <summary>
    /// This method follows the same steps as OpenVector, with a four-row table and a single-value
    /// list.
    /// </summary>
    private static SolutionInfo TestNetwork()
    {
      SolutionInfo PolicyContext = new SolutionInfo();
      PolicyContext.BuildDomain = OutlineStack.UpdateCondition(1644);
      PolicyContext.BuildAspect = true;
      PolicyContext.EditPartition.Add(new VectorStream(0, 0, 0));
      // The first row has no trailing comment, and its packed 237 unpacks to 237>>2=59 and
      // 237&3=1, giving (ActionType)1.
      ushort[,] WidthPrinting = new ushort[,]
      {
          {32,237,231
          },
          {92,0,8719//\
          },
          {93,133,292//]
          },
          {165,0,291//¥
          }

      };
      int AgentRunner = WidthPrinting.GetLength(0);
      {
        for (int ProcessResult = 0; ProcessResult < AgentRunner; ProcessResult++)
        {
          PolicyContext.SplitMenu.Add(new AssistantToken((ushort)WidthPrinting[ProcessResult, 0], (ushort)((WidthPrinting[ProcessResult, 1] >> 2) & 0xffff), (ActionType)(WidthPrinting[ProcessResult, 1] & 0x03), WidthPrinting[ProcessResult, 2]));
        }
      }
      // With this one zero, UnregisterMethod ends with exactly one entry, 0, rather than being
      // empty.
      ushort[] DesireSystem = {0  
        };
      PolicyContext.UnregisterMethod.AddRange(DesireSystem);
      return PolicyContext;
    }

  }
}
