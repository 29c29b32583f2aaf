/*
 * String keys for the character's sprite layers; CharacterIsoOrientationController hands HAIR,
 * BACK_GEAR and HEAD to SortingGroupDepthSorter to reorder drawing for each facing.
 */
namespace Character.Constants
{
    public class CharacterBodyParts
    {
        public const string LEGS = "legs";
        public const string LEFT_ARM = "left_arm";
        public const string HAIR = "hair";
        public const string BODY = "body";
        public const string HEAD = "head";
        public const string HAT = "hat";
        public const string RIGHT_ARM = "right_arm";
        public const string BACK_GEAR = "back_gear";
        public const string RIGHT_GEAR = "right_gear";
        public const string LEFT_GEAR = "left_gear";
    }
}
