/*
 * Wraps a classroom entity received from the server as an IClassroom. Its fields pass straight
 * through, and the manager and student user objects are built through the user factory on first
 * access. Each of them is then reused for the controller's lifetime.
 */
using System.Collections.Generic;
using System.Linq;
using Database.Rules;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;
using Zenject;

namespace Users.Controller
{
    public class ClassroomController : IClassroom
    {
        private readonly ClassroomEntity model;

        private readonly User.Factory userFactory;
        private IManager manager;
        private List<Student> userCache;

        [Inject]
        public ClassroomController(ClassroomEntity model, User.Factory userFactory)
        {
            this.model = model;
            this.userFactory = userFactory;
        }

        public int ID => model.ID;
        public string Name => model.Name;

        public LanguageEntity Language => model.Language;

        public ClassroomStatus ClassroomStatus
        {
            get => model.ClassroomStatus;
            set => model.ClassroomStatus = value;
        }

        public IUser GetUser(int id)
        {
            // The manager is checked first; students are then searched in order, and an unknown id
            // yields null.
            if (id == Manager.ID) return Manager;
            return Students.FirstOrDefault(x => x.ID == id);
        }

        public IManager Manager
        {
            get
            {
                if (manager != null) return manager;

                // If the factory's result is not a Manager, the cast gives null and the next
                // access calls the factory again.
                manager = userFactory.Create(model.Manager) as Manager;

                return manager;
            }
        }

        public ClassRules Rules => model.Rules;


        public IList<Student> Students
        {
            get
            {
                if (userCache != null)
                    return userCache;

                userCache = new List<Student>();

                // Entities that the factory does not turn into a Student are stored as null
                // entries.
                foreach (var entity in model.Students) userCache.Add(userFactory.Create(entity) as Student);

                return userCache;
            }
        }

        public class Factory : PlaceholderFactory<ClassroomEntity, ClassroomController>
        {
        }
    }
}
