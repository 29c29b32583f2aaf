/*
 * Declares a world made of subworlds: its ID, owner, version, type and word count, the subworld
 * models and their keys, and the active subworld. Loading, adding, switching and reloading return
 * RSG promises. Events report saves, subworld switches and finished loads. AddSubWorld takes
 * chapter rules, an initial flag and optional connected subworlds, and it resolves with the new
 * model.
 */
using System;
using System.Collections.Generic;
using Database.Rules;
using RSG;
using Worlds.Data;
using Worlds.Models;

namespace Worlds.Interfaces
{
    public interface IWorld
    {
        event EventHandler SavedEvent;
        event EventHandler SwitchSubworldEvent;
        event EventHandler WorldLoadedEvent;

        ISubWorld ActiveSubWorld { get; }
        int WordCount { get; }
        float Version { get; }
        WorldType WorldType { get; }
        int ID { get; }
        int UserID { get; }
        string Name { get; }
        IList<int> SubWorldKeys { get; }
        IList<SubWorldModel> SubWorlds { get; }

        IPromise Load(int key);
        IPromise Load();
        IPromise<SubWorldModel> AddSubWorld(ChapterRules chapterRules, bool isInitial = false, IList<SubWorldModel> connectedSubWorlds = null);
        IPromise SwitchSubWorld(int subWorldID);
        IPromise ReloadActiveSubWorld();
    }
}
