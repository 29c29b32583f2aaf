/*
 * Declares promise-returning world operations: saving, loading by id, adding sub-worlds, ordering
 * and deleting them, plus a reinitialization event.
 */
using System;
using System.Collections.Generic;
using Database.Rules;
using RSG;
using Worlds.Models;

namespace Worlds.Interfaces
{
    public interface IWorldRemoteBridge
    {
        event EventHandler NeedReinitializingEvent;

        IPromise SaveWorld();
        IPromise Load(int id);
        /// <summary>
        /// Both optional parameters may be omitted, leaving isInitial false and connectedSubWorlds
        /// null; the promise resolves with a SubWorldModel.
        /// </summary>
        IPromise<SubWorldModel> AddSubWorld(ChapterRules chapterRules, bool isInitial = false, IList<SubWorldModel> connectedSubWorlds = null);
        Promise OrderAndDeleteSubworlds(List<SubWorldModel> subWorldModels);
    }
}
