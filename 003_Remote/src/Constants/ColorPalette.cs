/*
 * Static table of named `Color32` values, plus two arrays built from them. Each `Color32` channel
 * is a byte from 0 to 255, and alpha 255 means fully opaque. All fields are public static and not
 * readonly, so any code can reassign them. `ALL_COLORS` and `BarkColors` are filled once, during
 * static initialization, from the values the named fields hold at that moment.
 */
using UnityEngine;

namespace Constants
{
    public class ColorPalette
    {
        /// <summary>
        /// Converting to a float `Color` divides each channel by 255. For example, 254 becomes
        /// about 0.996 and 80 becomes about 0.314.
        /// </summary>
        public static Color32 YELLOW = new Color32 (254, 233, 80, 255);
        public static Color32 DARK_TURQUOISE = new Color32(136, 202, 188, 255);
        public static Color32 LIGHT_ORANGE = new Color32(255, 233, 195, 255);
        public static Color32 BRIGHT_ORANGE = new Color32(252, 165, 5, 255);
        public static Color32 CABARET = new Color32(218, 70, 104, 255);
        public static Color32 GREEN_GRASS = new Color32(137, 212, 87, 255);
        public static Color32 GREY_CONCRETE = new Color32(152, 179, 190, 255);
        public static Color32 YELLOW_DESERT_STORM = new Color32(254, 218, 74, 255);
        public static Color32 BRINK_PINK = new Color32(253, 116, 136, 255);
        public static Color32 PURPLE_PUNX = new Color32(189, 45, 214, 255);
        public static Color32 BROWN_STANDARD= new Color32(96, 57, 19, 255);
        public static Color32 BLUE_ROCKABILLY = new Color32(0, 95, 189, 255);
        public static Color32 PINKY_GINGER = new Color32(255, 189, 201, 255);
        public static Color32 PINKY_BOY = new Color32(236, 187, 160, 255);
        public static Color32 YELLOWISH = new Color32(254, 239, 76, 255);
        public static Color32 ORANGE_UV = new Color32(255, 195, 38, 255);
        public static Color32 METIS_MATTE = new Color32(218, 142, 85, 255);
        public static Color32 BEIGE = new Color32(186, 117, 67, 255);
        public static Color32 BURNT_SIENNA = new Color32(149, 80, 29, 255);
        public static Color32 MAHOGANY = new Color32(89, 60, 38, 255);
        public static Color32 RED_DEVIL = new Color32(255, 55, 55, 255);
        public static Color32 RED_SKIN = new Color32(255, 99, 99, 255);
        public static Color32 VIOLETTA = new Color32(250, 116, 242, 255);
        public static Color32 BLUE_VELVET = new Color32(61, 191, 245, 255);
        public static Color32 TURQUOISE_MARS = new Color32(122, 216, 188, 255);
        public static Color32 GREENY = new Color32(166, 216, 122, 255);
        public static Color32 SUPERNOVA = new Color32(255, 178, 52, 255);
        public static Color32 SALMONIE = new Color32(255, 216, 132, 255);
        public static Color32 PURE_RED = new Color32(255, 0, 0, 255);
        public static Color32 DARK_CYAN = new Color32(0, 148, 147, 255);
        public static Color32 CARIBBEAN_GREEN = new Color32(0, 190, 170, 255);
        public static Color32 JAVA = new Color32(26, 147, 147, 255);
        public static Color32 SHERPA_BLUE = new Color32(2, 77, 76, 255);
        public static Color32 LIGHT_SEA_GREEN = new Color32(24, 195, 194, 255);
        public static Color32 COLUMBIA_BLUE = new Color32(151, 231, 254, 255);
        public static Color32 GREY = new Color32(120, 120, 120, 255);
        public static Color32 CORN = new Color32(251, 233, 88, 255);
        public static Color32 BLUE_CHILL = new Color32(55, 139, 144, 255);
        public static Color32 ELECTRIC_BLUE = new Color32(145, 255, 249, 255);
        public static Color32 CERISE = new Color32(233, 92, 91, 255);
        public static Color32 SWEET_PINK = new Color32(255, 150, 150, 255);
        public static Color32 DARK_ORANGE = new Color32(255, 123, 0, 255);
        public static Color32 GOLDEN_TAINOI = new Color32(255, 196, 70, 255);
        public static Color32 HARLEQUIN = new Color32(78, 255, 51, 255);
        public static Color32 FIRE_BRICK = new Color32(169, 36, 36, 255);
        public static Color32 GOLDEN_YELLOW = new Color32(255, 234, 0, 255);
        public static Color32 GREEN_YELLOW = new Color32(171, 255, 61, 255);
        public static Color32 AMBER = new Color32(255, 192, 0, 255);
        public static Color32 DEEP_SKY_BLUE = new Color32(0, 180, 255, 255);
        public static Color32 SPRING_GREEN = new Color32(0, 255, 127, 255);
        public static Color32 TICKLE_ME_PINK = new Color32(251, 122, 140, 255);
        public static Color32 PRUSSIAN_BLUE = new Color32(0, 50, 92, 255);
        public static Color32 SO_SO_LIGHT_BLUE = new Color32(92, 251, 255, 255);
        /// <summary>
        /// Alpha 220 makes this black about 86% opaque (220 / 255 ≈ 0.863), so whatever is behind
        /// it shows through slightly.
        /// </summary>
        public static Color32 SHADE_OF_BLACK = new Color32(0, 0, 0, 220);
        public static Color32 KNIGHTLY_BLUE = new Color32(25, 195, 194, 255);
        public static Color32 BOSTON_BLUE = new Color32(69, 169, 173, 255);
        public static Color32 ATOLL = new Color32(43, 128, 130, 255);
        public static Color32 INPUT_ME_BLUE = new Color32(116, 219, 218, 255);
        public static Color32 DARK_PINK = new Color32(239, 68, 101, 255);
        public static Color32 OLD_ROSE = new Color32(174, 38, 64, 255);
        /// <summary>
        /// The two selection colours use alpha 80, about 31% opacity, so the area under them stays
        /// visible. Their indicator twins below use the same RGB at full alpha.
        /// </summary>
        public static Color32 WORLDEDIT_SELECTION = new Color32(17, 255, 95, (byte)80);
        public static Color32 WORLDEDIT_WRONG = new Color32(255, 0, 0, (byte)80);
        public static Color32 WORLDEDIT_INDICATOR_SELECTION = new Color32(17, 255, 95, (byte)255);
        /// <summary>
        /// This has the same RGBA as `PURE_RED`, so `ALL_COLORS` holds that value twice. A search
        /// by value cannot tell the two entries apart.
        /// </summary>
        public static Color32 WORLDEDIT_INDICATOR_WRONG = new Color32(255, 0, 0, (byte)255);
        public static Color32 VERY_DARK_SKIN= new Color32(51, 24, 0, 255);
        public static Color32 ALIEN_SKIN= new Color32(21, 139, 22, 255);
        public static Color32 VERY_DARK_HAIR= new Color32(28, 13, 0, 255);



        /// <summary>
        /// Color32 is a struct, so the array holds copies. Reassigning a named field later does not
        /// change the array, and the array's order is not the declaration order.
        /// </summary>
        public static Color32[] ALL_COLORS =
        {
            YELLOW, DARK_TURQUOISE, LIGHT_ORANGE, BRIGHT_ORANGE, CABARET, GREEN_GRASS, GREY_CONCRETE, YELLOW_DESERT_STORM,
            PURPLE_PUNX, BROWN_STANDARD, BLUE_ROCKABILLY, PINKY_GINGER, PINKY_BOY, YELLOWISH, ORANGE_UV, METIS_MATTE,
            BEIGE, BURNT_SIENNA, MAHOGANY, RED_DEVIL, RED_SKIN, VIOLETTA, BLUE_VELVET, TURQUOISE_MARS,
            GREENY, SUPERNOVA, PURE_RED, DARK_CYAN, CARIBBEAN_GREEN, JAVA, SHERPA_BLUE,
            CORN, BLUE_CHILL, ELECTRIC_BLUE, CERISE, SWEET_PINK, DARK_ORANGE, GOLDEN_TAINOI, HARLEQUIN, GOLDEN_YELLOW,
            GREEN_YELLOW, AMBER, DEEP_SKY_BLUE, SPRING_GREEN, TICKLE_ME_PINK, PRUSSIAN_BLUE, SO_SO_LIGHT_BLUE, SHADE_OF_BLACK,
            KNIGHTLY_BLUE, BOSTON_BLUE, ATOLL, INPUT_ME_BLUE, DARK_PINK, OLD_ROSE, WORLDEDIT_SELECTION, WORLDEDIT_WRONG,
            SALMONIE, FIRE_BRICK, BRINK_PINK, COLUMBIA_BLUE, GREY, WORLDEDIT_INDICATOR_SELECTION, WORLDEDIT_INDICATOR_WRONG,VERY_DARK_SKIN,
            ALIEN_SKIN,VERY_DARK_HAIR
        };

        /// <summary>
        /// Six of the palette's colours in fixed order. Like `ALL_COLORS`, it holds copies taken at
        /// static initialization.
        /// </summary>
        public static Color32[] BarkColors = {
            GOLDEN_YELLOW, GREEN_YELLOW, AMBER,
            DEEP_SKY_BLUE, SPRING_GREEN, TICKLE_ME_PINK
        };
    }
}
