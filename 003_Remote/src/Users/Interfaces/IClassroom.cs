/*
 * A classroom with an id, a name, a settable status, a manager, students, a language, rules, and a
 * way to look up a user by id.
 */
using System.Collections.Generic;
using Database.Rules;
using Remote.WebServices.Responses.DataModels;

namespace Users.Interfaces
{
    public interface IClassroom
    {
        int ID { get; }
        string Name { get; }
        ClassroomStatus ClassroomStatus { get; set; }
        IManager Manager { get; }
        IList<Student> Students { get; }
        LanguageEntity Language { get; }
        ClassRules Rules { get; }

        IUser GetUser(int id);
    }
}
