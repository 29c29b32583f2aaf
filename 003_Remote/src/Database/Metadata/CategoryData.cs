/*
 * Table row linking a prefab id to one Category. The enum is stored through the integer CategoryId
 * column, and the enum property itself is ignored.
 */
using SimpleSQL;

namespace Database.Metadata
{
    public class CategoryData
    {
        [PrimaryKey][AutoIncrement]
        public int PrimaryKey { get; set; }

        public int PrefabId { get; set; }
        public int CategoryId { get { return (int)Category; } set { Category = (Category)value; } }
        [Ignore] public Category Category { get; set; }
    }
}
