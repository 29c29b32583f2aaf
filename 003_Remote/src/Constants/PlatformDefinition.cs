/*
 * Global static flag, false until some code assigns another value at run time.
 */
namespace Constants
{
    public static class PlatformDefinition
    {
        public static bool IS_MOBILE = false;
    }
}
