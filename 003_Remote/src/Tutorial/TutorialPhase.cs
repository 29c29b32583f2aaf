/*
 * Tutorial phases for the menus, the world-editing variants and the demo flows; declaration order
 * fixes each phase's integer value.
 */
namespace Tutorial
{
    public enum TutorialPhase
    {
        WorldsAndChallenges,
        MyClassroom,
        WorldEditBasic,
        WorldEditSubworlds,
        WorldEditSubworldsLimited,
        WorldEditTimed,
        WorldEditMinWordCount,
        WorldEditMaxWordCount,
        WorldEditWriteAsYouBuild,
        WorldEditWriteAsYouBuildPlusSubworlds,
        DemoMainMenuDefault,
        DemoMainMenuChallenges,
        DemoWorldEdit
    }
}
