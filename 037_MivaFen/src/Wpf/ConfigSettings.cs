/*
 * Builds a fixed table of long values once, when the type is first initialized, by passing a
 * triple of integers to NetworkCollection.SortBuilder for each entry. No method here reads or
 * changes the table, so code elsewhere must index or scan the array directly. The triples are
 * listed in ascending order of the first argument, then the second. A third argument of 0 is mixed
 * in with nonzero ones rather than kept in a separate block.
 */
using System.Windows;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Portable.Graphics.Text;



namespace MivaFen.Wpf
{
    /// <summary>
    /// Has no instance members and no constructor logic. Its one static array is created the first
    /// time the type is touched. The class has no access modifier, so it and its field can be
    /// reached only from inside this assembly.
    /// </summary>
    class ConfigSettings
    {
        #region HalfCooked
        /// <summary>
        /// Each element comes from one SortBuilder call, so all the calls run once, in the listed
        /// order, during static initialization. If any call throws, first use of ConfigSettings
        /// fails with a TypeInitializationException. Rows are ordered by first argument and then by
        /// second, so 7936 is paired with 768, 769, 834 and 837 in turn. No pair repeats, and new
        /// rows should go where that order puts them. First arguments reach 119228, which is more
        /// than a 16-bit type can hold, so the inputs use the full int range.
        /// </summary>
        internal static long[] valuesEnabled = new long[]
		{
			NetworkCollection.SortBuilder(1488, 1463,  0), NetworkCollection.SortBuilder(1488, 1464,  0), NetworkCollection.SortBuilder(1488, 1468,  0), NetworkCollection.SortBuilder(1489, 1468,  0), 
			NetworkCollection.SortBuilder(1489, 1471,  0), NetworkCollection.SortBuilder(1490, 1468,  0), NetworkCollection.SortBuilder(1491, 1468,  0), NetworkCollection.SortBuilder(1492, 1468,  0), 
			NetworkCollection.SortBuilder(1493, 1465,  0), NetworkCollection.SortBuilder(1493, 1468,  0), NetworkCollection.SortBuilder(1494, 1468,  0), NetworkCollection.SortBuilder(1496, 1468,  0), 
			NetworkCollection.SortBuilder(1497, 1460,  0), NetworkCollection.SortBuilder(1497, 1468,  0), NetworkCollection.SortBuilder(1498, 1468,  0), NetworkCollection.SortBuilder(1499, 1468,  0), 
			NetworkCollection.SortBuilder(1499, 1471,  0), NetworkCollection.SortBuilder(1500, 1468,  0), NetworkCollection.SortBuilder(1502, 1468,  0), NetworkCollection.SortBuilder(1504, 1468,  0), 
			NetworkCollection.SortBuilder(1505, 1468,  0), NetworkCollection.SortBuilder(1507, 1468,  0), NetworkCollection.SortBuilder(1508, 1468,  0), NetworkCollection.SortBuilder(1508, 1471,  0), 
			NetworkCollection.SortBuilder(1510, 1468,  0), NetworkCollection.SortBuilder(1511, 1468,  0), NetworkCollection.SortBuilder(1512, 1468,  0), NetworkCollection.SortBuilder(1513, 1468,  0), 
			NetworkCollection.SortBuilder(1513, 1473,  0), NetworkCollection.SortBuilder(1513, 1474,  0), NetworkCollection.SortBuilder(1514, 1468,  0), NetworkCollection.SortBuilder(1522, 1463,  0), 
			NetworkCollection.SortBuilder(1575, 1619, 1570), NetworkCollection.SortBuilder(1575, 1620, 1571), NetworkCollection.SortBuilder(1575, 1621, 1573), NetworkCollection.SortBuilder(1608, 1620, 1572), 
			NetworkCollection.SortBuilder(1610, 1620, 1574), NetworkCollection.SortBuilder(1729, 1620, 1730), NetworkCollection.SortBuilder(1746, 1620, 1747), NetworkCollection.SortBuilder(1749, 1620, 1728), 
			NetworkCollection.SortBuilder(2325, 2364,  0), NetworkCollection.SortBuilder(2326, 2364,  0), NetworkCollection.SortBuilder(2327, 2364,  0), NetworkCollection.SortBuilder(2332, 2364,  0), 
			NetworkCollection.SortBuilder(2337, 2364,  0), NetworkCollection.SortBuilder(2338, 2364,  0), NetworkCollection.SortBuilder(2344, 2364, 2345), NetworkCollection.SortBuilder(2347, 2364,  0), 
			NetworkCollection.SortBuilder(2351, 2364,  0), NetworkCollection.SortBuilder(2352, 2364, 2353), NetworkCollection.SortBuilder(2355, 2364, 2356), NetworkCollection.SortBuilder(2465, 2492,  0), 
			NetworkCollection.SortBuilder(2466, 2492,  0), NetworkCollection.SortBuilder(2479, 2492,  0), NetworkCollection.SortBuilder(2503, 2494, 2507), NetworkCollection.SortBuilder(2503, 2519, 2508), 
			NetworkCollection.SortBuilder(2582, 2620,  0), NetworkCollection.SortBuilder(2583, 2620,  0), NetworkCollection.SortBuilder(2588, 2620,  0), NetworkCollection.SortBuilder(2603, 2620,  0), 
			NetworkCollection.SortBuilder(2610, 2620,  0), NetworkCollection.SortBuilder(2616, 2620,  0), NetworkCollection.SortBuilder(2849, 2876,  0), NetworkCollection.SortBuilder(2850, 2876,  0), 
			NetworkCollection.SortBuilder(2887, 2878, 2891), NetworkCollection.SortBuilder(2887, 2902, 2888), NetworkCollection.SortBuilder(2887, 2903, 2892), NetworkCollection.SortBuilder(2962, 3031, 2964), 
			NetworkCollection.SortBuilder(3014, 3006, 3018), NetworkCollection.SortBuilder(3014, 3031, 3020), NetworkCollection.SortBuilder(3015, 3006, 3019), NetworkCollection.SortBuilder(3142, 3158, 3144), 
			NetworkCollection.SortBuilder(3263, 3285, 3264), NetworkCollection.SortBuilder(3270, 3266, 3274), NetworkCollection.SortBuilder(3270, 3285, 3271), NetworkCollection.SortBuilder(3270, 3286, 3272), 
			NetworkCollection.SortBuilder(3274, 3285, 3275), NetworkCollection.SortBuilder(3398, 3390, 3402), NetworkCollection.SortBuilder(3398, 3415, 3404), NetworkCollection.SortBuilder(3399, 3390, 3403), 
			NetworkCollection.SortBuilder(3545, 3530, 3546), NetworkCollection.SortBuilder(3545, 3535, 3548), NetworkCollection.SortBuilder(3545, 3551, 3550), NetworkCollection.SortBuilder(3548, 3530, 3549), 
			NetworkCollection.SortBuilder(3904, 4021,  0), NetworkCollection.SortBuilder(3906, 4023,  0), NetworkCollection.SortBuilder(3916, 4023,  0), NetworkCollection.SortBuilder(3921, 4023,  0), 
			NetworkCollection.SortBuilder(3926, 4023,  0), NetworkCollection.SortBuilder(3931, 4023,  0), NetworkCollection.SortBuilder(3953, 3954,  0), NetworkCollection.SortBuilder(3953, 3956,  0), 
			NetworkCollection.SortBuilder(3953, 3968,  0), NetworkCollection.SortBuilder(3984, 4021,  0), NetworkCollection.SortBuilder(3986, 4023,  0), NetworkCollection.SortBuilder(3996, 4023,  0), 
			NetworkCollection.SortBuilder(4001, 4023,  0), NetworkCollection.SortBuilder(4006, 4023,  0), NetworkCollection.SortBuilder(4011, 4023,  0), NetworkCollection.SortBuilder(4018, 3968,  0), 
			NetworkCollection.SortBuilder(4019, 3968,  0), NetworkCollection.SortBuilder(4133, 4142, 4134), NetworkCollection.SortBuilder(6917, 6965, 6918), NetworkCollection.SortBuilder(6919, 6965, 6920), 
			NetworkCollection.SortBuilder(6921, 6965, 6922), NetworkCollection.SortBuilder(6923, 6965, 6924), NetworkCollection.SortBuilder(6925, 6965, 6926), NetworkCollection.SortBuilder(6929, 6965, 6930), 
			NetworkCollection.SortBuilder(6970, 6965, 6971), NetworkCollection.SortBuilder(6972, 6965, 6973), NetworkCollection.SortBuilder(6974, 6965, 6976), NetworkCollection.SortBuilder(6975, 6965, 6977), 
			NetworkCollection.SortBuilder(6978, 6965, 6979), NetworkCollection.SortBuilder(7734,  772, 7736), NetworkCollection.SortBuilder(7735,  772, 7737), NetworkCollection.SortBuilder(7770,  772, 7772), 
			NetworkCollection.SortBuilder(7771,  772, 7773), NetworkCollection.SortBuilder(7778,  775, 7784), NetworkCollection.SortBuilder(7779,  775, 7785), NetworkCollection.SortBuilder(7840,  770, 7852), 
			NetworkCollection.SortBuilder(7840,  774, 7862), NetworkCollection.SortBuilder(7841,  770, 7853), NetworkCollection.SortBuilder(7841,  774, 7863), NetworkCollection.SortBuilder(7864,  770, 7878), 
			NetworkCollection.SortBuilder(7865,  770, 7879), NetworkCollection.SortBuilder(7884,  770, 7896), NetworkCollection.SortBuilder(7885,  770, 7897), NetworkCollection.SortBuilder(7936,  768, 7938), 
			NetworkCollection.SortBuilder(7936,  769, 7940), NetworkCollection.SortBuilder(7936,  834, 7942), NetworkCollection.SortBuilder(7936,  837, 8064), NetworkCollection.SortBuilder(7937,  768, 7939), 
			NetworkCollection.SortBuilder(7937,  769, 7941), NetworkCollection.SortBuilder(7937,  834, 7943), NetworkCollection.SortBuilder(7937,  837, 8065), NetworkCollection.SortBuilder(7938,  837, 8066), 
			NetworkCollection.SortBuilder(7939,  837, 8067), NetworkCollection.SortBuilder(7940,  837, 8068), NetworkCollection.SortBuilder(7941,  837, 8069), NetworkCollection.SortBuilder(7942,  837, 8070), 
			NetworkCollection.SortBuilder(7943,  837, 8071), NetworkCollection.SortBuilder(7944,  768, 7946), NetworkCollection.SortBuilder(7944,  769, 7948), NetworkCollection.SortBuilder(7944,  834, 7950), 
			NetworkCollection.SortBuilder(7944,  837, 8072), NetworkCollection.SortBuilder(7945,  768, 7947), NetworkCollection.SortBuilder(7945,  769, 7949), NetworkCollection.SortBuilder(7945,  834, 7951), 
			NetworkCollection.SortBuilder(7945,  837, 8073), NetworkCollection.SortBuilder(7946,  837, 8074), NetworkCollection.SortBuilder(7947,  837, 8075), NetworkCollection.SortBuilder(7948,  837, 8076), 
			NetworkCollection.SortBuilder(7949,  837, 8077), NetworkCollection.SortBuilder(7950,  837, 8078), NetworkCollection.SortBuilder(7951,  837, 8079), NetworkCollection.SortBuilder(7952,  768, 7954), 
			NetworkCollection.SortBuilder(7952,  769, 7956), NetworkCollection.SortBuilder(7953,  768, 7955), NetworkCollection.SortBuilder(7953,  769, 7957), NetworkCollection.SortBuilder(7960,  768, 7962), 
			NetworkCollection.SortBuilder(7960,  769, 7964), NetworkCollection.SortBuilder(7961,  768, 7963), NetworkCollection.SortBuilder(7961,  769, 7965), NetworkCollection.SortBuilder(7968,  768, 7970), 
			NetworkCollection.SortBuilder(7968,  769, 7972), NetworkCollection.SortBuilder(7968,  834, 7974), NetworkCollection.SortBuilder(7968,  837, 8080), NetworkCollection.SortBuilder(7969,  768, 7971), 
			NetworkCollection.SortBuilder(7969,  769, 7973), NetworkCollection.SortBuilder(7969,  834, 7975), NetworkCollection.SortBuilder(7969,  837, 8081), NetworkCollection.SortBuilder(7970,  837, 8082), 
			NetworkCollection.SortBuilder(7971,  837, 8083), NetworkCollection.SortBuilder(7972,  837, 8084), NetworkCollection.SortBuilder(7973,  837, 8085), NetworkCollection.SortBuilder(7974,  837, 8086), 
			NetworkCollection.SortBuilder(7975,  837, 8087), NetworkCollection.SortBuilder(7976,  768, 7978), NetworkCollection.SortBuilder(7976,  769, 7980), NetworkCollection.SortBuilder(7976,  834, 7982), 
			NetworkCollection.SortBuilder(7976,  837, 8088), NetworkCollection.SortBuilder(7977,  768, 7979), NetworkCollection.SortBuilder(7977,  769, 7981), NetworkCollection.SortBuilder(7977,  834, 7983), 
			NetworkCollection.SortBuilder(7977,  837, 8089), NetworkCollection.SortBuilder(7978,  837, 8090), NetworkCollection.SortBuilder(7979,  837, 8091), NetworkCollection.SortBuilder(7980,  837, 8092), 
			NetworkCollection.SortBuilder(7981,  837, 8093), NetworkCollection.SortBuilder(7982,  837, 8094), NetworkCollection.SortBuilder(7983,  837, 8095), NetworkCollection.SortBuilder(7984,  768, 7986), 
			NetworkCollection.SortBuilder(7984,  769, 7988), NetworkCollection.SortBuilder(7984,  834, 7990), NetworkCollection.SortBuilder(7985,  768, 7987), NetworkCollection.SortBuilder(7985,  769, 7989), 
			NetworkCollection.SortBuilder(7985,  834, 7991), NetworkCollection.SortBuilder(7992,  768, 7994), NetworkCollection.SortBuilder(7992,  769, 7996), NetworkCollection.SortBuilder(7992,  834, 7998), 
			NetworkCollection.SortBuilder(7993,  768, 7995), NetworkCollection.SortBuilder(7993,  769, 7997), NetworkCollection.SortBuilder(7993,  834, 7999), NetworkCollection.SortBuilder(8000,  768, 8002), 
			NetworkCollection.SortBuilder(8000,  769, 8004), NetworkCollection.SortBuilder(8001,  768, 8003), NetworkCollection.SortBuilder(8001,  769, 8005), NetworkCollection.SortBuilder(8008,  768, 8010), 
			NetworkCollection.SortBuilder(8008,  769, 8012), NetworkCollection.SortBuilder(8009,  768, 8011), NetworkCollection.SortBuilder(8009,  769, 8013), NetworkCollection.SortBuilder(8016,  768, 8018), 
			NetworkCollection.SortBuilder(8016,  769, 8020), NetworkCollection.SortBuilder(8016,  834, 8022), NetworkCollection.SortBuilder(8017,  768, 8019), NetworkCollection.SortBuilder(8017,  769, 8021), 
			NetworkCollection.SortBuilder(8017,  834, 8023), NetworkCollection.SortBuilder(8025,  768, 8027), NetworkCollection.SortBuilder(8025,  769, 8029), NetworkCollection.SortBuilder(8025,  834, 8031), 
			NetworkCollection.SortBuilder(8032,  768, 8034), NetworkCollection.SortBuilder(8032,  769, 8036), NetworkCollection.SortBuilder(8032,  834, 8038), NetworkCollection.SortBuilder(8032,  837, 8096), 
			NetworkCollection.SortBuilder(8033,  768, 8035), NetworkCollection.SortBuilder(8033,  769, 8037), NetworkCollection.SortBuilder(8033,  834, 8039), NetworkCollection.SortBuilder(8033,  837, 8097), 
			NetworkCollection.SortBuilder(8034,  837, 8098), NetworkCollection.SortBuilder(8035,  837, 8099), NetworkCollection.SortBuilder(8036,  837, 8100), NetworkCollection.SortBuilder(8037,  837, 8101), 
			NetworkCollection.SortBuilder(8038,  837, 8102), NetworkCollection.SortBuilder(8039,  837, 8103), NetworkCollection.SortBuilder(8040,  768, 8042), NetworkCollection.SortBuilder(8040,  769, 8044), 
			NetworkCollection.SortBuilder(8040,  834, 8046), NetworkCollection.SortBuilder(8040,  837, 8104), NetworkCollection.SortBuilder(8041,  768, 8043), NetworkCollection.SortBuilder(8041,  769, 8045), 
			NetworkCollection.SortBuilder(8041,  834, 8047), NetworkCollection.SortBuilder(8041,  837, 8105), NetworkCollection.SortBuilder(8042,  837, 8106), NetworkCollection.SortBuilder(8043,  837, 8107), 
			NetworkCollection.SortBuilder(8044,  837, 8108), NetworkCollection.SortBuilder(8045,  837, 8109), NetworkCollection.SortBuilder(8046,  837, 8110), NetworkCollection.SortBuilder(8047,  837, 8111), 
			NetworkCollection.SortBuilder(8048,  837, 8114), NetworkCollection.SortBuilder(8052,  837, 8130), NetworkCollection.SortBuilder(8060,  837, 8178), NetworkCollection.SortBuilder(8118,  837, 8119), 
			NetworkCollection.SortBuilder(8127,  768, 8141), NetworkCollection.SortBuilder(8127,  769, 8142), NetworkCollection.SortBuilder(8127,  834, 8143), NetworkCollection.SortBuilder(8134,  837, 8135), 
			NetworkCollection.SortBuilder(8182,  837, 8183), NetworkCollection.SortBuilder(8190,  768, 8157), NetworkCollection.SortBuilder(8190,  769, 8158), NetworkCollection.SortBuilder(8190,  834, 8159), 
			NetworkCollection.SortBuilder(8592,  824, 8602), NetworkCollection.SortBuilder(8594,  824, 8603), NetworkCollection.SortBuilder(8596,  824, 8622), NetworkCollection.SortBuilder(8656,  824, 8653), 
			NetworkCollection.SortBuilder(8658,  824, 8655), NetworkCollection.SortBuilder(8660,  824, 8654), NetworkCollection.SortBuilder(8707,  824, 8708), NetworkCollection.SortBuilder(8712,  824, 8713), 
			NetworkCollection.SortBuilder(8715,  824, 8716), NetworkCollection.SortBuilder(8739,  824, 8740), NetworkCollection.SortBuilder(8741,  824, 8742), NetworkCollection.SortBuilder(8764,  824, 8769), 
			NetworkCollection.SortBuilder(8771,  824, 8772), NetworkCollection.SortBuilder(8773,  824, 8775), NetworkCollection.SortBuilder(8776,  824, 8777), NetworkCollection.SortBuilder(8781,  824, 8813), 
			NetworkCollection.SortBuilder(8801,  824, 8802), NetworkCollection.SortBuilder(8804,  824, 8816), NetworkCollection.SortBuilder(8805,  824, 8817), NetworkCollection.SortBuilder(8818,  824, 8820), 
			NetworkCollection.SortBuilder(8819,  824, 8821), NetworkCollection.SortBuilder(8822,  824, 8824), NetworkCollection.SortBuilder(8823,  824, 8825), NetworkCollection.SortBuilder(8826,  824, 8832), 
			NetworkCollection.SortBuilder(8827,  824, 8833), NetworkCollection.SortBuilder(8828,  824, 8928), NetworkCollection.SortBuilder(8829,  824, 8929), NetworkCollection.SortBuilder(8834,  824, 8836), 
			NetworkCollection.SortBuilder(8835,  824, 8837), NetworkCollection.SortBuilder(8838,  824, 8840), NetworkCollection.SortBuilder(8839,  824, 8841), NetworkCollection.SortBuilder(8849,  824, 8930), 
			NetworkCollection.SortBuilder(8850,  824, 8931), NetworkCollection.SortBuilder(8866,  824, 8876), NetworkCollection.SortBuilder(8872,  824, 8877), NetworkCollection.SortBuilder(8873,  824, 8878), 
			NetworkCollection.SortBuilder(8875,  824, 8879), NetworkCollection.SortBuilder(8882,  824, 8938), NetworkCollection.SortBuilder(8883,  824, 8939), NetworkCollection.SortBuilder(8884,  824, 8940), 
			NetworkCollection.SortBuilder(8885,  824, 8941), NetworkCollection.SortBuilder(10973,  824,  0), NetworkCollection.SortBuilder(12358, 12441, 12436), NetworkCollection.SortBuilder(12363, 12441, 12364), 
			NetworkCollection.SortBuilder(12365, 12441, 12366), NetworkCollection.SortBuilder(12367, 12441, 12368), NetworkCollection.SortBuilder(12369, 12441, 12370), NetworkCollection.SortBuilder(12371, 12441, 12372), 
			NetworkCollection.SortBuilder(12373, 12441, 12374), NetworkCollection.SortBuilder(12375, 12441, 12376), NetworkCollection.SortBuilder(12377, 12441, 12378), NetworkCollection.SortBuilder(12379, 12441, 12380), 
			NetworkCollection.SortBuilder(12381, 12441, 12382), NetworkCollection.SortBuilder(12383, 12441, 12384), NetworkCollection.SortBuilder(12385, 12441, 12386), NetworkCollection.SortBuilder(12388, 12441, 12389), 
			NetworkCollection.SortBuilder(12390, 12441, 12391), NetworkCollection.SortBuilder(12392, 12441, 12393), NetworkCollection.SortBuilder(12399, 12441, 12400), NetworkCollection.SortBuilder(12399, 12442, 12401), 
			NetworkCollection.SortBuilder(12402, 12441, 12403), NetworkCollection.SortBuilder(12402, 12442, 12404), NetworkCollection.SortBuilder(12405, 12441, 12406), NetworkCollection.SortBuilder(12405, 12442, 12407), 
			NetworkCollection.SortBuilder(12408, 12441, 12409), NetworkCollection.SortBuilder(12408, 12442, 12410), NetworkCollection.SortBuilder(12411, 12441, 12412), NetworkCollection.SortBuilder(12411, 12442, 12413), 
			NetworkCollection.SortBuilder(12445, 12441, 12446), NetworkCollection.SortBuilder(12454, 12441, 12532), NetworkCollection.SortBuilder(12459, 12441, 12460), NetworkCollection.SortBuilder(12461, 12441, 12462), 
			NetworkCollection.SortBuilder(12463, 12441, 12464), NetworkCollection.SortBuilder(12465, 12441, 12466), NetworkCollection.SortBuilder(12467, 12441, 12468), NetworkCollection.SortBuilder(12469, 12441, 12470), 
			NetworkCollection.SortBuilder(12471, 12441, 12472), NetworkCollection.SortBuilder(12473, 12441, 12474), NetworkCollection.SortBuilder(12475, 12441, 12476), NetworkCollection.SortBuilder(12477, 12441, 12478), 
			NetworkCollection.SortBuilder(12479, 12441, 12480), NetworkCollection.SortBuilder(12481, 12441, 12482), NetworkCollection.SortBuilder(12484, 12441, 12485), NetworkCollection.SortBuilder(12486, 12441, 12487), 
			NetworkCollection.SortBuilder(12488, 12441, 12489), NetworkCollection.SortBuilder(12495, 12441, 12496), NetworkCollection.SortBuilder(12495, 12442, 12497), NetworkCollection.SortBuilder(12498, 12441, 12499), 
			NetworkCollection.SortBuilder(12498, 12442, 12500), NetworkCollection.SortBuilder(12501, 12441, 12502), NetworkCollection.SortBuilder(12501, 12442, 12503), NetworkCollection.SortBuilder(12504, 12441, 12505), 
			NetworkCollection.SortBuilder(12504, 12442, 12506), NetworkCollection.SortBuilder(12507, 12441, 12508), NetworkCollection.SortBuilder(12507, 12442, 12509), NetworkCollection.SortBuilder(12527, 12441, 12535), 
			NetworkCollection.SortBuilder(12528, 12441, 12536), NetworkCollection.SortBuilder(12529, 12441, 12537), NetworkCollection.SortBuilder(12530, 12441, 12538), NetworkCollection.SortBuilder(12541, 12441, 12542), 
			NetworkCollection.SortBuilder(64329, 1473,  0), NetworkCollection.SortBuilder(64329, 1474,  0), NetworkCollection.SortBuilder(69785, 69818, 69786), NetworkCollection.SortBuilder(69787, 69818, 69788), 
			NetworkCollection.SortBuilder(69797, 69818, 69803), NetworkCollection.SortBuilder(69937, 69927, 69934), NetworkCollection.SortBuilder(69938, 69927, 69935), NetworkCollection.SortBuilder(70471, 70462, 70475), 
			NetworkCollection.SortBuilder(70471, 70487, 70476), NetworkCollection.SortBuilder(70841, 70832, 70844), NetworkCollection.SortBuilder(70841, 70842, 70843), NetworkCollection.SortBuilder(70841, 70845, 70846), 
			NetworkCollection.SortBuilder(71096, 71087, 71098), NetworkCollection.SortBuilder(71097, 71087, 71099), NetworkCollection.SortBuilder(71989, 71984, 71992), NetworkCollection.SortBuilder(119127, 119141,  0), 
			NetworkCollection.SortBuilder(119128, 119141,  0), NetworkCollection.SortBuilder(119135, 119150,  0), NetworkCollection.SortBuilder(119135, 119151,  0), NetworkCollection.SortBuilder(119135, 119152,  0), 
			NetworkCollection.SortBuilder(119135, 119153,  0), NetworkCollection.SortBuilder(119135, 119154,  0), NetworkCollection.SortBuilder(119225, 119141,  0), NetworkCollection.SortBuilder(119226, 119141,  0), 
			NetworkCollection.SortBuilder(119227, 119150,  0), NetworkCollection.SortBuilder(119227, 119151,  0), NetworkCollection.SortBuilder(119228, 119150,  0), NetworkCollection.SortBuilder(119228, 119151,  0)
		};

        #endregion
    }
}
