/*
 * Serves the text entries of demo worlds from memory. Entries saved in this session through
 * UpdateTextEntries live in the shared TextEntryStore and take precedence. Otherwise worlds 1 and
 * 2 get default entries parsed from JSON held in localization strings, and all other worlds get an
 * empty list. Every result is an already resolved promise.
 */
using System.Collections.Generic;
using Demo.Data;
using I2.Loc;
using Newtonsoft.Json;
using RSG;
using Utils;
using Worlds.Interfaces;


namespace Demo.Service
{
    public class DemoTextWebManager : TextManagement.ITextWebManager
    {
        private readonly TextEntryStore textEntryStore;
        private readonly IWorldModel world;

        public DemoTextWebManager(TextEntryStore textEntryStore, IWorldModel world)
        {
            this.textEntryStore = textEntryStore;
            this.world = world;
        }

        public IPromise<List<Remote.WebServices.Responses.DataModels.TextEntry>> GetWebTextEntries(int worldId)
        {
            // A stored list wins even when it is empty, so default text does not come back once
            // entries for that world have been saved.
            if (textEntryStore.TextEntries.ContainsKey(worldId))
            {
                return PromiseUtil.Resolve(textEntryStore.TextEntries[worldId]);
            }

            // The translation terms hold JSON arrays of TextEntry. They are read in the current
            // language each time no stored entries exist.
            return worldId switch
            {
                        1 => PromiseUtil.Resolve(JsonConvert.DeserializeObject<List<Remote.WebServices.Responses.DataModels.TextEntry>>(LocalizationManager.GetTranslation("demo_new_needrevision"))),
                        2 => PromiseUtil.Resolve(JsonConvert.DeserializeObject<List<Remote.WebServices.Responses.DataModels.TextEntry>>(LocalizationManager.GetTranslation("demo_inprogress_textentry"))),
                        _ => PromiseUtil.Resolve(new List<Remote.WebServices.Responses.DataModels.TextEntry>())
                   };
            }

        public IPromise<List<Remote.WebServices.Responses.DataModels.TextEntry>> UpdateTextEntries(int subWorldID, List<Remote.WebServices.Responses.DataModels.TextEntry> textEntries)
        {
            // The store is keyed by the injected world model's ID. A later call for the same world
            // replaces the earlier list.
            textEntryStore.TextEntries[world.ID] = textEntries;
            return PromiseUtil.Resolve(textEntries);
        }
    }
}
