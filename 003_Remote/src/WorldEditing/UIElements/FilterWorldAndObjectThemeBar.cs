/*
 * Closed subclasses that bind the generic category and theme filter bars to concrete metadata
 * types, one for each panel kind.
 */
using Database.Metadata;

namespace WorldEditing.UIElements
{
	public class WorldFilter : FilterCategoryBar<DecorationObjectMetadata>
	{
	}

	public class WorldObjectFilter : FilterThemeBar<DecorationObjectMetadata>
	{
	}

	public class UniqueObjectFilter : FilterThemeBar<UniqueObjectMetadata>
	{
	}
	
	public class NPCFilter : FilterThemeBar<INPCMetadata>
	{
	}
}
