/*
 * The same appearance command, but bound to one NPC's metadata at construction. Execute therefore
 * needs no Setup call, though a later Setup call would still replace the metadata.
 */
using AssetManagement;
using Character.Commands;
using Character.Models;
using Database;
using Database.Metadata;

namespace Commands.PromiseCommands.Interfaces
{
	public class NPCAppearanceFromMetaCommand : PCAppearanceFromMetaCommand
	{
		public NPCAppearanceFromMetaCommand(AssetLoader assetLoader, MetadataManager metadataManager,
			CharacterAppearanceModel appearanceModel, NPCMetadata metadata)
			: base(assetLoader, metadataManager, appearanceModel)
		{
			Metadata = metadata;
		}
	}
}
