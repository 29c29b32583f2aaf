/*
 * Holds the selected classroom, signals when it changes, and fetches the user's classrooms through
 * a promise, with an optional force flag.
 */
using System;
using System.Collections.Generic;
using RSG;

namespace Users.Interfaces
{
    public interface IClassroomManager
    {
        IClassroom CurrentClassroom { get; set; }
        int ClassroomCount { get; }
        bool HasUserSelectedClassroom { get; }

        event EventHandler ClassroomChangedEvent;

        IPromise<IList<IClassroom>> GetMyClassrooms(bool force = false);
    }
}
