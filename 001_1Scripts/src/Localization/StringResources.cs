/*
 * Serves fifty strings from one byte table. The static constructor restores each byte in place.
 * Each numbered accessor then decodes a fixed UTF-8 byte range on its first call and caches the
 * result in its own slot. The ranges sit back to back, each offset being the previous offset plus
 * the previous length. For example, index 1 starts at 0 + 3 = 3 and index 2 at 3 + 14 = 17.
 */
using System.Text;

namespace Localization
{
    internal class StringResources
    {
        /// <summary>
        /// Holds the encoded table until the static constructor rewrites it in place. After that it
        /// holds the plain UTF-8 bytes that Decode reads.
        /// </summary>
        internal static byte[] EncodedBytes;
        /// <summary>
        /// One slot per accessor, where null means not decoded yet. Once a slot is filled, its
        /// accessor returns it without reading EncodedBytes again.
        /// </summary>
        internal static string[] CachedStrings;

        /// <summary>
        /// Decodes length bytes starting at offset and stores the result in slot index. Lengths
        /// count bytes, not characters, so a range with multi-byte characters yields fewer chars
        /// than its length.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            var value = Encoding.UTF8.GetString(EncodedBytes, offset, length);
            CachedStrings[index] = value;
            return value;
        }

        /// <summary>
        /// The ?? operator calls Decode only while the slot is null. Each range must lie inside the
        /// table, or Encoding.GetString throws ArgumentOutOfRangeException.
        /// </summary>
        public static string GetString00() => CachedStrings[0] ?? Decode(0, 0, 3);
        public static string GetString01() => CachedStrings[1] ?? Decode(1, 3, 14);
        public static string GetString02() => CachedStrings[2] ?? Decode(2, 17, 23);
        public static string GetString03() => CachedStrings[3] ?? Decode(3, 40, 5);
        public static string GetString04() => CachedStrings[4] ?? Decode(4, 45, 6);
        public static string GetString05() => CachedStrings[5] ?? Decode(5, 51, 5);
        public static string GetString06() => CachedStrings[6] ?? Decode(6, 56, 4);
        public static string GetString07() => CachedStrings[7] ?? Decode(7, 60, 4);
        public static string GetString08() => CachedStrings[8] ?? Decode(8, 64, 4);
        public static string GetString09() => CachedStrings[9] ?? Decode(9, 68, 8);
        public static string GetString10() => CachedStrings[10] ?? Decode(10, 76, 8);
        public static string GetString11() => CachedStrings[11] ?? Decode(11, 84, 5);
        public static string GetString12() => CachedStrings[12] ?? Decode(12, 89, 6);
        public static string GetString13() => CachedStrings[13] ?? Decode(13, 95, 7);
        public static string GetString14() => CachedStrings[14] ?? Decode(14, 102, 3);
        public static string GetString15() => CachedStrings[15] ?? Decode(15, 105, 31);
        public static string GetString16() => CachedStrings[16] ?? Decode(16, 136, 5);
        public static string GetString17() => CachedStrings[17] ?? Decode(17, 141, 10);
        public static string GetString18() => CachedStrings[18] ?? Decode(18, 151, 17);
        public static string GetString19() => CachedStrings[19] ?? Decode(19, 168, 7);
        public static string GetString20() => CachedStrings[20] ?? Decode(20, 175, 4);
        public static string GetString21() => CachedStrings[21] ?? Decode(21, 179, 4);
        public static string GetString22() => CachedStrings[22] ?? Decode(22, 183, 4);
        public static string GetString23() => CachedStrings[23] ?? Decode(23, 187, 4);
        public static string GetString24() => CachedStrings[24] ?? Decode(24, 191, 4);
        public static string GetString25() => CachedStrings[25] ?? Decode(25, 195, 5);
        public static string GetString26() => CachedStrings[26] ?? Decode(26, 200, 6);
        public static string GetString27() => CachedStrings[27] ?? Decode(27, 206, 7);
        public static string GetString28() => CachedStrings[28] ?? Decode(28, 213, 4);
        public static string GetString29() => CachedStrings[29] ?? Decode(29, 217, 5);
        public static string GetString30() => CachedStrings[30] ?? Decode(30, 222, 4);
        public static string GetString31() => CachedStrings[31] ?? Decode(31, 226, 4);
        public static string GetString32() => CachedStrings[32] ?? Decode(32, 230, 13);
        public static string GetString33() => CachedStrings[33] ?? Decode(33, 243, 13);
        public static string GetString34() => CachedStrings[34] ?? Decode(34, 256, 17);
        public static string GetString35() => CachedStrings[35] ?? Decode(35, 273, 10);
        public static string GetString36() => CachedStrings[36] ?? Decode(36, 283, 10);
        public static string GetString37() => CachedStrings[37] ?? Decode(37, 293, 3);
        public static string GetString38() => CachedStrings[38] ?? Decode(38, 296, 6);
        public static string GetString39() => CachedStrings[39] ?? Decode(39, 302, 70);
        public static string GetString40() => CachedStrings[40] ?? Decode(40, 372, 5);
        public static string GetString41() => CachedStrings[41] ?? Decode(41, 377, 3);
        public static string GetString42() => CachedStrings[42] ?? Decode(42, 380, 14);
        public static string GetString43() => CachedStrings[43] ?? Decode(43, 394, 5);
        public static string GetString44() => CachedStrings[44] ?? Decode(44, 399, 2);
        /// <summary>
        /// A one-byte range always decodes to exactly one character.
        /// </summary>
        public static string GetString45() => CachedStrings[45] ?? Decode(45, 401, 1);
        public static string GetString46() => CachedStrings[46] ?? Decode(46, 402, 42);
        public static string GetString47() => CachedStrings[47] ?? Decode(47, 444, 21);
        public static string GetString48() => CachedStrings[48] ?? Decode(48, 465, 11);
        /// <summary>
        /// The last range ends at 476 + 53 = 529, the table's total length, so no bytes follow it.
        /// </summary>
        public static string GetString49() => CachedStrings[49] ?? Decode(49, 476, 53);

        /// <summary>
        /// Runs once, before any static member is first used, so the table is restored before any
        /// accessor can reach Decode.
        /// </summary>
        static StringResources()
        {
            // Fifty slots, matching accessors 00 through 49, all starting as null.
            CachedStrings = new string[50];
            // Holds 529 encoded bytes. The loop below turns them into the UTF-8 text that the
            // accessor ranges point into.
            EncodedBytes = new byte[]
            {
                238, 194, 205, 252, 222, 223, 201, 223, 224, 204, 196, 216, 245, 215, 193, 192, 222, 254, 202, 203, 209, 205, 156, 209, 221, 210, 212, 216, 216, 208, 148, 214,
                226, 234, 250, 232, 237, 251, 233, 255, 214, 236, 242, 242, 233, 215, 225, 233, 236, 242, 235, 209, 255, 241, 248, 209, 193, 251, 249, 255, 215, 229, 249, 217,
                171, 153, 133, 187, 168, 128, 158, 136, 131, 145, 141, 173, 160, 136, 150, 128, 155, 137, 149, 171, 182, 158, 146, 153, 160, 181, 153, 159, 145, 146, 134, 166,
                166, 174, 173, 191, 171, 157, 128, 168, 165, 151, 178, 160, 175, 171, 228, 182, 170, 169, 177, 173, 187, 255, 178, 178, 166, 243, 182, 190, 163, 185, 176, 245,
                76, 68, 90, 19, 14, 84, 28, 80, 103, 78, 80, 85, 95, 27, 70, 27, 65, 11, 69, 5, 17, 93, 2, 109, 83, 95, 85, 69, 66, 82, 111, 122,
                122, 127, 97, 102, 96, 110, 96, 80, 89, 83, 97, 104, 104, 115, 89, 77, 127, 122, 124, 92, 127, 109, 111, 95, 125, 119, 105, 89, 119, 126, 102, 80,
                19, 14, 27, 43, 11, 14, 30, 9, 42, 6, 12, 12, 3, 19, 35, 9, 27, 8, 11, 28, 13, 50, 29, 14, 25, 50, 2, 28, 25, 5, 55, 20,
                58, 46, 10, 40, 45, 36, 1, 40, 46, 38, 37, 22, 35, 38, 52, 42, 52, 106, 16, 20, 59, 51, 57, 56, 5, 54, 49, 33, 57, 57, 102, 29,
                231, 206, 196, 204, 203, 248, 201, 204, 210, 204, 206, 241, 199, 206, 214, 192, 222, 253, 209, 203, 219, 222, 206, 208, 193, 130, 248, 247, 223, 197, 209, 212,
                248, 230, 251, 187, 198, 205, 227, 250, 209, 235, 233, 228, 234, 227, 212, 233, 255, 250, 235, 252, 190, 236, 249, 233, 178, 200, 196, 244, 238, 227, 225, 231,
                143, 203, 188, 144, 158, 138, 204, 208, 194, 176, 144, 147, 143, 147, 129, 184, 218, 157, 151, 139, 222, 164, 135, 205, 143, 220, 139, 192, 139, 170, 212, 147,
                184, 164, 165, 233, 135, 162, 188, 162, 176, 183, 224, 146, 163, 179, 176, 172, 180, 188, 171, 248, 133, 158, 241, 135, 143, 243, 244, 225, 254, 140, 181, 248,
                80, 118, 1, 1, 117, 30, 1, 20, 127, 10, 4, 16, 6, 3, 22, 126, 26, 96, 67, 9, 67, 16, 111, 94, 64, 86, 85, 95, 69, 95, 91, 65,
                85, 112, 57, 51, 119, 118, 117, 116, 47, 78, 77, 44, 98, 99, 91, 77, 82, 54, 117, 116, 51, 108, 111, 96, 60, 99, 126, 118, 69, 116, 102, 112,
                15, 5, 27, 1, 1, 27, 76, 30, 3, 21, 5, 5, 92, 71, 31, 85, 7, 40, 27, 11, 27, 26, 18, 14, 26, 28, 4, 2, 13, 71, 9, 90,
                25, 40, 58, 44, 43, 33, 63, 37, 45, 55, 20, 51, 39, 41, 55, 53, 59, 41, 61, 55, 42, 0, 39, 108, 104, 42, 41, 40, 47, 122, 25, 24,
                135, 207, 204, 246, 230, 231, 129, 192, 207, 142, 211, 210, 219, 137, 212, 203, 221
            };

            for (var i = 0; i < EncodedBytes.Length; i++)
            {
                // Each byte is XORed with its own index and with 170, and the cast keeps only the
                // low eight bits. For index 300, the mask is 300 ^ 170 = 390, whose low byte is
                // 134. XOR reverses itself, so running the loop twice would restore the stored
                // values; it must run exactly once.
                EncodedBytes[i] = (byte)(EncodedBytes[i] ^ i ^ 170);
            }
        }
    }
}
