/*
 * Icon name strings in static fields that are not readonly, so they can be reassigned.
 */
namespace Constants
{
    public class TexturePackerIcons
    {
        public static string BLUE_SUBWORLD = "icn_island";
        public static string BLUE_WORLD = "icn_planet";
        public static string TEACHER_POINTS = "icn_teacher_board";
    }
}
