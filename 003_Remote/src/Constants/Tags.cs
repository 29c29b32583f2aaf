/*
 * Holds a tag name as a const, which compilers copy into calling code.
 */
namespace Constants 
{
    public class Tags 
    {
        public const string NPC_TAG = "NPC";
    }
}
