/*
 * Fills two char-keyed lookup tables once per type and exposes one overridden numeric property for
 * a DialogHelper subclass. The static constructor populates lastSyncObject, which maps characters
 * to integers, and variableAvailable, which maps characters to strings. Every key and nearly every
 * value comes from PaneManagerContextEditor.SaveLine or IconConverterContextEditor.NavigateXmlFile
 * called with a fixed integer. LoadReference returns a value fetched from
 * PaneManagerContextEditor.AttachDrive. The class also holds outline path strings built from
 * coordinates and single-letter drawing operators. Because the static constructor runs before any
 * instance is created or any static member is touched, the tables are already filled by the time
 * the instance constructor or LoadReference is reached.
 */
using MivaFen;
using MivaFen.Actions;
using MivaFen.Inspector.Properties;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.StyleFormatConditions;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows.Forms;


namespace MivaFen.Inspector
{
    /// <summary>
    /// Subclass of DialogHelper that adds no instance state of its own. Its behaviour comes from
    /// the tables filled by the static constructor and from the overridden LoadReference getter.
    /// The glyph constants are private, so only code inside this class can read them.
    /// </summary>
    class PluginCollection
        : DialogHelper
        {
        // Fields
        private const string glyphA = "1120 0 m 938 465 l 352 465 l 172 0 l 0 0 l 578 1468 l 721 1468 l 1296 0 l 1120 0 l 885 618 m 715 1071 l 693 1128.333333 670.333333 1198.666667 647 1282 c 632.333333 1218 611.333333 1147.666667 584 1071 c 412 618 l 885 618 l h";
        /// <summary>
        /// Three "m" operators mark three subpaths. Curved runs use "c" with three pairs each, for
        /// example "808 1462 948.333333 1433 1035 1375 c", which bends from the previous end point
        /// (614, 1462) to (1035, 1375). Fractional coordinates are stored with six decimal places.
        /// </summary>
        private const string glyphB = "201 1462 m 614 1462 l 808 1462 948.333333 1433 1035 1375 c 1121.666667 1317 1165 1225.333333 1165 1100 c 1165 1013.333333 1140.833333 941.833333 1092.5 885.5 c 1044.166667 829.166667 973.666667 792.666667 881 776 c 881 766 l 1103 728 1214 611.333333 1214 416 c 1214 285.333333 1169.833333 183.333333 1081.5 110 c 993.166667 36.666667 869.666667 0 711 0 c 201 0 l 201 1462 l 371 836 m 651 836 l 771 836 857.333333 854.833333 910 892.5 c 962.666667 930.166667 989 993.666667 989 1083 c 989 1165 959.666667 1224.166667 901 1260.5 c 842.333333 1296.833333 749 1315 621 1315 c 371 1315 l 371 836 l 371 692 m 371 145 l 676 145 l 794 145 882.833333 167.833333 942.5 213.5 c 1002.166667 259.166667 1032 330.666667 1032 428 c 1032 518.666667 1001.5 585.333333 940.5 628 c 879.5 670.666667 786.666667 692 662 692 c 371 692 l h";
        /// <summary>
        /// Coordinates here can be negative, such as y = -20, so a consumer must not assume every
        /// value is zero or positive. The first curve runs from (827, 1331) through control points
        /// (666.333333, 1331) and (539.5, 1277.5) to (446.5, 1170.5).
        /// </summary>
        private const string glyphC = "827 1331 m 666.333333 1331 539.5 1277.5 446.5 1170.5 c 353.5 1063.5 307 917 307 731 c 307 539.666667 351.833333 391.833333 441.5 287.5 c 531.166667 183.166667 659 131 825 131 c 927 131 1043.333333 149.333333 1174 186 c 1174 37 l 1072.666667 -1 947.666667 -20 799 -20 c 583.666667 -20 417.5 45.333333 300.5 176 c 183.5 306.666667 125 492.333333 125 733 c 125 883.666667 153.166667 1015.666667 209.5 1129 c 265.833333 1242.333333 347.166667 1329.666667 453.5 1391 c 559.833333 1452.333333 685 1483 829 1483 c 982.333333 1483 1116.333333 1455 1231 1399 c 1159 1253 l 1048.333333 1305 937.666667 1331 827 1331 c h";
        private const string glyphD = "1368 745 m 1368 503.666667 1302.5 319.166667 1171.5 191.5 c 1040.5 63.833333 852 0 606 0 c 201 0 l 201 1462 l 649 1462 l 876.333333 1462 1053 1399 1179 1273 c 1305 1147 1368 971 1368 745 c 1188 739 m 1188 929.666667 1140.166667 1073.333333 1044.5 1170 c 948.833333 1266.666667 806.666667 1315 618 1315 c 371 1315 l 371 147 l 578 147 l 780.666667 147 933 196.833333 1035 296.5 c 1137 396.166667 1188 543.666667 1188 739 c h";
        /// <summary>
        /// Built only from straight "l" segments with no curves. The shape is 201 to 1016 wide and
        /// 0 to 1462 tall, with horizontal bars cut at the y ranges 1311 to 1462, 690 to 840 and 0
        /// to 152.
        /// </summary>
        private const string glyphE = "1016 0 m 201 0 l 201 1462 l 1016 1462 l 1016 1311 l 371 1311 l 371 840 l 977 840 l 977 690 l 371 690 l 371 152 l 1016 152 l 1016 0 l h";
        private const string glyphF = "371 0 m 201 0 l 201 1462 l 1016 1462 l 1016 1311 l 371 1311 l 371 776 l 977 776 l 977 625 l 371 625 l 371 0 l h";
        private const string glyphG = "844 766 m 1341 766 l 1341 55 l 1263.666667 30.333333 1185 11.666667 1105 -1 c 1025 -13.666667 932.333333 -20 827 -20 c 605.666667 -20 433.333333 45.833333 310 177.5 c 186.666667 309.166667 125 493.666667 125 731 c 125 883 155.5 1016.166667 216.5 1130.5 c 277.5 1244.833333 365.333333 1332.166667 480 1392.5 c 594.666667 1452.833333 729 1483 883 1483 c 1039 1483 1184.333333 1454.333333 1319 1397 c 1253 1247 l 1121 1303 994 1331 872 1331 c 694 1331 555 1278 455 1172 c 355 1066 305 919 305 731 c 305 533.666667 353.166667 384 449.5 282 c 545.833333 180 687.333333 129 874 129 c 975.333333 129 1074.333333 140.666667 1171 164 c 1171 614 l 844 614 l 844 766 l h";
        private const string glyphH = "1311 0 m 1141 0 l 1141 688 l 371 688 l 371 0 l 201 0 l 201 1462 l 371 1462 l 371 840 l 1141 840 l 1141 1462 l 1311 1462 l 1311 0 l h";
        /// <summary>
        /// Gives a complete worked path. The pen moves to (201, 0), then draws lines to (201,
        /// 1462), (371, 1462), (371, 0) and back to (201, 0), and "h" closes it. The result is a
        /// rectangle 170 units wide and 1462 units tall.
        /// </summary>
        private const string glyphI = "201 0 m 201 1462 l 371 1462 l 371 0 l 201 0 l h";
        /// <summary>
        /// Has the most negative values among these strings: x goes down to -160 and y to -385. Any
        /// code that sizes or clips these outlines from a zero origin has to handle both.
        /// </summary>
        private const string glyphJ = "-12 -385 m -74.666667 -385 -124 -376 -160 -358 c -160 -213 l -112.666667 -226.333333 -63.333333 -233 -12 -233 c 54 -233 104.166667 -213 138.5 -173 c 172.833333 -133 190 -75.333333 190 0 c 190 1462 l 360 1462 l 360 14 l 360 -112.666667 328 -210.833333 264 -280.5 c 200 -350.166667 108 -385 -12 -385 c h";
        private const string glyphK = "1257 0 m 1057 0 l 524 709 l 371 573 l 371 0 l 201 0 l 201 1462 l 371 1462 l 371 737 l 1034 1462 l 1235 1462 l 647 827 l 1257 0 l h";
        private const string glyphL = "201 0 m 201 1462 l 371 1462 l 371 154 l 1016 154 l 1016 0 l 201 0 l h";
        /// <summary>
        /// Mixes straight lines with two short curve runs inside one subpath, so a single "m" can
        /// be followed by any sequence of "l" and "c" operators before the closing "h".
        /// </summary>
        private const string glyphM = "848 0 m 352 1296 l 344 1296 l 353.333333 1193.333333 358 1071.333333 358 930 c 358 0 l 201 0 l 201 1462 l 457 1462 l 920 256 l 928 256 l 1395 1462 l 1649 1462 l 1649 0 l 1479 0 l 1479 942 l 1479 1050 1483.666667 1167.333333 1493 1294 c 1485 1294 l 985 0 l 848 0 l h";
        private const string glyphN = "1343 0 m 1149 0 l 350 1227 l 342 1227 l 352.666667 1083 358 951 358 831 c 358 0 l 201 0 l 201 1462 l 393 1462 l 1190 240 l 1198 240 l 1196.666667 258 1193.666667 315.833333 1189 413.5 c 1184.333333 511.166667 1182.666667 581 1184 623 c 1184 1462 l 1343 1462 l 1343 0 l h";
        private const string glyphO = "1470 733 m 1470 499 1410.833333 315 1292.5 181 c 1174.166667 47 1009.666667 -20 799 -20 c 583.666667 -20 417.5 45.833333 300.5 177.5 c 183.5 309.166667 125 495 125 735 c 125 973 183.666667 1157.5 301 1288.5 c 418.333333 1419.5 585 1485 801 1485 c 1011 1485 1175 1418.333333 1293 1285 c 1411 1151.666667 1470 967.666667 1470 733 c 305 733 m 305 535 347.166667 384.833333 431.5 282.5 c 515.833333 180.166667 638.333333 129 799 129 c 961 129 1083.333333 180 1166 282 c 1248.666667 384 1290 534.333333 1290 733 c 1290 929.666667 1248.833333 1078.833333 1166.5 1180.5 c 1084.166667 1282.166667 962.333333 1333 801 1333 c 639 1333 515.833333 1281.833333 431.5 1179.5 c 347.166667 1077.166667 305 928.333333 305 733 c h";
        private const string glyphP = "1128 1036 m 1128 888 1077.5 774.166667 976.5 694.5 c 875.5 614.833333 731 575 543 575 c 371 575 l 371 0 l 201 0 l 201 1462 l 580 1462 l 945.333333 1462 1128 1320 1128 1036 c 371 721 m 524 721 l 674.666667 721 783.666667 745.333333 851 794 c 918.333333 842.666667 952 920.666667 952 1028 c 952 1124.666667 920.333333 1196.666667 857 1244 c 793.666667 1291.333333 695 1315 561 1315 c 371 1315 l 371 721 l h";
        /// <summary>
        /// Shares its second subpath, the one starting at "305 733 m", with glyphO, but its first
        /// subpath has extra straight segments that reach down to y = -348.
        /// </summary>
        private const string glyphQ = "1470 733 m 1470 545.666667 1432.333333 390 1357 266 c 1281.666667 142 1175.333333 58 1038 14 c 1386 -348 l 1139 -348 l 854 -18 l 799 -20 l 583.666667 -20 417.5 45.833333 300.5 177.5 c 183.5 309.166667 125 495 125 735 c 125 973 183.666667 1157.5 301 1288.5 c 418.333333 1419.5 585 1485 801 1485 c 1011 1485 1175 1418.333333 1293 1285 c 1411 1151.666667 1470 967.666667 1470 733 c 305 733 m 305 535 347.166667 384.833333 431.5 282.5 c 515.833333 180.166667 638.333333 129 799 129 c 961 129 1083.333333 180 1166 282 c 1248.666667 384 1290 534.333333 1290 733 c 1290 929.666667 1248.833333 1078.833333 1166.5 1180.5 c 1084.166667 1282.166667 962.333333 1333 801 1333 c 639 1333 515.833333 1281.833333 431.5 1179.5 c 347.166667 1077.166667 305 928.333333 305 733 c h";
        private const string glyphR = "371 608 m 371 0 l 201 0 l 201 1462 l 602 1462 l 781.333333 1462 913.833333 1427.666667 999.5 1359 c 1085.166667 1290.333333 1128 1187 1128 1049 c 1128 855.666667 1030 725 834 657 c 1231 0 l 1030 0 l 676 608 l 371 608 l 371 754 m 604 754 l 724 754 812 777.833333 868 825.5 c 924 873.166667 952 944.666667 952 1040 c 952 1136.666667 923.5 1206.333333 866.5 1249 c 809.5 1291.666667 718 1313 592 1313 c 371 1313 l 371 754 l h";
        private const string glyphS = "1026 389 m 1026 260.333333 979.333333 160 886 88 c 792.666667 16 666 -20 506 -20 c 332.666667 -20 199.333333 2.333333 106 47 c 106 211 l 166 185.666667 231.333333 165.666667 302 151 c 372.666667 136.333333 442.666667 129 512 129 c 625.333333 129 710.666667 150.5 768 193.5 c 825.333333 236.5 854 296.333333 854 373 c 854 423.666667 843.833333 465.166667 823.5 497.5 c 803.166667 529.833333 769.166667 559.666667 721.5 587 c 673.833333 614.333333 601.333333 645.333333 504 680 c 368 728.666667 270.833333 786.333333 212.5 853 c 154.166667 919.666667 125 1006.666667 125 1114 c 125 1226.666667 167.333333 1316.333333 252 1383 c 336.666667 1449.666667 448.666667 1483 588 1483 c 733.333333 1483 867 1456.333333 989 1403 c 936 1255 l 815.333333 1305.666667 698 1331 584 1331 c 494 1331 423.666667 1311.666667 373 1273 c 322.333333 1234.333333 297 1180.666667 297 1112 c 297 1061.333333 306.333333 1019.833333 325 987.5 c 343.666667 955.166667 375.166667 925.5 419.5 898.5 c 463.833333 871.5 531.666667 841.666667 623 809 c 776.333333 754.333333 881.833333 695.666667 939.5 633 c 997.166667 570.333333 1026 489 1026 389 c h";
        /// <summary>
        /// Uses straight lines only. A vertical stem spans x 481 to 651, which is 170 units wide,
        /// and it meets a horizontal bar spanning x 18 to 1114 between y 1311 and y 1462, which is
        /// 151 units tall.
        /// </summary>
        private const string glyphT = "651 0 m 481 0 l 481 1311 l 18 1311 l 18 1462 l 1114 1462 l 1114 1311 l 651 1311 l 651 0 l h";
        private const string glyphU = "1305 1462 m 1305 516 l 1305 349.333333 1254.666667 218.333333 1154 123 c 1053.333333 27.666667 915 -20 739 -20 c 563 -20 426.833333 28 330.5 124 c 234.166667 220 186 352 186 520 c 186 1462 l 356 1462 l 356 508 l 356 386 389.333333 292.333333 456 227 c 522.666667 161.666667 620.666667 129 750 129 c 873.333333 129 968.333333 161.833333 1035 227.5 c 1101.666667 293.166667 1135 387.333333 1135 510 c 1135 1462 l 1305 1462 l h";
        private const string glyphV = "1036 1462 m 1219 1462 l 692 0 l 524 0 l 0 1462 l 180 1462 l 516 516 l 554.666667 407.333333 585.333333 301.666667 608 199 c 632 307 663.333333 414.666667 702 522 c 1036 1462 l h";
        /// <summary>
        /// Contains no "m" other than the first, so all its segments, straight and curved, form one
        /// subpath. Its x range reaches 1868, the widest in this set.
        /// </summary>
        private const string glyphW = "1477 0 m 1309 0 l 1014 979 l 1000 1022.333333 984.333333 1077 967 1143 c 949.666667 1209 940.666667 1248.666667 940 1262 c 925.333333 1174 902 1077.666667 870 973 c 584 0 l 416 0 l 27 1462 l 207 1462 l 438 559 l 470 432.333333 493.333333 317.666667 508 215 c 526 337 552.666667 456.333333 588 573 c 850 1462 l 1030 1462 l 1305 565 l 1337 461.666667 1364 345 1386 215 c 1398.666667 309.666667 1422.666667 425 1458 561 c 1688 1462 l 1868 1462 l 1477 0 l h";
        private const string glyphX = "1174 0 m 981 0 l 588 643 l 188 0 l 8 0 l 494 764 l 41 1462 l 229 1462 l 592 883 l 958 1462 l 1139 1462 l 686 770 l 1174 0 l h";
        private const string glyphY = "573 731 m 963 1462 l 1147 1462 l 659 567 l 659 0 l 487 0 l 487 559 l 0 1462 l 186 1462 l 573 731 l h";
        private const string glyphZ = "1087 0 m 82 0 l 82 133 l 858 1309 l 106 1309 l 106 1462 l 1065 1462 l 1065 1329 l 289 154 l 1087 154 l 1087 0 l h";
        /// <summary>
        /// The glyphDigit constants follow the same operator grammar as the letter glyphs. This one
        /// has two subpaths: an outer loop starting at (1069, 733) and an inner loop starting at
        /// (270, 733).
        /// </summary>
        private const string glyphDigit0 = "1069 733 m 1069 480.333333 1029.166667 291.666667 949.5 167 c 869.833333 42.333333 748 -20 584 -20 c 426.666667 -20 307 43.833333 225 171.5 c 143 299.166667 102 486.333333 102 733 c 102 987.666667 141.666667 1176.666667 221 1300 c 300.333333 1423.333333 421.333333 1485 584 1485 c 742.666667 1485 863.166667 1420.666667 945.5 1292 c 1027.833333 1163.333333 1069 977 1069 733 c 270 733 m 270 520.333333 295 365.5 345 268.5 c 395 171.5 474.666667 123 584 123 c 694.666667 123 774.833333 172.166667 824.5 270.5 c 874.166667 368.833333 899 523 899 733 c 899 943 874.166667 1096.833333 824.5 1194.5 c 774.833333 1292.166667 694.666667 1341 584 1341 c 474.666667 1341 395 1292.833333 345 1196.5 c 295 1100.166667 270 945.666667 270 733 c h";
        private const string glyphDigit1 = "715 0 m 553 0 l 553 1042 l 553 1128.666667 555.666667 1210.666667 561 1288 c 547 1274 531.333333 1259.333333 514 1244 c 496.666667 1228.666667 417.333333 1163.666667 276 1049 c 188 1163 l 575 1462 l 715 1462 l 715 0 l h";
        private const string glyphDigit2 = "1061 0 m 100 0 l 100 143 l 485 530 l 602.333333 648.666667 679.666667 733.333333 717 784 c 754.333333 834.666667 782.333333 884 801 932 c 819.666667 980 829 1031.666667 829 1087 c 829 1165 805.333333 1226.833333 758 1272.5 c 710.666667 1318.166667 645 1341 561 1341 c 500.333333 1341 442.833333 1331 388.5 1311 c 334.166667 1291 273.666667 1254.666667 207 1202 c 119 1315 l 253.666667 1427 400.333333 1483 559 1483 c 696.333333 1483 804 1447.833333 882 1377.5 c 960 1307.166667 999 1212.666667 999 1094 c 999 1001.333333 973 909.666667 921 819 c 869 728.333333 771.666667 613.666667 629 475 c 309 162 l 309 154 l 1061 154 l 1061 0 l h";
        private const string glyphDigit3 = "1006 1118 m 1006 1024.666667 979.833333 948.333333 927.5 889 c 875.166667 829.666667 801 790 705 770 c 705 762 l 822.333333 747.333333 909.333333 710 966 650 c 1022.666667 590 1051 511.333333 1051 414 c 1051 274.666667 1002.666667 167.5 906 92.5 c 809.333333 17.5 672 -20 494 -20 c 416.666667 -20 345.833333 -14.166667 281.5 -2.5 c 217.166667 9.166667 154.666667 29.666667 94 59 c 94 217 l 157.333333 185.666667 224.833333 161.833333 296.5 145.5 c 368.166667 129.166667 436 121 500 121 c 752.666667 121 879 220 879 418 c 879 595.333333 739.666667 684 461 684 c 317 684 l 317 827 l 463 827 l 577 827 667.333333 852.166667 734 902.5 c 800.666667 952.833333 834 1022.666667 834 1112 c 834 1183.333333 809.5 1239.333333 760.5 1280 c 711.5 1320.666667 645 1341 561 1341 c 497 1341 436.666667 1332.333333 380 1315 c 323.333333 1297.666667 258.666667 1265.666667 186 1219 c 102 1331 l 162 1378.333333 231.166667 1415.5 309.5 1442.5 c 387.833333 1469.5 470.333333 1483 557 1483 c 699 1483 809.333333 1450.5 888 1385.5 c 966.666667 1320.5 1006 1231.333333 1006 1118 c h";
        /// <summary>
        /// Its two subpaths begin at (1130, 336) and (754, 487). The second is a closed region
        /// nested inside the area the first one encloses.
        /// </summary>
        private const string glyphDigit4 = "1130 336 m 913 336 l 913 0 l 754 0 l 754 336 l 43 336 l 43 481 l 737 1470 l 913 1470 l 913 487 l 1130 487 l 1130 336 l 754 487 m 754 973 l 754 1068.333333 757.333333 1176 764 1296 c 756 1296 l 724 1232 694 1179 666 1137 c 209 487 l 754 487 l h";
        private const string glyphDigit5 = "557 893 m 711 893 832.166667 854.833333 920.5 778.5 c 1008.833333 702.166667 1053 597.666667 1053 465 c 1053 313.666667 1004.833333 195 908.5 109 c 812.166667 23 679.333333 -20 510 -20 c 345.333333 -20 219.666667 6.333333 133 59 c 133 219 l 179.666667 189 237.666667 165.5 307 148.5 c 376.333333 131.5 444.666667 123 512 123 c 629.333333 123 720.5 150.666667 785.5 206 c 850.5 261.333333 883 341.333333 883 446 c 883 650 758 752 508 752 c 444.666667 752 360 742.333333 254 723 c 168 778 l 223 1462 l 950 1462 l 950 1309 l 365 1309 l 328 870 l 404.666667 885.333333 481 893 557 893 c h";
        private const string glyphDigit6 = "117 625 m 117 912.333333 172.833333 1127.166667 284.5 1269.5 c 396.166667 1411.833333 561.333333 1483 780 1483 c 855.333333 1483 914.666667 1476.666667 958 1464 c 958 1321 l 906.666667 1337.666667 848 1346 782 1346 c 625.333333 1346 505.666667 1297.166667 423 1199.5 c 340.333333 1101.833333 295 948.333333 287 739 c 299 739 l 372.333333 853.666667 488.333333 911 647 911 c 778.333333 911 881.833333 871.333333 957.5 792 c 1033.166667 712.666667 1071 605 1071 469 c 1071 317 1029.5 197.5 946.5 110.5 c 863.5 23.5 751.333333 -20 610 -20 c 458.666667 -20 338.666667 36.833333 250 150.5 c 161.333333 264.166667 117 422.333333 117 625 c 608 121 m 702.666667 121 776.166667 150.833333 828.5 210.5 c 880.833333 270.166667 907 356.333333 907 469 c 907 565.666667 882.666667 641.666667 834 697 c 785.333333 752.333333 712.666667 780 616 780 c 556 780 501 767.666667 451 743 c 401 718.333333 361.166667 684.333333 331.5 641 c 301.833333 597.666667 287 552.666667 287 506 c 287 437.333333 300.333333 373.333333 327 314 c 353.666667 254.666667 391.5 207.666667 440.5 173 c 489.5 138.333333 545.333333 121 608 121 c h";
        private const string glyphDigit7 = "285 0 m 891 1309 l 94 1309 l 94 1462 l 1067 1462 l 1067 1329 l 469 0 l 285 0 l h";
        /// <summary>
        /// Holds three subpaths, each opened by its own "m" at (584, 1483), (268, 369) and (582,
        /// 1348). A parser must reset the current point at every "m" rather than continue from the
        /// last end point.
        /// </summary>
        private const string glyphDigit8 = "584 1483 m 717.333333 1483 823 1452 901 1390 c 979 1328 1018 1242.333333 1018 1133 c 1018 1061 995.666667 995.333333 951 936 c 906.333333 876.666667 835 822.666667 737 774 c 855.666667 717.333333 940 657.833333 990 595.5 c 1040 533.166667 1065 461 1065 379 c 1065 257.666667 1022.666667 160.833333 938 88.5 c 853.333333 16.166667 737.333333 -20 590 -20 c 434 -20 314 14.166667 230 82.5 c 146 150.833333 104 247.666667 104 373 c 104 540.333333 206 670.666667 410 764 c 318 816 252 872.166667 212 932.5 c 172 992.833333 152 1060.333333 152 1135 c 152 1241 191.166667 1325.5 269.5 1388.5 c 347.833333 1451.5 452.666667 1483 584 1483 c 268 369 m 268 289 295.833333 226.666667 351.5 182 c 407.166667 137.333333 485.333333 115 586 115 c 685.333333 115 762.666667 138.333333 818 185 c 873.333333 231.666667 901 295.666667 901 377 c 901 441.666667 875 499.166667 823 549.5 c 771 599.833333 680.333333 648.666667 551 696 c 451.666667 653.333333 379.666667 606.166667 335 554.5 c 290.333333 502.833333 268 441 268 369 c 582 1348 m 498.666667 1348 433.333333 1328 386 1288 c 338.666667 1248 315 1194.666667 315 1128 c 315 1066.666667 334.666667 1014 374 970 c 413.333333 926 486 882 592 838 c 687.333333 878 754.833333 921 794.5 967 c 834.166667 1013 854 1066.666667 854 1128 c 854 1195.333333 829.833333 1248.833333 781.5 1288.5 c 733.166667 1328.166667 666.666667 1348 582 1348 c h";
        private const string glyphDigit9 = "1061 838 m 1061 266 839.666667 -20 397 -20 c 319.666667 -20 258.333333 -13.333333 213 0 c 213 143 l 266.333333 125.666667 327 117 395 117 c 555 117 675.833333 166.5 757.5 265.5 c 839.166667 364.5 883.666667 516.333333 891 721 c 879 721 l 842.333333 665.666667 793.666667 623.5 733 594.5 c 672.333333 565.5 604 551 528 551 c 398.666667 551 296 589.666667 220 667 c 144 744.333333 106 852.333333 106 991 c 106 1143 148.5 1263 233.5 1351 c 318.5 1439 430.333333 1483 569 1483 c 668.333333 1483 755.166667 1457.5 829.5 1406.5 c 903.833333 1355.5 961 1281.166667 1001 1183.5 c 1041 1085.833333 1061 970.666667 1061 838 c 569 1341 m 473.666667 1341 400 1310.333333 348 1249 c 296 1187.666667 270 1102.333333 270 993 c 270 897 294 821.5 342 766.5 c 390 711.5 463 684 561 684 c 621.666667 684 677.5 696.333333 728.5 721 c 779.5 745.666667 819.666667 779.333333 849 822 c 878.333333 864.666667 893 909.333333 893 956 c 893 1026 879.333333 1090.666667 852 1150 c 824.666667 1209.333333 786.5 1256 737.5 1290 c 688.5 1324 632.333333 1341 569 1341 c h";

        /// <summary>
        /// The runtime runs this once per application domain, before the first instance is created
        /// or any static member is used. If any lookup call here throws, the type initializer fails
        /// and every later use of the class throws TypeInitializationException, so these calls must
        /// not fail.
        /// </summary>
        static PluginCollection()
        {
            // A fresh dictionary replaces whatever lastSyncObject held before, so the table
            // contains only the entries added below.
            lastSyncObject = new Dictionary<char, int>();
            // Each key is the int returned by SaveLine, narrowed to char by the cast. Unless the
            // build turns on overflow checking, only the low 16 bits are kept. Keys are written
            // with the indexer rather than Add, so if two calls produce the same char, the later
            // assignment silently replaces the earlier one instead of throwing.
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621406)] = PaneManagerContextEditor.SaveLine(1621410);
            // Key and value arguments rise in steps of 4 from one line to the next, and each value
            // argument is its key argument plus 4. Keys and values are never shared between
            // entries.
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621414)] = PaneManagerContextEditor.SaveLine(1621418);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621422)] = PaneManagerContextEditor.SaveLine(1621426);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621430)] = PaneManagerContextEditor.SaveLine(1621434);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621438)] = PaneManagerContextEditor.SaveLine(1621442);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621446)] = PaneManagerContextEditor.SaveLine(1621450);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621454)] = PaneManagerContextEditor.SaveLine(1621458);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621462)] = PaneManagerContextEditor.SaveLine(1621466);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621470)] = PaneManagerContextEditor.SaveLine(1621474);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621478)] = PaneManagerContextEditor.SaveLine(1621482);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621486)] = PaneManagerContextEditor.SaveLine(1621490);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621494)] = PaneManagerContextEditor.SaveLine(1621498);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621502)] = PaneManagerContextEditor.SaveLine(1621506);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621510)] = PaneManagerContextEditor.SaveLine(1621514);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621518)] = PaneManagerContextEditor.SaveLine(1621522);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621526)] = PaneManagerContextEditor.SaveLine(1621530);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621534)] = PaneManagerContextEditor.SaveLine(1621538);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621542)] = PaneManagerContextEditor.SaveLine(1621546);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621550)] = PaneManagerContextEditor.SaveLine(1621554);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621558)] = PaneManagerContextEditor.SaveLine(1621562);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621566)] = PaneManagerContextEditor.SaveLine(1621570);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621574)] = PaneManagerContextEditor.SaveLine(1621578);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621582)] = PaneManagerContextEditor.SaveLine(1621586);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621590)] = PaneManagerContextEditor.SaveLine(1621594);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621598)] = PaneManagerContextEditor.SaveLine(1621602);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621606)] = PaneManagerContextEditor.SaveLine(1621610);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621614)] = PaneManagerContextEditor.SaveLine(1621618);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621622)] = PaneManagerContextEditor.SaveLine(1621626);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621630)] = PaneManagerContextEditor.SaveLine(1621634);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621638)] = PaneManagerContextEditor.SaveLine(1621642);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621646)] = PaneManagerContextEditor.SaveLine(1621650);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621654)] = PaneManagerContextEditor.SaveLine(1621658);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621662)] = PaneManagerContextEditor.SaveLine(1621666);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621670)] = PaneManagerContextEditor.SaveLine(1621674);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621678)] = PaneManagerContextEditor.SaveLine(1621682);
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621686)] = PaneManagerContextEditor.SaveLine(1621690);
            // Last entry of the integer table. Entries are assigned in order, so if any key
            // repeats, the value set here is the one that remains.
            lastSyncObject[(char)PaneManagerContextEditor.SaveLine(1621694)] = PaneManagerContextEditor.SaveLine(1621698);

            // The second table pairs each character with a string. As before, keys come from
            // SaveLine narrowed to char, and the SaveLine arguments continue upward in steps of 4
            // from where the first table stopped.
            variableAvailable = new Dictionary<char, string>();
            // Values in this table come from NavigateXmlFile with fixed, increasing integer
            // arguments. The indexer assignment again means a repeated char key keeps only the
            // string from its last assignment.
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621702)] = IconConverterContextEditor.NavigateXmlFile(109743);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621706)] = IconConverterContextEditor.NavigateXmlFile(110195);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621710)] = IconConverterContextEditor.NavigateXmlFile(111829);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621714)] = IconConverterContextEditor.NavigateXmlFile(113049);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621718)] = IconConverterContextEditor.NavigateXmlFile(113895);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621722)] = IconConverterContextEditor.NavigateXmlFile(114165);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621726)] = IconConverterContextEditor.NavigateXmlFile(114389);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621730)] = IconConverterContextEditor.NavigateXmlFile(115709);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621734)] = IconConverterContextEditor.NavigateXmlFile(115975);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621738)] = IconConverterContextEditor.NavigateXmlFile(116070);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621742)] = IconConverterContextEditor.NavigateXmlFile(116674);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621746)] = IconConverterContextEditor.NavigateXmlFile(116936);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621750)] = IconConverterContextEditor.NavigateXmlFile(117076);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621754)] = IconConverterContextEditor.NavigateXmlFile(117608);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621758)] = IconConverterContextEditor.NavigateXmlFile(118150);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621762)] = IconConverterContextEditor.NavigateXmlFile(119576);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621766)] = IconConverterContextEditor.NavigateXmlFile(120386);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621770)] = IconConverterContextEditor.NavigateXmlFile(121910);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621774)] = IconConverterContextEditor.NavigateXmlFile(122756);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621778)] = IconConverterContextEditor.NavigateXmlFile(124994);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621782)] = IconConverterContextEditor.NavigateXmlFile(125178);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621786)] = IconConverterContextEditor.NavigateXmlFile(126028);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621790)] = IconConverterContextEditor.NavigateXmlFile(126384);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621794)] = IconConverterContextEditor.NavigateXmlFile(127292);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621798)] = IconConverterContextEditor.NavigateXmlFile(127544);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621802)] = IconConverterContextEditor.NavigateXmlFile(127746);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621806)] = IconConverterContextEditor.NavigateXmlFile(127974);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621810)] = IconConverterContextEditor.NavigateXmlFile(129442);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621814)] = IconConverterContextEditor.NavigateXmlFile(129882);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621818)] = IconConverterContextEditor.NavigateXmlFile(131152);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621822)] = IconConverterContextEditor.NavigateXmlFile(133274);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621826)] = IconConverterContextEditor.NavigateXmlFile(133762);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621830)] = IconConverterContextEditor.NavigateXmlFile(134932);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621834)] = IconConverterContextEditor.NavigateXmlFile(137144);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621838)] = IconConverterContextEditor.NavigateXmlFile(137306);
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621842)] = IconConverterContextEditor.NavigateXmlFile(140052);
            // This entry stores a literal empty string instead of a NavigateXmlFile lookup. Code
            // that reads the table gets a non-null but zero-length value for this key.
            variableAvailable[(char)PaneManagerContextEditor.SaveLine(1621846)] = "";
        }

        /// <summary>
        /// Does no work of its own. Construction still triggers the static constructor first if it
        /// has not run yet, then the DialogHelper base constructor, so both tables are already in
        /// place when this body executes.
        /// </summary>
        public PluginCollection()
        {
        }

        // Properties
        internal override double LoadReference
        {
            // The getter does not cache: each read calls AttachDrive again, with the same fixed
            // argument.
            get
            {
                // The value depends only on what AttachDrive returns for 1621398. Any exception
                // from that call propagates straight to whoever reads LoadReference.
                return PaneManagerContextEditor.AttachDrive(1621398);
            }
        }
    }
}
