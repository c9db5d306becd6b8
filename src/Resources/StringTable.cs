/*
 * Turns slices of one static byte table into strings on demand and keeps each result for reuse.
 * The static constructor creates the byte array and then rewrites every byte in place with an XOR
 * key that depends on the byte's position, so the getters only ever read the rewritten bytes. Each
 * numbered getter checks its own slot in the string array and calls the shared decoder only when
 * that slot is null, passing a fixed byte offset and byte length. The decoder reads that slice as
 * UTF-8, stores the text in the same slot and returns it. The slices lie end to end from byte 0 to
 * byte 4781, and each getter's slot index equals the number in its name.
 */
namespace Resources
{
    /// <summary>
    /// Layout and character-set settings govern instance fields and marshalling. This class
    /// declares only static fields, so LayoutKind.Auto has no instance fields to arrange and
    /// CharSet.Auto has no string fields to marshal.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(
        System.Runtime.InteropServices.LayoutKind.Auto,
        CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// The byte table that every getter slices. Once the static constructor has finished, it
        /// holds the XOR-rewritten bytes rather than the literal values in the initializer. It is
        /// internal and writable, so code elsewhere in the assembly that edits or replaces it
        /// changes what later first calls decode. Strings already in Cache stay as they are,
        /// because a filled slot is returned without these bytes being read again.
        /// </summary>
        internal static byte[] EncryptedData;
        /// <summary>
        /// One slot per getter, indexed by the number in the getter's name, 0 through 171. A null
        /// slot means the string has not been decoded yet, and a non-null slot is returned as it
        /// is. Decode never stores null, because Encoding.GetString returns a string even for zero
        /// bytes, so a filled slot stays filled unless other code writes to this array.
        /// </summary>
        internal static string[] Cache;

        /// <summary>
        /// Shared by all getters. It turns bytes offset through offset + length - 1 of
        /// EncryptedData into text and memoizes that text in Cache[index]. It does no range checks
        /// of its own. A slice that runs past the end of the array makes Encoding.GetString throw
        /// ArgumentOutOfRangeException. An index of 172 or more makes the cache write throw
        /// IndexOutOfRangeException, after the string has already been built.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            // The length counts bytes, not characters. A multi-byte UTF-8 sequence becomes one
            // char or a surrogate pair, so the string can be shorter than length. Encoding.UTF8
            // replaces invalid sequences with U+FFFD instead of throwing, so a boundary that
            // splits a sequence produces replacement characters rather than an exception.
            string value = System.Text.Encoding.UTF8
                .GetString(EncryptedData, offset, length);
            // Storing the text before returning it is what makes later calls cheap, because the
            // getter's null check then finds this entry and skips decoding. There is no lock here.
            // Two threads making the first call for the same slot can both decode and both write,
            // each from the same slice, and the later write replaces the earlier one.
            Cache[index] = value;
            // The caller gets the same instance that was just cached, so the first call and every
            // later call return the identical reference.
            return value;
        }

        /// <summary>
        /// This getter is public, but it sits in an internal class, so only code that can see
        /// StringTable can call it. It reads the first slice, bytes 0 through 10 (11 bytes). Its
        /// end, 0 + 11 = 11, is where GetString1 starts, and every later getter continues the chain
        /// the same way.
        /// </summary>
        public static string GetString0()
        {
            // The null-coalescing operator runs Decode only when the slot is null. The first call
            // pays for the UTF-8 conversion, and every later call returns the string already held
            // in Cache[0].
            return Cache[0] 
                ?? Decode(0, 0, 11);
        }

        /// <summary>
        /// Offset 11 comes from GetString0's 0 + 11. This slice covers bytes 11 through 78, and 11
        /// + 68 = 79 is the offset GetString2 uses.
        /// </summary>
        public static string GetString1()
        {
            return Cache[1] 
                ?? Decode(1, 11, 68);
        }

        /// <summary>
        /// Bytes 79 through 186 (108 bytes). Each offset in this class equals the sum of all
        /// earlier lengths, here 11 + 68 = 79. If one length changes while later offsets stay the
        /// same, neighbouring slices overlap or leave a gap.
        /// </summary>
        public static string GetString2()
        {
            return Cache[2] 
                ?? Decode(2, 79, 108);
        }

        /// <summary>
        /// Bytes 187 through 248, because 79 + 108 = 187 and 187 + 62 = 249, the next offset.
        /// </summary>
        public static string GetString3()
        {
            return Cache[3] 
                ?? Decode(3, 187, 62);
        }

        public static string GetString4()
        {
            return Cache[4] 
                ?? Decode(4, 249, 52);
        }

        public static string GetString5()
        {
            return Cache[5] 
                ?? Decode(5, 301, 44);
        }

        /// <summary>
        /// Same length as GetString0 (11 bytes) but at offset 345, so it reads other bytes. It also
        /// uses a different XOR key for each position, so equal lengths say nothing about equal
        /// text.
        /// </summary>
        public static string GetString6()
        {
            return Cache[6] 
                ?? Decode(6, 345, 11);
        }

        public static string GetString7()
        {
            return Cache[7] 
                ?? Decode(7, 356, 41);
        }

        public static string GetString8()
        {
            return Cache[8] 
                ?? Decode(8, 397, 13);
        }

        /// <summary>
        /// Bytes 410 through 476 (67 bytes). It follows GetString8's slice, 397 + 13 = 410, and
        /// ends where GetString10 begins at 477.
        /// </summary>
        public static string GetString9()
        {
            return Cache[9] 
                ?? Decode(9, 410, 67);
        }

        public static string GetString10()
        {
            return Cache[10] 
                ?? Decode(10, 477, 10);
        }

        public static string GetString11()
        {
            return Cache[11] 
                ?? Decode(11, 487, 50);
        }

        public static string GetString12()
        {
            return Cache[12] 
                ?? Decode(12, 537, 8);
        }

        public static string GetString13()
        {
            return Cache[13] 
                ?? Decode(13, 545, 7);
        }

        public static string GetString14()
        {
            return Cache[14] 
                ?? Decode(14, 552, 8);
        }

        /// <summary>
        /// 21 bytes from 560, ending at 580. 560 + 21 = 581 is GetString16's offset.
        /// </summary>
        public static string GetString15()
        {
            return Cache[15] 
                ?? Decode(15, 560, 21);
        }

        public static string GetString16()
        {
            return Cache[16] 
                ?? Decode(16, 581, 12);
        }

        public static string GetString17()
        {
            return Cache[17] 
                ?? Decode(17, 593, 17);
        }

        public static string GetString18()
        {
            return Cache[18] 
                ?? Decode(18, 610, 16);
        }

        public static string GetString19()
        {
            return Cache[19] 
                ?? Decode(19, 626, 20);
        }

        public static string GetString20()
        {
            return Cache[20] 
                ?? Decode(20, 646, 9);
        }

        public static string GetString21()
        {
            return Cache[21] 
                ?? Decode(21, 655, 12);
        }

        public static string GetString22()
        {
            return Cache[22] 
                ?? Decode(22, 667, 10);
        }

        public static string GetString23()
        {
            return Cache[23] 
                ?? Decode(23, 677, 10);
        }

        public static string GetString24()
        {
            return Cache[24] 
                ?? Decode(24, 687, 8);
        }

        public static string GetString25()
        {
            return Cache[25] 
                ?? Decode(25, 695, 8);
        }

        public static string GetString26()
        {
            return Cache[26] 
                ?? Decode(26, 703, 19);
        }

        public static string GetString27()
        {
            return Cache[27] 
                ?? Decode(27, 722, 8);
        }

        public static string GetString28()
        {
            return Cache[28] 
                ?? Decode(28, 730, 9);
        }

        public static string GetString29()
        {
            return Cache[29] 
                ?? Decode(29, 739, 12);
        }

        public static string GetString30()
        {
            return Cache[30] 
                ?? Decode(30, 751, 11);
        }

        public static string GetString31()
        {
            return Cache[31] 
                ?? Decode(31, 762, 10);
        }

        /// <summary>
        /// A 6-byte slice at 772, followed by the 4-byte slice of GetString33 at 778. 772 + 6 = 778
        /// and 778 + 4 = 782 keep the chain unbroken.
        /// </summary>
        public static string GetString32()
        {
            return Cache[32] 
                ?? Decode(32, 772, 6);
        }

        public static string GetString33()
        {
            return Cache[33] 
                ?? Decode(33, 778, 4);
        }

        public static string GetString34()
        {
            return Cache[34] 
                ?? Decode(34, 782, 13);
        }

        public static string GetString35()
        {
            return Cache[35] 
                ?? Decode(35, 795, 9);
        }

        public static string GetString36()
        {
            return Cache[36] 
                ?? Decode(36, 804, 11);
        }

        public static string GetString37()
        {
            return Cache[37] 
                ?? Decode(37, 815, 14);
        }

        public static string GetString38()
        {
            return Cache[38] 
                ?? Decode(38, 829, 17);
        }

        public static string GetString39()
        {
            return Cache[39] 
                ?? Decode(39, 846, 21);
        }

        public static string GetString40()
        {
            return Cache[40] 
                ?? Decode(40, 867, 13);
        }

        /// <summary>
        /// GetString41, GetString42 and GetString43 each read 17 bytes, at 880, 897 and 914 in
        /// turn. 880 + 3 × 17 = 931 is where GetString44 starts.
        /// </summary>
        public static string GetString41()
        {
            return Cache[41] 
                ?? Decode(41, 880, 17);
        }

        public static string GetString42()
        {
            return Cache[42] 
                ?? Decode(42, 897, 17);
        }

        public static string GetString43()
        {
            return Cache[43] 
                ?? Decode(43, 914, 17);
        }

        /// <summary>
        /// GetString44 and GetString45 both read 21 bytes, at 931 and 952. Together they end at
        /// 973, GetString46's offset.
        /// </summary>
        public static string GetString44()
        {
            return Cache[44] 
                ?? Decode(44, 931, 21);
        }

        public static string GetString45()
        {
            return Cache[45] 
                ?? Decode(45, 952, 21);
        }

        public static string GetString46()
        {
            return Cache[46] 
                ?? Decode(46, 973, 15);
        }

        public static string GetString47()
        {
            return Cache[47] 
                ?? Decode(47, 988, 18);
        }

        public static string GetString48()
        {
            return Cache[48] 
                ?? Decode(48, 1006, 10);
        }

        /// <summary>
        /// Bytes 1016 through 1073 (58 bytes). 1006 + 10 = 1016 follows on from GetString48.
        /// </summary>
        public static string GetString49()
        {
            return Cache[49] 
                ?? Decode(49, 1016, 58);
        }

        /// <summary>
        /// 74 bytes from 1074. 1074 + 74 = 1148 is the start of the longest slice in the table.
        /// </summary>
        public static string GetString50()
        {
            return Cache[50] 
                ?? Decode(50, 1074, 74);
        }

        /// <summary>
        /// The longest slice, 415 bytes from 1148 through 1562, so its first call does the most
        /// decoding work of any getter. 1148 + 415 = 1563 is GetString52's offset.
        /// </summary>
        public static string GetString51()
        {
            return Cache[51] 
                ?? Decode(51, 1148, 415);
        }

        public static string GetString52()
        {
            return Cache[52] 
                ?? Decode(52, 1563, 13);
        }

        /// <summary>
        /// GetString53 and GetString55 both take 67 bytes, at 1576 and 1688. GetString54 and
        /// GetString56 both take 45 bytes, at 1643 and 1755. The four slices alternate and end at
        /// 1800.
        /// </summary>
        public static string GetString53()
        {
            return Cache[53] 
                ?? Decode(53, 1576, 67);
        }

        public static string GetString54()
        {
            return Cache[54] 
                ?? Decode(54, 1643, 45);
        }

        public static string GetString55()
        {
            return Cache[55] 
                ?? Decode(55, 1688, 67);
        }

        public static string GetString56()
        {
            return Cache[56] 
                ?? Decode(56, 1755, 45);
        }

        public static string GetString57()
        {
            return Cache[57] 
                ?? Decode(57, 1800, 18);
        }

        public static string GetString58()
        {
            return Cache[58] 
                ?? Decode(58, 1818, 82);
        }

        /// <summary>
        /// 122 bytes from 1900 through 2021, the second-longest slice. 1818 + 82 = 1900 places it
        /// right after GetString58.
        /// </summary>
        public static string GetString59()
        {
            return Cache[59] 
                ?? Decode(59, 1900, 122);
        }

        public static string GetString60()
        {
            return Cache[60] 
                ?? Decode(60, 2022, 76);
        }

        /// <summary>
        /// GetString61 through GetString63 are three 18-byte slices at 2098, 2116 and 2134. 2098 +
        /// 3 × 18 = 2152 is GetString64's offset.
        /// </summary>
        public static string GetString61()
        {
            return Cache[61] 
                ?? Decode(61, 2098, 18);
        }

        public static string GetString62()
        {
            return Cache[62] 
                ?? Decode(62, 2116, 18);
        }

        public static string GetString63()
        {
            return Cache[63] 
                ?? Decode(63, 2134, 18);
        }

        public static string GetString64()
        {
            return Cache[64] 
                ?? Decode(64, 2152, 15);
        }

        public static string GetString65()
        {
            return Cache[65] 
                ?? Decode(65, 2167, 12);
        }

        public static string GetString66()
        {
            return Cache[66] 
                ?? Decode(66, 2179, 12);
        }

        public static string GetString67()
        {
            return Cache[67] 
                ?? Decode(67, 2191, 12);
        }

        public static string GetString68()
        {
            return Cache[68] 
                ?? Decode(68, 2203, 9);
        }

        public static string GetString69()
        {
            return Cache[69] 
                ?? Decode(69, 2212, 21);
        }

        public static string GetString70()
        {
            return Cache[70] 
                ?? Decode(70, 2233, 7);
        }

        /// <summary>
        /// A 3-byte slice at 2240, between GetString70's 7 bytes (2233 + 7 = 2240) and
        /// GetString72's start at 2243.
        /// </summary>
        public static string GetString71()
        {
            return Cache[71] 
                ?? Decode(71, 2240, 3);
        }

        public static string GetString72()
        {
            return Cache[72] 
                ?? Decode(72, 2243, 7);
        }

        public static string GetString73()
        {
            return Cache[73] 
                ?? Decode(73, 2250, 10);
        }

        public static string GetString74()
        {
            return Cache[74] 
                ?? Decode(74, 2260, 7);
        }

        /// <summary>
        /// A 1-byte slice at 2267. A single byte below 0x80 decodes to one char. A single byte at
        /// 0x80 or above is not a complete UTF-8 sequence, so Encoding.UTF8 turns it into U+FFFD.
        /// </summary>
        public static string GetString75()
        {
            return Cache[75] 
                ?? Decode(75, 2267, 1);
        }

        public static string GetString76()
        {
            return Cache[76] 
                ?? Decode(76, 2268, 7);
        }

        public static string GetString77()
        {
            return Cache[77] 
                ?? Decode(77, 2275, 8);
        }

        public static string GetString78()
        {
            return Cache[78] 
                ?? Decode(78, 2283, 15);
        }

        public static string GetString79()
        {
            return Cache[79] 
                ?? Decode(79, 2298, 3);
        }

        /// <summary>
        /// The only zero-length slice. GetString with length 0 returns an empty, non-null string,
        /// so the slot is filled and later calls take the cached path. Offset 2301 is 2298 + 3 from
        /// GetString79.
        /// </summary>
        public static string GetString80()
        {
            return Cache[80] 
                ?? Decode(80, 2301, 0);
        }

        /// <summary>
        /// It starts at 2301, the same offset as GetString80, because that getter reads no bytes.
        /// 2301 + 6 = 2307 is the offset of the next 1-byte slice.
        /// </summary>
        public static string GetString81()
        {
            return Cache[81] 
                ?? Decode(81, 2301, 6);
        }

        public static string GetString82()
        {
            return Cache[82] 
                ?? Decode(82, 2307, 1);
        }

        /// <summary>
        /// GetString83 through GetString89 are seven 9-byte slices starting at 2308. 2308 + 7 × 9 =
        /// 2371 is exactly the offset of GetString90.
        /// </summary>
        public static string GetString83()
        {
            return Cache[83] 
                ?? Decode(83, 2308, 9);
        }

        public static string GetString84()
        {
            return Cache[84] 
                ?? Decode(84, 2317, 9);
        }

        public static string GetString85()
        {
            return Cache[85] 
                ?? Decode(85, 2326, 9);
        }

        public static string GetString86()
        {
            return Cache[86] 
                ?? Decode(86, 2335, 9);
        }

        public static string GetString87()
        {
            return Cache[87] 
                ?? Decode(87, 2344, 9);
        }

        public static string GetString88()
        {
            return Cache[88] 
                ?? Decode(88, 2353, 9);
        }

        public static string GetString89()
        {
            return Cache[89] 
                ?? Decode(89, 2362, 9);
        }

        /// <summary>
        /// 32 bytes from 2371 through 2402, directly after the run of 9-byte slices.
        /// </summary>
        public static string GetString90()
        {
            return Cache[90] 
                ?? Decode(90, 2371, 32);
        }

        public static string GetString91()
        {
            return Cache[91] 
                ?? Decode(91, 2403, 23);
        }

        public static string GetString92()
        {
            return Cache[92] 
                ?? Decode(92, 2426, 45);
        }

        public static string GetString93()
        {
            return Cache[93] 
                ?? Decode(93, 2471, 6);
        }

        public static string GetString94()
        {
            return Cache[94] 
                ?? Decode(94, 2477, 24);
        }

        public static string GetString95()
        {
            return Cache[95] 
                ?? Decode(95, 2501, 18);
        }

        public static string GetString96()
        {
            return Cache[96] 
                ?? Decode(96, 2519, 21);
        }

        public static string GetString97()
        {
            return Cache[97] 
                ?? Decode(97, 2540, 20);
        }

        /// <summary>
        /// GetString98 through GetString101 each read 4 bytes, from 2560 to 2575. The next four
        /// getters then read 1 byte each at 2576, 2577, 2578 and 2579.
        /// </summary>
        public static string GetString98()
        {
            return Cache[98] 
                ?? Decode(98, 2560, 4);
        }

        public static string GetString99()
        {
            return Cache[99] 
                ?? Decode(99, 2564, 4);
        }

        public static string GetString100()
        {
            return Cache[100] 
                ?? Decode(100, 2568, 4);
        }

        public static string GetString101()
        {
            return Cache[101] 
                ?? Decode(101, 2572, 4);
        }

        public static string GetString102()
        {
            return Cache[102] 
                ?? Decode(102, 2576, 1);
        }

        public static string GetString103()
        {
            return Cache[103] 
                ?? Decode(103, 2577, 1);
        }

        public static string GetString104()
        {
            return Cache[104] 
                ?? Decode(104, 2578, 1);
        }

        public static string GetString105()
        {
            return Cache[105] 
                ?? Decode(105, 2579, 1);
        }

        /// <summary>
        /// A 2-byte slice at 2580, after the four single bytes (2576 + 4 = 2580). 2580 + 2 = 2582
        /// is GetString107's offset.
        /// </summary>
        public static string GetString106()
        {
            return Cache[106] 
                ?? Decode(106, 2580, 2);
        }

        public static string GetString107()
        {
            return Cache[107] 
                ?? Decode(107, 2582, 19);
        }

        public static string GetString108()
        {
            return Cache[108] 
                ?? Decode(108, 2601, 10);
        }

        public static string GetString109()
        {
            return Cache[109] 
                ?? Decode(109, 2611, 20);
        }

        public static string GetString110()
        {
            return Cache[110] 
                ?? Decode(110, 2631, 12);
        }

        /// <summary>
        /// GetString111 through GetString117 are seven 2-byte slices from 2643. 2643 + 7 × 2 = 2657
        /// is GetString118's offset. Two bytes may form one char from a two-byte UTF-8 sequence or
        /// two separate chars.
        /// </summary>
        public static string GetString111()
        {
            return Cache[111] 
                ?? Decode(111, 2643, 2);
        }

        public static string GetString112()
        {
            return Cache[112] 
                ?? Decode(112, 2645, 2);
        }

        public static string GetString113()
        {
            return Cache[113] 
                ?? Decode(113, 2647, 2);
        }

        public static string GetString114()
        {
            return Cache[114] 
                ?? Decode(114, 2649, 2);
        }

        public static string GetString115()
        {
            return Cache[115] 
                ?? Decode(115, 2651, 2);
        }

        public static string GetString116()
        {
            return Cache[116] 
                ?? Decode(116, 2653, 2);
        }

        public static string GetString117()
        {
            return Cache[117] 
                ?? Decode(117, 2655, 2);
        }

        public static string GetString118()
        {
            return Cache[118] 
                ?? Decode(118, 2657, 13);
        }

        /// <summary>
        /// 107 bytes from 2670 through 2776. 2657 + 13 = 2670 follows on from GetString118.
        /// </summary>
        public static string GetString119()
        {
            return Cache[119] 
                ?? Decode(119, 2670, 107);
        }

        public static string GetString120()
        {
            return Cache[120] 
                ?? Decode(120, 2777, 64);
        }

        public static string GetString121()
        {
            return Cache[121] 
                ?? Decode(121, 2841, 83);
        }

        public static string GetString122()
        {
            return Cache[122] 
                ?? Decode(122, 2924, 58);
        }

        public static string GetString123()
        {
            return Cache[123] 
                ?? Decode(123, 2982, 32);
        }

        public static string GetString124()
        {
            return Cache[124] 
                ?? Decode(124, 3014, 23);
        }

        public static string GetString125()
        {
            return Cache[125] 
                ?? Decode(125, 3037, 51);
        }

        public static string GetString126()
        {
            return Cache[126] 
                ?? Decode(126, 3088, 39);
        }

        public static string GetString127()
        {
            return Cache[127] 
                ?? Decode(127, 3127, 26);
        }

        /// <summary>
        /// A 1-byte slice at 3153 between two longer ones. 3127 + 26 = 3153 and 3153 + 1 = 3154.
        /// </summary>
        public static string GetString128()
        {
            return Cache[128] 
                ?? Decode(128, 3153, 1);
        }

        public static string GetString129()
        {
            return Cache[129] 
                ?? Decode(129, 3154, 45);
        }

        public static string GetString130()
        {
            return Cache[130] 
                ?? Decode(130, 3199, 71);
        }

        public static string GetString131()
        {
            return Cache[131] 
                ?? Decode(131, 3270, 23);
        }

        public static string GetString132()
        {
            return Cache[132] 
                ?? Decode(132, 3293, 10);
        }

        /// <summary>
        /// 74 bytes from 3303 through 3376. 3293 + 10 = 3303 follows on from GetString132.
        /// </summary>
        public static string GetString133()
        {
            return Cache[133] 
                ?? Decode(133, 3303, 74);
        }

        public static string GetString134()
        {
            return Cache[134] 
                ?? Decode(134, 3377, 18);
        }

        public static string GetString135()
        {
            return Cache[135] 
                ?? Decode(135, 3395, 37);
        }

        public static string GetString136()
        {
            return Cache[136] 
                ?? Decode(136, 3432, 18);
        }

        public static string GetString137()
        {
            return Cache[137] 
                ?? Decode(137, 3450, 41);
        }

        public static string GetString138()
        {
            return Cache[138] 
                ?? Decode(138, 3491, 57);
        }

        public static string GetString139()
        {
            return Cache[139] 
                ?? Decode(139, 3548, 40);
        }

        public static string GetString140()
        {
            return Cache[140] 
                ?? Decode(140, 3588, 35);
        }

        /// <summary>
        /// A 5-byte slice at 3623, between GetString140's 35 bytes (3588 + 35 = 3623) and
        /// GetString142 at 3628.
        /// </summary>
        public static string GetString141()
        {
            return Cache[141] 
                ?? Decode(141, 3623, 5);
        }

        public static string GetString142()
        {
            return Cache[142] 
                ?? Decode(142, 3628, 30);
        }

        public static string GetString143()
        {
            return Cache[143] 
                ?? Decode(143, 3658, 19);
        }

        public static string GetString144()
        {
            return Cache[144] 
                ?? Decode(144, 3677, 14);
        }

        public static string GetString145()
        {
            return Cache[145] 
                ?? Decode(145, 3691, 18);
        }

        /// <summary>
        /// A 4-byte slice at 3709. 3691 + 18 = 3709 and 3709 + 4 = 3713.
        /// </summary>
        public static string GetString146()
        {
            return Cache[146] 
                ?? Decode(146, 3709, 4);
        }

        public static string GetString147()
        {
            return Cache[147] 
                ?? Decode(147, 3713, 23);
        }

        public static string GetString148()
        {
            return Cache[148] 
                ?? Decode(148, 3736, 59);
        }

        public static string GetString149()
        {
            return Cache[149] 
                ?? Decode(149, 3795, 32);
        }

        public static string GetString150()
        {
            return Cache[150] 
                ?? Decode(150, 3827, 37);
        }

        public static string GetString151()
        {
            return Cache[151] 
                ?? Decode(151, 3864, 10);
        }

        public static string GetString152()
        {
            return Cache[152] 
                ?? Decode(152, 3874, 71);
        }

        public static string GetString153()
        {
            return Cache[153] 
                ?? Decode(153, 3945, 44);
        }

        public static string GetString154()
        {
            return Cache[154] 
                ?? Decode(154, 3989, 32);
        }

        public static string GetString155()
        {
            return Cache[155] 
                ?? Decode(155, 4021, 38);
        }

        public static string GetString156()
        {
            // GetString158 and GetString159 both read 32 bytes, at 4163 and 4195. 4163 + 2 × 32 =
            // 4227 is GetString160's offset.
            return Cache[156] 
                ?? Decode(156, 4059, 44);
        }

        public static string GetString157()
        {
            return Cache[157] 
                ?? Decode(157, 4103, 60);
        }

        public static string GetString158()
        {
            return Cache[158] 
                ?? Decode(158, 4163, 32);
        }

        public static string GetString159()
        {
            return Cache[159] 
                ?? Decode(159, 4195, 32);
        }

        public static string GetString160()
        {
            return Cache[160] 
                ?? Decode(160, 4227, 44);
        }

        /// <summary>
        /// 85 bytes from 4271 through 4355, the longest slice after 2670's. 4227 + 44 = 4271.
        /// </summary>
        public static string GetString161()
        {
            return Cache[161] 
                ?? Decode(161, 4271, 85);
        }

        public static string GetString162()
        {
            return Cache[162] 
                ?? Decode(162, 4356, 25);
        }

        public static string GetString163()
        {
            return Cache[163] 
                ?? Decode(163, 4381, 59);
        }

        public static string GetString164()
        {
            return Cache[164] 
                ?? Decode(164, 4440, 48);
        }

        public static string GetString165()
        {
            return Cache[165] 
                ?? Decode(165, 4488, 34);
        }

        public static string GetString166()
        {
            return Cache[166] 
                ?? Decode(166, 4522, 54);
        }

        public static string GetString167()
        {
            return Cache[167] 
                ?? Decode(167, 4576, 64);
        }

        public static string GetString168()
        {
            return Cache[168] 
                ?? Decode(168, 4640, 31);
        }

        /// <summary>
        /// A 9-byte slice at 4671. 4640 + 31 = 4671 and 4671 + 9 = 4680.
        /// </summary>
        public static string GetString169()
        {
            return Cache[169] 
                ?? Decode(169, 4671, 9);
        }

        public static string GetString170()
        {
            return Cache[170] 
                ?? Decode(170, 4680, 46);
        }

        /// <summary>
        /// The last slot and the last slice, bytes 4726 through 4780. 4726 + 55 = 4781, so
        /// EncryptedData needs at least 4781 bytes or this first call throws. Index 171 is Cache's
        /// last valid slot, since the array has 172 slots.
        /// </summary>
        public static string GetString171()
        {
            return Cache[171] 
                ?? Decode(171, 4726, 55);
        }
        /// <summary>
        /// The runtime runs this once, before the first access to any static member. So Cache and
        /// EncryptedData are ready before any getter runs, and before outside code reads either
        /// field. Other threads that touch the type during initialization wait until it finishes,
        /// so none of them sees the XOR pass half done.
        /// </summary>
        static StringTable()
        {
            // 172 slots, one for each getter from GetString0 through GetString171. They all start
            // as null, the "not decoded yet" marker that the getters test.
            Cache =
            new string[172];
            // The literal values here are not what the getters read, because the loop below
            // rewrites every byte in place right after the array is created. Any edited value must
            // already be combined with the same position-based key, or its slice decodes to
            // different text.
            EncryptedData = new byte[]
            {
203,199,201,219,195,220,130,199,209,204,206,72,38,61,65,29,
2,88,58,27,93,60,21,94,49,15,83,50,22,84,55,32,
105,9,41,106,12,43,111,14,41,96,1,47,110,45,41,102,
27,36,112,39,34,124,29,34,113,18,59,116,50,38,114,0,
125,8,105,126,13,110,82,14,99,116,3,96,121,221,196,12,
122,97,29,65,70,28,126,95,17,112,89,18,117,75,23,118,
106,40,75,92,45,77,109,46,64,103,35,66,109,36,69,107,
57,88,117,58,93,92,63,95,125,48,81,93,62,112,119,60,
179,143,203,168,187,204,174,161,193,162,138,194,167,172,199,164,
153,216,185,166,221,190,163,222,176,178,211,177,183,211,139,168,
239,166,144,234,140,157,234,155,175,230,191,180,229,134,147,230,
155,165,251,152,137,252,157,130,241,147,146,248,150,141,241,173,
210,136,234,203,141,236,197,142,225,223,131,226,198,132,231,240,
153,249,217,154,252,219,159,254,217,144,241,223,146,200,233,144,
231,211,171,200,229,170,232,252,164,214,215,162,199,208,167,196,
228,184,217,206,189,222,195,103,114,20,63,62,49,59,49,123,
235,219,193,218,128,238,217,217,202,141,239,224,211,211,204,151,
148,233,221,202,206,208,210,206,215,192,158,229,217,220,209,219,
216,238,251,249,225,225,255,232,175,246,243,228,244,100,7,13,
121,24,36,122,28,48,127,30,33,112,19,4,117,21,53,118,
104,79,11,106,69,12,109,67,7,106,106,8,127,67,7,100,
81,30,92,72,24,106,107,199,210,161,149,156,159,153,144,180,
166,170,186,164,130,160,175,172,174,159,146,164,171,174,170,161,
155,183,185,171,179,152,179,178,181,191,181,130,175,185,183,152,
95,95,77,81,113,110,20,111,22,96,17,101,31,79,75,73,
83,95,89,64,77,17,86,78,93,93,107,116,100,101,123,103,
87,43,239,172,147,233,155,168,225,129,173,226,133,164,231,134,
153,248,154,174,253,156,185,254,147,189,248,187,187,244,149,170,
130,213,212,138,239,208,143,236,201,134,196,208,128,242,243,134,
251,236,155,248,192,156,253,234,145,242,239,75,86,14,13,12,
51,102,5,4,99,43,40,22,7,17,18,14,20,26,100,162,
255,198,190,206,251,21,15,18,28,176,209,255,190,240,247,179,
52,59,75,40,5,74,8,28,68,54,55,66,39,48,71,36,
4,88,57,46,93,62,35,135,146,247,209,197,211,227,221,216,
239,198,237,250,253,238,235,232,210,226,242,228,232,243,205,225,
221,244,247,254,242,250,223,252,254,246,254,245,247,229,209,227,
143,133,156,160,138,169,131,142,151,144,173,136,136,146,144,128,
137,168,144,150,140,139,190,143,151,146,155,188,159,153,129,129,
175,184,132,166,160,168,142,191,167,162,171,140,175,169,177,177,
191,168,155,160,189,179,185,174,135,189,164,184,186,155,187,187,
77,105,90,76,79,68,101,94,103,77,65,67,74,66,64,102,
79,73,74,92,80,75,111,73,83,71,85,114,79,84,88,80,
73,100,125,103,122,91,109,127,101,102,116,85,111,106,97,86,
127,111,108,112,112,120,111,84,97,67,113,100,101,114,112,69,
11,30,27,12,10,61,9,0,3,10,14,8,8,0,48,12,
23,30,40,22,14,10,12,41,29,3,32,30,6,2,4,57,
47,45,60,15,34,46,63,37,22,49,41,38,33,34,54,12,
41,11,55,41,43,47,19,45,55,61,2,52,38,50,53,33,
254,210,216,204,234,202,216,204,203,207,244,200,203,194,232,196,
201,207,236,203,215,216,219,216,192,214,212,242,196,210,213,193,
239,239,201,253,202,234,255,238,240,234,240,245,239,232,234,203,
255,227,236,214,253,252,233,239,224,246,254,242,243,214,225,225,
133,173,141,157,141,135,164,130,142,138,132,128,159,148,160,128,
156,154,141,149,138,190,144,156,128,158,163,158,131,153,144,165,
171,191,160,154,160,160,163,183,167,142,169,175,179,179,161,182,
138,183,185,160,142,176,177,178,182,188,162,190,133,184,161,187,
78,123,71,68,65,75,67,95,77,112,79,84,72,67,116,68,
78,83,127,86,81,88,80,88,97,74,94,82,115,89,85,87,
102,110,108,71,97,125,97,108,110,66,108,96,116,106,71,100,
118,126,118,125,127,109,85,121,64,118,96,116,119,99,85,121,
11,25,5,42,15,3,9,3,6,2,18,40,2,32,11,10,
29,23,29,42,7,17,31,41,29,24,21,31,63,4,36,7,
47,38,33,60,35,14,47,57,43,53,33,53,35,35,8,44,
57,62,54,42,59,20,57,36,6,59,53,113,53,56,58,35,
207,217,220,204,220,143,139,214,146,222,135,129,207,212,132,203,
213,207,152,218,209,210,204,220,198,218,210,221,211,151,195,220,
254,227,168,253,230,234,172,249,251,243,229,161,161,252,181,248,
189,181,204,241,251,191,255,242,252,229,245,227,226,242,230,181,
205,144,216,148,201,207,143,140,140,141,143,149,198,149,129,145,
143,137,150,217,144,138,144,145,210,156,130,209,151,215,190,134,
165,165,139,166,160,185,169,191,182,166,178,135,167,164,176,170,
168,162,248,176,176,172,168,188,188,176,181,255,234,133,135,148,
97,78,81,127,79,67,89,72,28,31,109,78,66,82,72,80,
73,5,79,91,93,9,110,72,66,88,98,4,112,112,5,108,
98,78,94,115,104,63,99,116,69,86,48,46,54,105,72,110,
46,87,41,80,102,119,36,124,36,118,101,95,81,114,32,84,
28,15,91,48,38,10,34,88,7,59,48,54,32,2,87,53,
12,61,43,19,10,44,48,50,49,60,35,22,79,59,53,18,
51,30,61,3,63,39,29,40,23,117,118,7,4,4,0,33,
20,40,62,33,42,24,11,9,42,30,57,43,24,47,28,20,
200,230,204,227,237,255,232,158,247,203,150,207,149,149,194,226,
139,247,254,219,242,209,237,209,230,196,243,244,198,213,128,226,
207,255,216,237,204,249,255,191,213,202,217,194,243,208,177,236,
217,202,246,201,209,239,218,199,200,188,167,247,250,221,242,222,
188,189,166,158,152,171,163,187,137,200,140,176,176,211,150,176,
177,204,191,144,136,186,186,171,197,178,186,176,199,195,147,128,
255,253,140,240,157,254,161,134,175,175,129,180,181,143,149,139,
175,145,162,131,230,150,151,191,163,228,161,182,227,184,174,228,
102,71,109,24,70,68,24,96,105,122,81,88,113,98,17,79,
83,119,116,111,79,72,123,11,97,5,93,6,103,109,70,123,
96,82,48,38,127,54,123,69,73,102,90,69,52,100,86,87,
120,110,109,80,123,42,107,95,103,99,98,32,92,96,35,86,
1,95,63,6,29,36,59,46,73,46,24,38,94,33,13,1,
75,30,73,11,38,13,50,57,17,9,1,19,79,37,24,0,
33,127,127,60,121,124,27,28,127,126,124,110,11,40,32,48,
54,46,43,103,98,26,36,45,61,61,53,63,34,105,21,4,
235,233,148,134,235,215,220,194,204,198,206,213,152,155,139,247,
233,250,243,220,199,233,221,209,199,214,142,193,217,218,219,209,
229,249,231,167,228,252,227,227,217,198,210,211,201,213,217,165,
220,250,241,245,251,251,188,233,253,179,252,254,247,243,180,229,
133,134,135,141,129,157,131,205,145,151,129,149,147,148,196,129,
143,158,216,141,145,223,140,152,128,128,153,130,130,146,154,129,
234,173,161,165,171,239,160,162,161,168,238,154,131,149,150,138,
136,134,248,159,191,182,176,184,182,243,164,190,246,187,187,180,
78,11,88,70,67,64,72,66,80,76,0,82,82,70,80,80,
73,27,94,80,82,90,6,29,105,118,98,99,121,101,105,21,
76,106,97,101,107,107,44,121,109,35,115,96,112,98,36,117,
117,118,119,125,113,109,115,61,97,103,113,101,99,100,52,113,
31,14,72,29,1,79,28,8,16,16,9,18,18,2,10,17,
90,29,17,21,27,95,16,18,17,24,94,42,51,37,38,58,
24,22,104,15,47,38,32,40,38,99,52,46,102,52,37,51,
63,123,40,54,51,48,56,50,32,60,112,34,34,54,32,32,
217,139,206,192,194,202,150,141,208,198,208,196,199,211,251,196,
214,218,202,212,205,145,214,206,221,221,235,244,228,229,251,231,
215,171,111,48,62,108,14,7,106,60,20,98,7,16,103,7,
56,120,27,48,125,28,32,126,17,51,115,18,3,116,22,52,
9,105,76,10,109,68,15,108,76,11,74,76,5,102,91,13,
68,71,27,120,65,28,125,86,23,87,65,23,99,96,23,116,
93,40,73,119,45,78,91,46,67,92,250,225,157,130,150,151,
149,137,133,249,57,102,108,62,80,89,56,110,66,52,85,66,
201,169,138,202,173,134,207,174,158,192,163,129,197,164,177,198,
184,154,219,187,154,220,191,150,209,178,158,210,181,154,215,182,
137,232,138,166,237,142,128,229,165,160,233,152,162,228,133,144,
249,153,148,250,159,181,255,156,153,240,145,178,245,150,139,246,
235,244,139,235,239,140,236,236,134,220,253,132,203,255,135,231,
232,157,238,212,155,192,201,158,243,228,147,240,200,148,245,226,
169,202,215,170,206,205,23,8,16,17,15,19,27,103,163,252,
234,184,218,211,182,224,200,190,211,196,179,211,244,180,215,252,
73,40,20,74,45,15,79,46,55,64,34,0,69,37,0,70,
57,16,91,56,16,91,3,32,87,30,40,82,55,28,81,17,
59,109,29,30,109,14,27,110,3,61,99,0,17,100,5,26,
160,187,126,54,16,121,0,21,117,26,41,116,56,13,119,20,
68,13,127,76,8,64,98,11,126,107,7,77,74,8,88,111,
28,96,100,31,105,90,26,82,124,22,73,69,17,126,77,16,
100,81,43,72,96,41,91,104,37,74,121,36,104,93,39,68,
116,61,67,69,56,72,121,50,110,89,57,81,103,62,66,70,
204,132,166,204,151,156,202,186,135,197,143,175,192,176,129,204,
186,138,222,165,149,217,147,179,212,164,149,222,138,189,210,162,
175,237,167,135,232,160,130,235,158,139,230,157,134,224,177,135,
249,154,182,252,167,172,250,138,183,245,191,159,240,139,156,53,
140,252,205,143,193,225,133,237,211,67,64,136,230,214,141,243,
233,157,215,247,94,153,235,216,148,220,254,81,144,216,250,144,
243,255,104,4,168,211,196,41,164,212,229,165,254,202,162,221,
212,184,217,243,182,247,241,184,252,201,183,253,250,177,200,213,
77,30,42,156,72,56,9,75,57,63,70,54,3,65,56,45,
92,32,36,95,41,26,91,60,25,85,43,45,80,32,17,83,
58,63,110,18,18,105,27,40,100,31,40,103,29,27,98,18,
63,114,31,8,120,4,0,123,5,54,117,13,9,113,15,9,
12,124,77,175,188,170,189,208,181,166,165,170,170,190,223,167,
163,191,185,160,195,178,179,209,166,166,220,166,179,219,160,189,
230,141,154,143,156,138,157,240,149,134,133,138,138,158,255,135,
131,159,153,128,227,140,157,241,129,134,150,131,147,134,233,152,
101,101,124,97,98,118,23,111,123,103,97,120,27,106,107,9,
110,110,20,110,123,19,104,117,30,117,98,10,116,110,103,112,
94,91,71,90,51,34,61,95,80,86,76,68,60,65,86,64,
75,38,85,86,80,75,84,81,75,40,82,72,91,88,90,65,
34,47,41,48,83,41,62,40,51,94,55,36,35,44,40,60,
65,57,33,61,63,38,65,59,32,54,33,76,33,50,49,62,
6,18,115,0,0,27,9,31,20,2,12,124,0,21,1,20,
103,31,25,16,18,6,103,20,28,7,21,3,0,22,24,104,
77,7,4,152,73,3,0,159,69,15,12,146,65,11,8,145,
139,137,139,141,147,142,250,239,247,226,141,252,249,249,224,253,
198,210,179,203,215,203,205,212,191,184,194,216,213,194,208,213,
213,200,165,223,204,218,205,160,203,214,209,195,218,206,175,215,
179,166,167,167,186,167,209,214,160,186,173,174,168,179,172,161,
187,162,197,180,177,171,169,170,183,167,184,183,164,164,181,166,
159,184,173,189,186,166,162,170,177,237,170,178,169,169,159,128,
136,137,151,139,131,255,52,117,127,54,126,75,53,84,65,54,
168,138,203,171,138,204,175,134,193,162,142,201,140,138,199,164,
133,211,134,133,221,190,131,222,177,158,211,178,181,212,182,154,
237,160,190,236,158,135,239,140,169,224,130,137,229,133,142,225,
162,155,240,145,178,252,159,154,241,144,133,242,148,190,247,150,
193,136,235,225,141,237,254,137,223,220,135,245,206,132,229,242,
153,250,198,154,255,230,159,253,240,40,53,35,36,56,38,40,
106,163,224,228,171,225,214,174,193,214,163,195,231,164,198,225,
185,216,243,186,223,241,180,247,255,176,209,238,190,233,232,182,
43,20,75,40,5,74,8,28,68,54,55,66,39,48,71,36,
4,88,57,46,93,62,35,135,146,232,245,227,228,248,230,232,
170,99,32,36,107,33,22,110,1,22,99,3,39,100,6,33,
121,24,51,122,31,49,127,30,63,112,19,18,117,21,59,114,
65,93,13,121,102,12,109,70,1,97,104,2,100,109,0,90,
103,30,85,97,29,125,110,27,100,94,21,78,67,20,117,98,
41,74,118,42,79,88,47,76,93,32,64,67,157,130,150,151,
149,137,133,249,54,119,113,56,124,73,51,82,67,52,86,116,
201,169,140,202,173,132,207,172,140,199,159,188,195,138,188,198,
187,144,221,157,143,217,169,170,209,178,167,210,183,137,215,180,
157,232,137,150,52,47,33,32,47,35,76,110,103,99,87,107,
117,116,98,124,122,94,112,124,96,126,99,49,117,118,120,121,
15,15,72,68,67,66,55,61,35,55,40,60,70,51,5,23,
29,30,12,89,24,22,16,24,82,26,3,75,86,44,38,48,
25,30,4,29,19,111,10,36,46,38,96,37,41,34,55,101,
20,20,12,121,59,39,53,46,38,125,112,3,51,35,33,39,
196,194,198,206,142,202,193,221,214,218,128,205,207,212,208,139,
225,242,246,255,241,226,156,251,219,223,213,145,211,207,221,198,
254,248,166,169,207,251,248,232,239,243,244,232,232,224,164,241,
245,187,234,252,255,251,178,198,209,220,222,197,211,217,192,200,
202,185,137,158,206,165,191,162,172,195,146,132,135,131,222,197,
161,166,163,171,187,172,169,177,166,174,208,187,165,184,186,213,
163,184,232,172,163,191,184,180,236,227,146,164,178,178,182,171,
179,181,191,249,187,178,172,169,171,243,188,184,165,163,250,142,
120,110,123,124,98,123,113,13,102,70,83,68,84,78,69,73,
83,65,89,77,87,80,82,29,84,82,89,93,83,83,20,29,
120,110,123,124,98,123,44,100,113,35,110,116,106,107,45,43,
58,73,125,109,107,109,114,116,124,116,48,116,123,103,96,108,
74,7,1,26,26,65,55,62,55,32,35,36,53,52,57,69,
62,30,11,28,12,22,29,17,27,9,21,21,86,87,21,25,
43,57,37,97,61,102,98,22,16,6,19,20,10,19,25,101,
28,58,49,53,59,59,124,41,61,115,34,52,55,51,116,49,
223,206,136,221,193,143,220,200,208,208,201,210,210,194,202,209,
154,221,209,213,219,159,208,210,209,216,158,145,228,210,192,192,
248,229,225,231,233,175,233,224,242,247,249,161,234,238,247,241,
180,192,185,184,191,218,196,222,215,195,196,216,217,217,181,180,
203,182,200,196,195,194,204,190,131,149,133,178,136,136,139,159,
159,159,185,149,159,141,145,142,210,144,145,157,154,146,144,219,
234,152,169,191,167,161,171,237,226,170,180,164,171,180,234,229,
153,180,182,173,187,177,168,231,242,136,139,130,131,148,151,144,
121,120,117,9,104,70,64,72,2,80,65,87,67,67,4,68,
84,95,24,95,82,74,79,85,87,87,16,69,89,23,80,92,
121,96,38,82,47,46,45,72,80,81,79,83,39,38,37,88,
58,93,121,112,114,122,120,61,102,124,48,98,119,97,113,53,
14,30,13,73,26,0,76,29,7,17,19,8,21,19,1,11,
14,91,30,16,18,26,92,17,29,16,27,95,45,86,85,84,
15,19,11,12,30,27,5,2,12,98,97,96,27,103,45,43,
122,8,57,47,59,12,50,50,61,41,53,53,23,59,53,39,
199,216,146,137,131,130,129,141,227,199,196,242,200,200,203,223,
223,155,219,216,210,211,217,217,146,213,223,195,150,218,209,198,
249,234,239,236,180,175,171,170,162,174,173,172,213,233,235,234,
224,254,184,244,247,241,233,233,247,224,176,173,171,183,164,187,
202,170,138,134,156,155,133,131,133,205,147,143,137,136,158,128,
158,164,153,149,159,141,145,142,220,153,131,158,152,132,154,154,
165,177,173,150,162,160,171,227,182,187,180,162,170,174,161,171,
174,132,171,188,189,173,185,169,252,185,163,190,184,162,167,176,
88,108,71,70,73,67,73,197,136,174,200,137,154,196,166,141,
217,184,145,218,189,131,6,29,96,86,93,88,88,83,117,89,
107,121,101,234,143,164,239,143,138,224,129,162,229,134,162,225,
167,135,254,145,142,252,157,136,241,145,156,242,151,136,247,151,
200,136,235,192,141,236,208,142,225,195,131,224,193,132,229,252,
153,251,250,154,252,219,159,254,235,144,243,194,149,244,252,150,
203,229,172,244,210,169,196,221,161,194,235,164,226,246,162,208,
205,97,120,11,12,10,16,24,177,210,254,182,194,200,178,221,
58,72,41,2,75,11,29,75,55,52,67,32,49,68,37,27,
89,58,47,90,63,32,134,157,243,192,217,208,153,227,219,222,
243,228,218,236,227,230,226,233,195,239,225,243,235,100,5,46,
121,25,16,122,31,60,127,28,52,119,45,13,112,31,4,118,
107,126,11,107,98,12,109,114,5,90,80,2,100,109,12,90,
110,24,121,110,29,125,94,30,113,90,19,114,74,20,119,85,
41,74,111,42,79,86,47,77,64,36,121,113,37,69,78,45,
101,79,59,88,73,60,94,121,49,80,73,50,85,100,55,86,
162,200,169,135,202,146,176,203,170,179,195,160,141,194,128,148,
220,174,175,3,30,220,190,153,209,176,169,210,181,132,215,182,
130,232,137,167,235,134,134,228,155,167,227,128,173,226,160,180,
252,142,143,35,62,252,159,187,241,144,172,242,148,161,247,150,
214,141,235,236,139,207,221,142,227,205,133,238,240,130,218,242,
153,250,211,156,218,206,154,232,229,73,80,146,244,220,151,246,
230,168,203,250,173,204,204,174,193,255,163,194,236,164,198,252,
185,216,208,186,223,241,185,210,196,182,238,198,181,214,255,176,
14,26,78,60,57,149,140,254,219,205,195,129,210,200,207,192,
212,155,209,202,158,214,210,203,211,223,217,213,152,151,247,217,
239,234,250,224,224,232,172,249,237,232,229,239,166,230,234,225,
186,253,247,235,253,246,242,250,178,245,229,253,250,183,231,236,
132,136,198,10,108,75,15,110,123,0,99,82,5,100,108,6,
123,85,29,105,114,25,96,98,17,114,91,20,82,70,18,96,
93,241,232,42,76,107,47,78,91,32,67,114,37,68,76,38,
91,117,62,66,106,57,74,109,49,82,123,52,114,102,50,64,
189,17,8,206,151,159,207,175,168,203,159,181,197,166,179,198,
184,159,219,186,167,220,191,142,209,176,184,210,183,153,210,174,
190,237,158,185,237,142,167,232,166,178,230,148,145,61,36,94,
73,66,86,90,62,76,87,84,66,78,48,92,99,99,113,109,
74,7,7,10,5,79,15,2,23,15,4,65,8,8,16,69,
24,30,88,24,29,14,9,20,0,22,20,95,86,54,26,26,
62,35,45,59,110,60,53,35,33,99,48,51,41,36,33,54,
41,123,49,42,126,51,53,54,55,63,41,113,36,34,58,59,
195,197,207,135,245,252,245,227,225,131,230,224,239,235,249,133,
247,206,204,220,198,159,217,207,192,220,194,139,150,236,231,236,
196,200,168,218,218,206,222,217,223,163,205,244,242,226,252,165,
246,244,251,242,190,254,255,236,231,250,226,244,242,185,180,198,
158,138,154,157,135,129,139,205,145,154,142,130,142,149,139,139,
147,129,153,141,151,144,146,211,169,160,169,191,181,215,167,190,
131,155,149,233,137,160,163,170,174,166,224,146,191,169,167,229,
179,168,248,189,183,172,189,191,190,182,180,241,191,185,244,166,
79,95,92,64,64,72,95,3,121,112,121,111,101,7,98,100,
115,119,101,25,127,74,72,85,87,93,68,88,85,86,64,92,
101,101,40,111,111,102,96,104,102,45,91,82,95,73,71,37,
73,78,91,90,91,76,79,64,50,64,105,127,117,127,102,122,
4,2,18,8,26,6,3,3,66,0,15,12,22,11,1,17,
31,31,88,10,11,28,31,24,1,0,22,4,26,27,13,91,
17,24,17,7,13,111,10,12,22,2,12,97,3,21,22,10,
8,6,120,24,48,127,41,51,58,50,62,53,58,50,48,117,
207,211,203,204,222,219,197,194,204,131,207,194,197,210,214,215,
223,223,152,221,203,205,213,211,213,147,195,200,216,212,142,149,
209,216,209,199,205,175,201,195,198,222,160,204,243,243,225,253,
186,247,247,250,245,191,238,248,254,246,241,226,243,243,186,246,
139,133,139,140,130,131,137,137,138,151,148,145,149,221,203,202,
146,148,148,144,154,158,133,142,223,153,128,223,145,158,128,157,
191,169,230,160,161,224,173,189,171,236,182,240,233,163,165,177,
191,245,178,170,177,177,135,152,128,129,159,131,139,247,51,112,
183,205,191,140,205,172,171,206,161,159,195,163,153,196,165,139,
223,180,174,220,128,168,223,188,153,214,148,128,208,162,163,214,
139,156,235,136,176,236,141,154,225,130,159,59,38
            };
            // One pass over the whole array. The key depends only on the position i, so the pass
            // needs no other state.
            for (int i = 0; i < EncryptedData.Length; i++)
            {
                // Each byte is XORed with i and then with 170. The cast to byte keeps only the low
                // 8 bits, so the effective key is (i & 0xFF) ^ 170 and repeats every 256 bytes.
                // For example, i = 0 gives key 170, i = 1 gives 171, i = 5 gives 175, and i = 256
                // gives 170 again. XOR undoes itself, so a second pass would bring back the
                // literal values, but the pass runs only here.
                EncryptedData[i] = (byte)(EncryptedData[i] ^ i ^ 170);
            }
        }
    }

   
}
