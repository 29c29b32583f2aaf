/*
 * Character metadata plus the shop-facing fields: name, icon, price, themes and categories. The
 * two lists are marked Ignore, so they are not stored columns.
 */
using System.Collections.Generic;
using SimpleSQL;

namespace Database.Metadata
{
    public class NPCMetadata : BaseCharacterMetadata, INPCMetadata, ICategorized
    {
        public string Name { get; set; }
        public string Icon { get; set; }
        public bool IsSpriteIcon { get; set; }
        public int Price { get; set; }
        [Ignore] public List<Theme> Themes { get; set; }
        [Ignore] public List<Category> Categories { get; set; }
    }
}
