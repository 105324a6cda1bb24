/*
 * Holds one table of integers that is built once as static data and then read by other code in the
 * assembly. Each element is the value ConnectionQueue.CopyMenu returns for one triple of integers,
 * and the triples are written in ascending order of the first argument, then of the second. The
 * class has no methods or instance state of its own. All of its work happens when the static field
 * is initialized, so the CopyMenu calls run there and nowhere else in this class.
 */
namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Creating an instance gains nothing, because the constructor is empty and the only member is
	/// static. Callers read FormService.optionsDisposed directly through the type. The runtime runs
	/// the field initializer no later than the first access to that field, once per application
	/// domain. If any CopyMenu call throws during that run, the runtime wraps the error in a
	/// TypeInitializationException, and later attempts to use the type fail the same way.
	/// </summary>
	internal class FormService
	{
		#region Constructor

		/// <summary>
		/// Initialize instance of class.
		/// </summary>
		public FormService()
		{
		}

		#endregion Constructor

		#region Internal members

		/// <summary>
		/// Each element comes from one CopyMenu call and sits at the index where its call is
		/// written. The rows ascend by first argument and, within a first argument, by second
		/// argument, as in 65 paired with 768, 769, 770 and so on up to 808. Adding a triple where
		/// it keeps that order preserves the layout. Every second argument lies between 768 and
		/// 837. Rows for first arguments 65 to 90 are largely mirrored by rows for 97 to 122 with
		/// the same second arguments. Their third values are mostly higher by 32 or by 1, as in
		/// (65, 768, 192) with (97, 768, 224), and (65, 772, 256) with (97, 772, 257). One triple,
		/// (776, 769, 0), has a zero third argument. Neither the field nor the array is read-only,
		/// so any code in the assembly that changes them changes what every other reader sees.
		/// </summary>
		internal static int[] optionsDisposed = new int[]
		{
			ConnectionQueue.CopyMenu(60, 824, 8814), ConnectionQueue.CopyMenu(61, 824, 8800), ConnectionQueue.CopyMenu(62, 824, 8815),
			ConnectionQueue.CopyMenu(65, 768, 192), ConnectionQueue.CopyMenu(65, 769, 193), ConnectionQueue.CopyMenu(65, 770, 194), ConnectionQueue.CopyMenu(65, 771, 195), ConnectionQueue.CopyMenu(65, 772, 256), ConnectionQueue.CopyMenu(65, 774, 258), ConnectionQueue.CopyMenu(65, 775, 550), ConnectionQueue.CopyMenu(65, 776, 196), ConnectionQueue.CopyMenu(65, 777, 7842), ConnectionQueue.CopyMenu(65, 778, 197), ConnectionQueue.CopyMenu(65, 780, 461), ConnectionQueue.CopyMenu(65, 783, 512), ConnectionQueue.CopyMenu(65, 785, 514), ConnectionQueue.CopyMenu(65, 803, 7840), ConnectionQueue.CopyMenu(65, 805, 7680), ConnectionQueue.CopyMenu(65, 808, 260),
			ConnectionQueue.CopyMenu(66, 775, 7682), ConnectionQueue.CopyMenu(66, 803, 7684), ConnectionQueue.CopyMenu(66, 817, 7686),
			ConnectionQueue.CopyMenu(67, 769, 262), ConnectionQueue.CopyMenu(67, 770, 264), ConnectionQueue.CopyMenu(67, 775, 266), ConnectionQueue.CopyMenu(67, 780, 268), ConnectionQueue.CopyMenu(67, 807, 199),
			ConnectionQueue.CopyMenu(68, 775, 7690), ConnectionQueue.CopyMenu(68, 780, 270), ConnectionQueue.CopyMenu(68, 803, 7692), ConnectionQueue.CopyMenu(68, 807, 7696), ConnectionQueue.CopyMenu(68, 813, 7698), ConnectionQueue.CopyMenu(68, 817, 7694),
			ConnectionQueue.CopyMenu(69, 768, 200), ConnectionQueue.CopyMenu(69, 769, 201), ConnectionQueue.CopyMenu(69, 770, 202), ConnectionQueue.CopyMenu(69, 771, 7868), ConnectionQueue.CopyMenu(69, 772, 274), ConnectionQueue.CopyMenu(69, 774, 276), ConnectionQueue.CopyMenu(69, 775, 278), ConnectionQueue.CopyMenu(69, 776, 203), ConnectionQueue.CopyMenu(69, 777, 7866), ConnectionQueue.CopyMenu(69, 780, 282), ConnectionQueue.CopyMenu(69, 783, 516), ConnectionQueue.CopyMenu(69, 785, 518), ConnectionQueue.CopyMenu(69, 803, 7864), ConnectionQueue.CopyMenu(69, 807, 552), ConnectionQueue.CopyMenu(69, 808, 280), ConnectionQueue.CopyMenu(69, 813, 7704), ConnectionQueue.CopyMenu(69, 816, 7706),
			ConnectionQueue.CopyMenu(70, 775, 7710),
			ConnectionQueue.CopyMenu(71, 769, 500), ConnectionQueue.CopyMenu(71, 770, 284), ConnectionQueue.CopyMenu(71, 772, 7712), ConnectionQueue.CopyMenu(71, 774, 286), ConnectionQueue.CopyMenu(71, 775, 288), ConnectionQueue.CopyMenu(71, 780, 486), ConnectionQueue.CopyMenu(71, 807, 290),
			ConnectionQueue.CopyMenu(72, 770, 292), ConnectionQueue.CopyMenu(72, 775, 7714), ConnectionQueue.CopyMenu(72, 776, 7718), ConnectionQueue.CopyMenu(72, 780, 542), ConnectionQueue.CopyMenu(72, 803, 7716), ConnectionQueue.CopyMenu(72, 807, 7720), ConnectionQueue.CopyMenu(72, 814, 7722),
			ConnectionQueue.CopyMenu(73, 768, 204), ConnectionQueue.CopyMenu(73, 769, 205), ConnectionQueue.CopyMenu(73, 770, 206), ConnectionQueue.CopyMenu(73, 771, 296), ConnectionQueue.CopyMenu(73, 772, 298), ConnectionQueue.CopyMenu(73, 774, 300), ConnectionQueue.CopyMenu(73, 775, 304), ConnectionQueue.CopyMenu(73, 776, 207), ConnectionQueue.CopyMenu(73, 777, 7880), ConnectionQueue.CopyMenu(73, 780, 463), ConnectionQueue.CopyMenu(73, 783, 520), ConnectionQueue.CopyMenu(73, 785, 522), ConnectionQueue.CopyMenu(73, 803, 7882), ConnectionQueue.CopyMenu(73, 808, 302), ConnectionQueue.CopyMenu(73, 816, 7724),
			ConnectionQueue.CopyMenu(74, 770, 308),
			ConnectionQueue.CopyMenu(75, 769, 7728), ConnectionQueue.CopyMenu(75, 780, 488), ConnectionQueue.CopyMenu(75, 803, 7730), ConnectionQueue.CopyMenu(75, 807, 310), ConnectionQueue.CopyMenu(75, 817, 7732),
			ConnectionQueue.CopyMenu(76, 769, 313), ConnectionQueue.CopyMenu(76, 780, 317), ConnectionQueue.CopyMenu(76, 803, 7734), ConnectionQueue.CopyMenu(76, 807, 315), ConnectionQueue.CopyMenu(76, 813, 7740), ConnectionQueue.CopyMenu(76, 817, 7738),
			ConnectionQueue.CopyMenu(77, 769, 7742), ConnectionQueue.CopyMenu(77, 775, 7744), ConnectionQueue.CopyMenu(77, 803, 7746),
			ConnectionQueue.CopyMenu(78, 768, 504), ConnectionQueue.CopyMenu(78, 769, 323), ConnectionQueue.CopyMenu(78, 771, 209), ConnectionQueue.CopyMenu(78, 775, 7748), ConnectionQueue.CopyMenu(78, 780, 327), ConnectionQueue.CopyMenu(78, 803, 7750), ConnectionQueue.CopyMenu(78, 807, 325), ConnectionQueue.CopyMenu(78, 813, 7754), ConnectionQueue.CopyMenu(78, 817, 7752),
			ConnectionQueue.CopyMenu(79, 768, 210), ConnectionQueue.CopyMenu(79, 769, 211), ConnectionQueue.CopyMenu(79, 770, 212), ConnectionQueue.CopyMenu(79, 771, 213), ConnectionQueue.CopyMenu(79, 772, 332), ConnectionQueue.CopyMenu(79, 774, 334), ConnectionQueue.CopyMenu(79, 775, 558), ConnectionQueue.CopyMenu(79, 776, 214), ConnectionQueue.CopyMenu(79, 777, 7886), ConnectionQueue.CopyMenu(79, 779, 336), ConnectionQueue.CopyMenu(79, 780, 465), ConnectionQueue.CopyMenu(79, 783, 524), ConnectionQueue.CopyMenu(79, 785, 526), ConnectionQueue.CopyMenu(79, 795, 416), ConnectionQueue.CopyMenu(79, 803, 7884), ConnectionQueue.CopyMenu(79, 808, 490),
			ConnectionQueue.CopyMenu(80, 769, 7764), ConnectionQueue.CopyMenu(80, 775, 7766),
			ConnectionQueue.CopyMenu(82, 769, 340), ConnectionQueue.CopyMenu(82, 775, 7768), ConnectionQueue.CopyMenu(82, 780, 344), ConnectionQueue.CopyMenu(82, 783, 528), ConnectionQueue.CopyMenu(82, 785, 530), ConnectionQueue.CopyMenu(82, 803, 7770), ConnectionQueue.CopyMenu(82, 807, 342), ConnectionQueue.CopyMenu(82, 817, 7774),
			ConnectionQueue.CopyMenu(83, 769, 346), ConnectionQueue.CopyMenu(83, 770, 348), ConnectionQueue.CopyMenu(83, 775, 7776), ConnectionQueue.CopyMenu(83, 780, 352), ConnectionQueue.CopyMenu(83, 803, 7778), ConnectionQueue.CopyMenu(83, 806, 536), ConnectionQueue.CopyMenu(83, 807, 350),
			ConnectionQueue.CopyMenu(84, 775, 7786), ConnectionQueue.CopyMenu(84, 780, 356), ConnectionQueue.CopyMenu(84, 803, 7788), ConnectionQueue.CopyMenu(84, 806, 538), ConnectionQueue.CopyMenu(84, 807, 354), ConnectionQueue.CopyMenu(84, 813, 7792), ConnectionQueue.CopyMenu(84, 817, 7790),
			ConnectionQueue.CopyMenu(85, 768, 217), ConnectionQueue.CopyMenu(85, 769, 218), ConnectionQueue.CopyMenu(85, 770, 219), ConnectionQueue.CopyMenu(85, 771, 360), ConnectionQueue.CopyMenu(85, 772, 362), ConnectionQueue.CopyMenu(85, 774, 364), ConnectionQueue.CopyMenu(85, 776, 220), ConnectionQueue.CopyMenu(85, 777, 7910), ConnectionQueue.CopyMenu(85, 778, 366), ConnectionQueue.CopyMenu(85, 779, 368), ConnectionQueue.CopyMenu(85, 780, 467), ConnectionQueue.CopyMenu(85, 783, 532), ConnectionQueue.CopyMenu(85, 785, 534), ConnectionQueue.CopyMenu(85, 795, 431), ConnectionQueue.CopyMenu(85, 803, 7908), ConnectionQueue.CopyMenu(85, 804, 7794), ConnectionQueue.CopyMenu(85, 808, 370), ConnectionQueue.CopyMenu(85, 813, 7798), ConnectionQueue.CopyMenu(85, 816, 7796),
			ConnectionQueue.CopyMenu(86, 771, 7804), ConnectionQueue.CopyMenu(86, 803, 7806),
			ConnectionQueue.CopyMenu(87, 768, 7808), ConnectionQueue.CopyMenu(87, 769, 7810), ConnectionQueue.CopyMenu(87, 770, 372), ConnectionQueue.CopyMenu(87, 775, 7814), ConnectionQueue.CopyMenu(87, 776, 7812), ConnectionQueue.CopyMenu(87, 803, 7816),
			ConnectionQueue.CopyMenu(88, 775, 7818), ConnectionQueue.CopyMenu(88, 776, 7820),
			ConnectionQueue.CopyMenu(89, 768, 7922), ConnectionQueue.CopyMenu(89, 769, 221), ConnectionQueue.CopyMenu(89, 770, 374), ConnectionQueue.CopyMenu(89, 771, 7928), ConnectionQueue.CopyMenu(89, 772, 562), ConnectionQueue.CopyMenu(89, 775, 7822), ConnectionQueue.CopyMenu(89, 776, 376), ConnectionQueue.CopyMenu(89, 777, 7926), ConnectionQueue.CopyMenu(89, 803, 7924),
			ConnectionQueue.CopyMenu(90, 769, 377), ConnectionQueue.CopyMenu(90, 770, 7824), ConnectionQueue.CopyMenu(90, 775, 379), ConnectionQueue.CopyMenu(90, 780, 381), ConnectionQueue.CopyMenu(90, 803, 7826), ConnectionQueue.CopyMenu(90, 817, 7828),
			ConnectionQueue.CopyMenu(97, 768, 224), ConnectionQueue.CopyMenu(97, 769, 225), ConnectionQueue.CopyMenu(97, 770, 226), ConnectionQueue.CopyMenu(97, 771, 227), ConnectionQueue.CopyMenu(97, 772, 257), ConnectionQueue.CopyMenu(97, 774, 259), ConnectionQueue.CopyMenu(97, 775, 551), ConnectionQueue.CopyMenu(97, 776, 228), ConnectionQueue.CopyMenu(97, 777, 7843), ConnectionQueue.CopyMenu(97, 778, 229), ConnectionQueue.CopyMenu(97, 780, 462), ConnectionQueue.CopyMenu(97, 783, 513), ConnectionQueue.CopyMenu(97, 785, 515), ConnectionQueue.CopyMenu(97, 803, 7841), ConnectionQueue.CopyMenu(97, 805, 7681), ConnectionQueue.CopyMenu(97, 808, 261),
			ConnectionQueue.CopyMenu(98, 775, 7683), ConnectionQueue.CopyMenu(98, 803, 7685), ConnectionQueue.CopyMenu(98, 817, 7687),
			ConnectionQueue.CopyMenu(99, 769, 263), ConnectionQueue.CopyMenu(99, 770, 265), ConnectionQueue.CopyMenu(99, 775, 267), ConnectionQueue.CopyMenu(99, 780, 269), ConnectionQueue.CopyMenu(99, 807, 231),
			ConnectionQueue.CopyMenu(100, 775, 7691), ConnectionQueue.CopyMenu(100, 780, 271), ConnectionQueue.CopyMenu(100, 803, 7693), ConnectionQueue.CopyMenu(100, 807, 7697), ConnectionQueue.CopyMenu(100, 813, 7699), ConnectionQueue.CopyMenu(100, 817, 7695),
			ConnectionQueue.CopyMenu(101, 768, 232), ConnectionQueue.CopyMenu(101, 769, 233), ConnectionQueue.CopyMenu(101, 770, 234), ConnectionQueue.CopyMenu(101, 771, 7869), ConnectionQueue.CopyMenu(101, 772, 275), ConnectionQueue.CopyMenu(101, 774, 277), ConnectionQueue.CopyMenu(101, 775, 279), ConnectionQueue.CopyMenu(101, 776, 235), ConnectionQueue.CopyMenu(101, 777, 7867), ConnectionQueue.CopyMenu(101, 780, 283), ConnectionQueue.CopyMenu(101, 783, 517), ConnectionQueue.CopyMenu(101, 785, 519), ConnectionQueue.CopyMenu(101, 803, 7865), ConnectionQueue.CopyMenu(101, 807, 553), ConnectionQueue.CopyMenu(101, 808, 281), ConnectionQueue.CopyMenu(101, 813, 7705), ConnectionQueue.CopyMenu(101, 816, 7707),
			ConnectionQueue.CopyMenu(102, 775, 7711),
			ConnectionQueue.CopyMenu(103, 769, 501), ConnectionQueue.CopyMenu(103, 770, 285), ConnectionQueue.CopyMenu(103, 772, 7713), ConnectionQueue.CopyMenu(103, 774, 287), ConnectionQueue.CopyMenu(103, 775, 289), ConnectionQueue.CopyMenu(103, 780, 487), ConnectionQueue.CopyMenu(103, 807, 291),
			ConnectionQueue.CopyMenu(104, 770, 293), ConnectionQueue.CopyMenu(104, 775, 7715), ConnectionQueue.CopyMenu(104, 776, 7719), ConnectionQueue.CopyMenu(104, 780, 543), ConnectionQueue.CopyMenu(104, 803, 7717), ConnectionQueue.CopyMenu(104, 807, 7721), ConnectionQueue.CopyMenu(104, 814, 7723), ConnectionQueue.CopyMenu(104, 817, 7830),
			ConnectionQueue.CopyMenu(105, 768, 236), ConnectionQueue.CopyMenu(105, 769, 237), ConnectionQueue.CopyMenu(105, 770, 238), ConnectionQueue.CopyMenu(105, 771, 297), ConnectionQueue.CopyMenu(105, 772, 299), ConnectionQueue.CopyMenu(105, 774, 301), ConnectionQueue.CopyMenu(105, 776, 239), ConnectionQueue.CopyMenu(105, 777, 7881), ConnectionQueue.CopyMenu(105, 780, 464), ConnectionQueue.CopyMenu(105, 783, 521), ConnectionQueue.CopyMenu(105, 785, 523), ConnectionQueue.CopyMenu(105, 803, 7883), ConnectionQueue.CopyMenu(105, 808, 303), ConnectionQueue.CopyMenu(105, 816, 7725),
			ConnectionQueue.CopyMenu(106, 770, 309), ConnectionQueue.CopyMenu(106, 780, 496),
			ConnectionQueue.CopyMenu(107, 769, 7729), ConnectionQueue.CopyMenu(107, 780, 489), ConnectionQueue.CopyMenu(107, 803, 7731), ConnectionQueue.CopyMenu(107, 807, 311), ConnectionQueue.CopyMenu(107, 817, 7733),
			ConnectionQueue.CopyMenu(108, 769, 314), ConnectionQueue.CopyMenu(108, 780, 318), ConnectionQueue.CopyMenu(108, 803, 7735), ConnectionQueue.CopyMenu(108, 807, 316), ConnectionQueue.CopyMenu(108, 813, 7741), ConnectionQueue.CopyMenu(108, 817, 7739),
			ConnectionQueue.CopyMenu(109, 769, 7743), ConnectionQueue.CopyMenu(109, 775, 7745), ConnectionQueue.CopyMenu(109, 803, 7747),
			ConnectionQueue.CopyMenu(110, 768, 505), ConnectionQueue.CopyMenu(110, 769, 324), ConnectionQueue.CopyMenu(110, 771, 241), ConnectionQueue.CopyMenu(110, 775, 7749), ConnectionQueue.CopyMenu(110, 780, 328), ConnectionQueue.CopyMenu(110, 803, 7751), ConnectionQueue.CopyMenu(110, 807, 326), ConnectionQueue.CopyMenu(110, 813, 7755), ConnectionQueue.CopyMenu(110, 817, 7753),
			ConnectionQueue.CopyMenu(111, 768, 242), ConnectionQueue.CopyMenu(111, 769, 243), ConnectionQueue.CopyMenu(111, 770, 244), ConnectionQueue.CopyMenu(111, 771, 245), ConnectionQueue.CopyMenu(111, 772, 333), ConnectionQueue.CopyMenu(111, 774, 335), ConnectionQueue.CopyMenu(111, 775, 559), ConnectionQueue.CopyMenu(111, 776, 246), ConnectionQueue.CopyMenu(111, 777, 7887), ConnectionQueue.CopyMenu(111, 779, 337), ConnectionQueue.CopyMenu(111, 780, 466), ConnectionQueue.CopyMenu(111, 783, 525), ConnectionQueue.CopyMenu(111, 785, 527), ConnectionQueue.CopyMenu(111, 795, 417), ConnectionQueue.CopyMenu(111, 803, 7885), ConnectionQueue.CopyMenu(111, 808, 491),
			ConnectionQueue.CopyMenu(112, 769, 7765), ConnectionQueue.CopyMenu(112, 775, 7767),
			ConnectionQueue.CopyMenu(114, 769, 341), ConnectionQueue.CopyMenu(114, 775, 7769), ConnectionQueue.CopyMenu(114, 780, 345), ConnectionQueue.CopyMenu(114, 783, 529), ConnectionQueue.CopyMenu(114, 785, 531), ConnectionQueue.CopyMenu(114, 803, 7771), ConnectionQueue.CopyMenu(114, 807, 343), ConnectionQueue.CopyMenu(114, 817, 7775),
			ConnectionQueue.CopyMenu(115, 769, 347), ConnectionQueue.CopyMenu(115, 770, 349), ConnectionQueue.CopyMenu(115, 775, 7777), ConnectionQueue.CopyMenu(115, 780, 353), ConnectionQueue.CopyMenu(115, 803, 7779), ConnectionQueue.CopyMenu(115, 806, 537), ConnectionQueue.CopyMenu(115, 807, 351),
			ConnectionQueue.CopyMenu(116, 775, 7787), ConnectionQueue.CopyMenu(116, 776, 7831), ConnectionQueue.CopyMenu(116, 780, 357), ConnectionQueue.CopyMenu(116, 803, 7789), ConnectionQueue.CopyMenu(116, 806, 539), ConnectionQueue.CopyMenu(116, 807, 355), ConnectionQueue.CopyMenu(116, 813, 7793), ConnectionQueue.CopyMenu(116, 817, 7791),
			ConnectionQueue.CopyMenu(117, 768, 249), ConnectionQueue.CopyMenu(117, 769, 250), ConnectionQueue.CopyMenu(117, 770, 251), ConnectionQueue.CopyMenu(117, 771, 361), ConnectionQueue.CopyMenu(117, 772, 363), ConnectionQueue.CopyMenu(117, 774, 365), ConnectionQueue.CopyMenu(117, 776, 252), ConnectionQueue.CopyMenu(117, 777, 7911), ConnectionQueue.CopyMenu(117, 778, 367), ConnectionQueue.CopyMenu(117, 779, 369), ConnectionQueue.CopyMenu(117, 780, 468), ConnectionQueue.CopyMenu(117, 783, 533), ConnectionQueue.CopyMenu(117, 785, 535), ConnectionQueue.CopyMenu(117, 795, 432), ConnectionQueue.CopyMenu(117, 803, 7909), ConnectionQueue.CopyMenu(117, 804, 7795), ConnectionQueue.CopyMenu(117, 808, 371), ConnectionQueue.CopyMenu(117, 813, 7799), ConnectionQueue.CopyMenu(117, 816, 7797),
			ConnectionQueue.CopyMenu(118, 771, 7805), ConnectionQueue.CopyMenu(118, 803, 7807),
			ConnectionQueue.CopyMenu(119, 768, 7809), ConnectionQueue.CopyMenu(119, 769, 7811), ConnectionQueue.CopyMenu(119, 770, 373), ConnectionQueue.CopyMenu(119, 775, 7815), ConnectionQueue.CopyMenu(119, 776, 7813), ConnectionQueue.CopyMenu(119, 778, 7832), ConnectionQueue.CopyMenu(119, 803, 7817),
			ConnectionQueue.CopyMenu(120, 775, 7819), ConnectionQueue.CopyMenu(120, 776, 7821),
			ConnectionQueue.CopyMenu(121, 768, 7923), ConnectionQueue.CopyMenu(121, 769, 253), ConnectionQueue.CopyMenu(121, 770, 375), ConnectionQueue.CopyMenu(121, 771, 7929), ConnectionQueue.CopyMenu(121, 772, 563), ConnectionQueue.CopyMenu(121, 775, 7823), ConnectionQueue.CopyMenu(121, 776, 255), ConnectionQueue.CopyMenu(121, 777, 7927), ConnectionQueue.CopyMenu(121, 778, 7833), ConnectionQueue.CopyMenu(121, 803, 7925),
			ConnectionQueue.CopyMenu(122, 769, 378), ConnectionQueue.CopyMenu(122, 770, 7825), ConnectionQueue.CopyMenu(122, 775, 380), ConnectionQueue.CopyMenu(122, 780, 382), ConnectionQueue.CopyMenu(122, 803, 7827), ConnectionQueue.CopyMenu(122, 817, 7829),
			ConnectionQueue.CopyMenu(168, 768, 8173), ConnectionQueue.CopyMenu(168, 769, 901), ConnectionQueue.CopyMenu(168, 834, 8129),
			ConnectionQueue.CopyMenu(194, 768, 7846), ConnectionQueue.CopyMenu(194, 769, 7844), ConnectionQueue.CopyMenu(194, 771, 7850), ConnectionQueue.CopyMenu(194, 777, 7848),
			ConnectionQueue.CopyMenu(196, 772, 478), ConnectionQueue.CopyMenu(197, 769, 506), ConnectionQueue.CopyMenu(198, 769, 508), ConnectionQueue.CopyMenu(198, 772, 482), ConnectionQueue.CopyMenu(199, 769, 7688),
			ConnectionQueue.CopyMenu(202, 768, 7872), ConnectionQueue.CopyMenu(202, 769, 7870), ConnectionQueue.CopyMenu(202, 771, 7876), ConnectionQueue.CopyMenu(202, 777, 7874),
			ConnectionQueue.CopyMenu(207, 769, 7726),
			ConnectionQueue.CopyMenu(212, 768, 7890), ConnectionQueue.CopyMenu(212, 769, 7888), ConnectionQueue.CopyMenu(212, 771, 7894), ConnectionQueue.CopyMenu(212, 777, 7892),
			ConnectionQueue.CopyMenu(213, 769, 7756), ConnectionQueue.CopyMenu(213, 772, 556), ConnectionQueue.CopyMenu(213, 776, 7758),
			ConnectionQueue.CopyMenu(214, 772, 554), ConnectionQueue.CopyMenu(216, 769, 510),
			ConnectionQueue.CopyMenu(220, 768, 475), ConnectionQueue.CopyMenu(220, 769, 471), ConnectionQueue.CopyMenu(220, 772, 469), ConnectionQueue.CopyMenu(220, 780, 473),
			ConnectionQueue.CopyMenu(226, 768, 7847), ConnectionQueue.CopyMenu(226, 769, 7845), ConnectionQueue.CopyMenu(226, 771, 7851), ConnectionQueue.CopyMenu(226, 777, 7849),
			ConnectionQueue.CopyMenu(228, 772, 479), ConnectionQueue.CopyMenu(229, 769, 507), ConnectionQueue.CopyMenu(230, 769, 509), ConnectionQueue.CopyMenu(230, 772, 483), ConnectionQueue.CopyMenu(231, 769, 7689),
			ConnectionQueue.CopyMenu(234, 768, 7873), ConnectionQueue.CopyMenu(234, 769, 7871), ConnectionQueue.CopyMenu(234, 771, 7877), ConnectionQueue.CopyMenu(234, 777, 7875),
			ConnectionQueue.CopyMenu(239, 769, 7727),
			ConnectionQueue.CopyMenu(244, 768, 7891), ConnectionQueue.CopyMenu(244, 769, 7889), ConnectionQueue.CopyMenu(244, 771, 7895), ConnectionQueue.CopyMenu(244, 777, 7893),
			ConnectionQueue.CopyMenu(245, 769, 7757), ConnectionQueue.CopyMenu(245, 772, 557), ConnectionQueue.CopyMenu(245, 776, 7759),
			ConnectionQueue.CopyMenu(246, 772, 555), ConnectionQueue.CopyMenu(248, 769, 511),
			ConnectionQueue.CopyMenu(252, 768, 476), ConnectionQueue.CopyMenu(252, 769, 472), ConnectionQueue.CopyMenu(252, 772, 470), ConnectionQueue.CopyMenu(252, 780, 474),
			ConnectionQueue.CopyMenu(258, 768, 7856), ConnectionQueue.CopyMenu(258, 769, 7854), ConnectionQueue.CopyMenu(258, 771, 7860), ConnectionQueue.CopyMenu(258, 777, 7858),
			ConnectionQueue.CopyMenu(259, 768, 7857), ConnectionQueue.CopyMenu(259, 769, 7855), ConnectionQueue.CopyMenu(259, 771, 7861), ConnectionQueue.CopyMenu(259, 777, 7859),
			ConnectionQueue.CopyMenu(274, 768, 7700), ConnectionQueue.CopyMenu(274, 769, 7702), ConnectionQueue.CopyMenu(275, 768, 7701), ConnectionQueue.CopyMenu(275, 769, 7703),
			ConnectionQueue.CopyMenu(332, 768, 7760), ConnectionQueue.CopyMenu(332, 769, 7762), ConnectionQueue.CopyMenu(333, 768, 7761), ConnectionQueue.CopyMenu(333, 769, 7763),
			ConnectionQueue.CopyMenu(346, 775, 7780), ConnectionQueue.CopyMenu(347, 775, 7781), ConnectionQueue.CopyMenu(352, 775, 7782), ConnectionQueue.CopyMenu(353, 775, 7783),
			ConnectionQueue.CopyMenu(360, 769, 7800), ConnectionQueue.CopyMenu(361, 769, 7801), ConnectionQueue.CopyMenu(362, 776, 7802), ConnectionQueue.CopyMenu(363, 776, 7803),
			ConnectionQueue.CopyMenu(383, 775, 7835),
			ConnectionQueue.CopyMenu(416, 768, 7900), ConnectionQueue.CopyMenu(416, 769, 7898), ConnectionQueue.CopyMenu(416, 771, 7904), ConnectionQueue.CopyMenu(416, 777, 7902), ConnectionQueue.CopyMenu(416, 803, 7906),
			ConnectionQueue.CopyMenu(417, 768, 7901), ConnectionQueue.CopyMenu(417, 769, 7899), ConnectionQueue.CopyMenu(417, 771, 7905), ConnectionQueue.CopyMenu(417, 777, 7903), ConnectionQueue.CopyMenu(417, 803, 7907),
			ConnectionQueue.CopyMenu(431, 768, 7914), ConnectionQueue.CopyMenu(431, 769, 7912), ConnectionQueue.CopyMenu(431, 771, 7918), ConnectionQueue.CopyMenu(431, 777, 7916), ConnectionQueue.CopyMenu(431, 803, 7920),
			ConnectionQueue.CopyMenu(432, 768, 7915), ConnectionQueue.CopyMenu(432, 769, 7913), ConnectionQueue.CopyMenu(432, 771, 7919), ConnectionQueue.CopyMenu(432, 777, 7917), ConnectionQueue.CopyMenu(432, 803, 7921),
			ConnectionQueue.CopyMenu(439, 780, 494), ConnectionQueue.CopyMenu(490, 772, 492), ConnectionQueue.CopyMenu(491, 772, 493), ConnectionQueue.CopyMenu(550, 772, 480), ConnectionQueue.CopyMenu(551, 772, 481), ConnectionQueue.CopyMenu(552, 774, 7708), ConnectionQueue.CopyMenu(553, 774, 7709), ConnectionQueue.CopyMenu(558, 772, 560), ConnectionQueue.CopyMenu(559, 772, 561), ConnectionQueue.CopyMenu(658, 780, 495), ConnectionQueue.CopyMenu(776, 769, 0),
			ConnectionQueue.CopyMenu(913, 768, 8122), ConnectionQueue.CopyMenu(913, 769, 902), ConnectionQueue.CopyMenu(913, 772, 8121), ConnectionQueue.CopyMenu(913, 774, 8120), ConnectionQueue.CopyMenu(913, 787, 7944), ConnectionQueue.CopyMenu(913, 788, 7945), ConnectionQueue.CopyMenu(913, 837, 8124),
			ConnectionQueue.CopyMenu(917, 768, 8136), ConnectionQueue.CopyMenu(917, 769, 904), ConnectionQueue.CopyMenu(917, 787, 7960), ConnectionQueue.CopyMenu(917, 788, 7961),
			ConnectionQueue.CopyMenu(919, 768, 8138), ConnectionQueue.CopyMenu(919, 769, 905), ConnectionQueue.CopyMenu(919, 787, 7976), ConnectionQueue.CopyMenu(919, 788, 7977), ConnectionQueue.CopyMenu(919, 837, 8140),
			ConnectionQueue.CopyMenu(921, 768, 8154), ConnectionQueue.CopyMenu(921, 769, 906), ConnectionQueue.CopyMenu(921, 772, 8153), ConnectionQueue.CopyMenu(921, 774, 8152), ConnectionQueue.CopyMenu(921, 776, 938), ConnectionQueue.CopyMenu(921, 787, 7992), ConnectionQueue.CopyMenu(921, 788, 7993),
			ConnectionQueue.CopyMenu(927, 768, 8184), ConnectionQueue.CopyMenu(927, 769, 908), ConnectionQueue.CopyMenu(927, 787, 8008), ConnectionQueue.CopyMenu(927, 788, 8009),
			ConnectionQueue.CopyMenu(929, 788, 8172),
			ConnectionQueue.CopyMenu(933, 768, 8170), ConnectionQueue.CopyMenu(933, 769, 910), ConnectionQueue.CopyMenu(933, 772, 8169), ConnectionQueue.CopyMenu(933, 774, 8168), ConnectionQueue.CopyMenu(933, 776, 939), ConnectionQueue.CopyMenu(933, 788, 8025),
			ConnectionQueue.CopyMenu(937, 768, 8186), ConnectionQueue.CopyMenu(937, 769, 911), ConnectionQueue.CopyMenu(937, 787, 8040), ConnectionQueue.CopyMenu(937, 788, 8041), ConnectionQueue.CopyMenu(937, 837, 8188),
			ConnectionQueue.CopyMenu(940, 837, 8116), ConnectionQueue.CopyMenu(942, 837, 8132),
			ConnectionQueue.CopyMenu(945, 768, 8048), ConnectionQueue.CopyMenu(945, 769, 940), ConnectionQueue.CopyMenu(945, 772, 8113), ConnectionQueue.CopyMenu(945, 774, 8112), ConnectionQueue.CopyMenu(945, 787, 7936), ConnectionQueue.CopyMenu(945, 788, 7937), ConnectionQueue.CopyMenu(945, 834, 8118), ConnectionQueue.CopyMenu(945, 837, 8115),
			ConnectionQueue.CopyMenu(949, 768, 8050), ConnectionQueue.CopyMenu(949, 769, 941), ConnectionQueue.CopyMenu(949, 787, 7952), ConnectionQueue.CopyMenu(949, 788, 7953),
			ConnectionQueue.CopyMenu(951, 768, 8052), ConnectionQueue.CopyMenu(951, 769, 942), ConnectionQueue.CopyMenu(951, 787, 7968), ConnectionQueue.CopyMenu(951, 788, 7969), ConnectionQueue.CopyMenu(951, 834, 8134), ConnectionQueue.CopyMenu(951, 837, 8131),
			ConnectionQueue.CopyMenu(953, 768, 8054), ConnectionQueue.CopyMenu(953, 769, 943), ConnectionQueue.CopyMenu(953, 772, 8145), ConnectionQueue.CopyMenu(953, 774, 8144), ConnectionQueue.CopyMenu(953, 776, 970), ConnectionQueue.CopyMenu(953, 787, 7984), ConnectionQueue.CopyMenu(953, 788, 7985), ConnectionQueue.CopyMenu(953, 834, 8150),
			ConnectionQueue.CopyMenu(959, 768, 8056), ConnectionQueue.CopyMenu(959, 769, 972), ConnectionQueue.CopyMenu(959, 787, 8000), ConnectionQueue.CopyMenu(959, 788, 8001),
			ConnectionQueue.CopyMenu(961, 787, 8164), ConnectionQueue.CopyMenu(961, 788, 8165),
			ConnectionQueue.CopyMenu(965, 768, 8058), ConnectionQueue.CopyMenu(965, 769, 973), ConnectionQueue.CopyMenu(965, 772, 8161), ConnectionQueue.CopyMenu(965, 774, 8160), ConnectionQueue.CopyMenu(965, 776, 971), ConnectionQueue.CopyMenu(965, 787, 8016), ConnectionQueue.CopyMenu(965, 788, 8017), ConnectionQueue.CopyMenu(965, 834, 8166),
			ConnectionQueue.CopyMenu(969, 768, 8060), ConnectionQueue.CopyMenu(969, 769, 974), ConnectionQueue.CopyMenu(969, 787, 8032), ConnectionQueue.CopyMenu(969, 788, 8033), ConnectionQueue.CopyMenu(969, 834, 8182), ConnectionQueue.CopyMenu(969, 837, 8179),
			ConnectionQueue.CopyMenu(970, 768, 8146), ConnectionQueue.CopyMenu(970, 769, 912), ConnectionQueue.CopyMenu(970, 834, 8151),
			ConnectionQueue.CopyMenu(971, 768, 8162), ConnectionQueue.CopyMenu(971, 769, 944), ConnectionQueue.CopyMenu(971, 834, 8167),
			ConnectionQueue.CopyMenu(974, 837, 8180), ConnectionQueue.CopyMenu(978, 769, 979), ConnectionQueue.CopyMenu(978, 776, 980),
			ConnectionQueue.CopyMenu(1030, 776, 1031), ConnectionQueue.CopyMenu(1040, 774, 1232), ConnectionQueue.CopyMenu(1040, 776, 1234), ConnectionQueue.CopyMenu(1043, 769, 1027),
			ConnectionQueue.CopyMenu(1045, 768, 1024), ConnectionQueue.CopyMenu(1045, 774, 1238), ConnectionQueue.CopyMenu(1045, 776, 1025),
			ConnectionQueue.CopyMenu(1046, 774, 1217), ConnectionQueue.CopyMenu(1046, 776, 1244), ConnectionQueue.CopyMenu(1047, 776, 1246),
			ConnectionQueue.CopyMenu(1048, 768, 1037), ConnectionQueue.CopyMenu(1048, 772, 1250), ConnectionQueue.CopyMenu(1048, 774, 1049), ConnectionQueue.CopyMenu(1048, 776, 1252),
			ConnectionQueue.CopyMenu(1050, 769, 1036), ConnectionQueue.CopyMenu(1054, 776, 1254),
			ConnectionQueue.CopyMenu(1059, 772, 1262), ConnectionQueue.CopyMenu(1059, 774, 1038), ConnectionQueue.CopyMenu(1059, 776, 1264), ConnectionQueue.CopyMenu(1059, 779, 1266),
			ConnectionQueue.CopyMenu(1063, 776, 1268), ConnectionQueue.CopyMenu(1067, 776, 1272), ConnectionQueue.CopyMenu(1069, 776, 1260),
			ConnectionQueue.CopyMenu(1072, 774, 1233), ConnectionQueue.CopyMenu(1072, 776, 1235), ConnectionQueue.CopyMenu(1075, 769, 1107),
			ConnectionQueue.CopyMenu(1077, 768, 1104), ConnectionQueue.CopyMenu(1077, 774, 1239), ConnectionQueue.CopyMenu(1077, 776, 1105),
			ConnectionQueue.CopyMenu(1078, 774, 1218), ConnectionQueue.CopyMenu(1078, 776, 1245), ConnectionQueue.CopyMenu(1079, 776, 1247),
			ConnectionQueue.CopyMenu(1080, 768, 1117), ConnectionQueue.CopyMenu(1080, 772, 1251), ConnectionQueue.CopyMenu(1080, 774, 1081), ConnectionQueue.CopyMenu(1080, 776, 1253),
			ConnectionQueue.CopyMenu(1082, 769, 1116), ConnectionQueue.CopyMenu(1086, 776, 1255),
			ConnectionQueue.CopyMenu(1091, 772, 1263), ConnectionQueue.CopyMenu(1091, 774, 1118), ConnectionQueue.CopyMenu(1091, 776, 1265), ConnectionQueue.CopyMenu(1091, 779, 1267),
			ConnectionQueue.CopyMenu(1095, 776, 1269), ConnectionQueue.CopyMenu(1099, 776, 1273), ConnectionQueue.CopyMenu(1101, 776, 1261), ConnectionQueue.CopyMenu(1110, 776, 1111),
			ConnectionQueue.CopyMenu(1140, 783, 1142), ConnectionQueue.CopyMenu(1141, 783, 1143),
			ConnectionQueue.CopyMenu(1240, 776, 1242), ConnectionQueue.CopyMenu(1241, 776, 1243), ConnectionQueue.CopyMenu(1256, 776, 1258), ConnectionQueue.CopyMenu(1257, 776, 1259)
		};

		#endregion Internal members
	}
}
