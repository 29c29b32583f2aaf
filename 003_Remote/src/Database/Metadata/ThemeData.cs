/*
 * Table row linking a prefab id to one Theme. The enum is stored through the integer ThemeId
 * column, and the enum property is ignored.
 */
using SimpleSQL;

namespace Database.Metadata
{
    public class ThemeData
    {
        [PrimaryKey][AutoIncrement]
        public int PrimaryKey { get; set; }

        public int PrefabId { get; set; }
        public int ThemeId { get { return (int)Theme; } set { Theme = (Theme)value; } }
        [Ignore] public Theme Theme { get; set; }
    }
}
