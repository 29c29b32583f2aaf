/*
 * Resolves users by id, first from its own dictionary of explicitly added users and then by
 * searching the classrooms held in the classroom cache. Users found in classrooms are not added to
 * the dictionary. The dictionary is cleared on logout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Remote;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;

namespace Users
{
    public class UserManager : IDisposable, IUserManager
    {
        private readonly ClassroomCache classroomCache;
        private readonly ILoginManager loginManager;
        private readonly User.Factory userFactory;

        private readonly IDictionary<int, IUser> userCache = new Dictionary<int, IUser>();

        public UserManager(
            ClassroomCache classroomCache,
            ILoginManager loginManager,
            User.Factory userFactory)
        {
            this.classroomCache = classroomCache;
            this.loginManager = loginManager;
            this.userFactory = userFactory;

            this.loginManager.OnLogout += OnLogout;
        }


        public void Dispose()
        {
            loginManager.OnLogout -= OnLogout;
        }

        public IUser GetUser(int id)
        {
            //1st check the cache, if its in here return that.
            if (userCache.TryGetValue(id, out var user)) return user;

            //If not, then search in the classrooms
            //1st get the classroom list
            var classrooms = classroomCache.Classrooms;

            // Before any classrooms are cached, ids that are not in the dictionary resolve to
            // null.
            if (classrooms == null) return null;

            // Classrooms are searched in order, and the lazy query stops at the first one that
            // knows the id.
            return classrooms.Select(classroom => classroom.GetUser(id))
                .FirstOrDefault(u => u != null);
        }

        public IUser AddUser(IUser user)
        {
            // Indexer assignment replaces any user already stored under the same id instead of
            // throwing.
            userCache[user.ID] = user;
            return user;
        }

        public IUser AddUser(UserEntity user)
        {
            // The factory decides between Manager and Student from the entity type, and the key is
            // read from the created user.
            var newUser = userFactory.Create(user);
            userCache[newUser.ID] = newUser;

            return newUser;
        }

        public void ClearCache()
        {
            userCache.Clear();
        }

        private void OnLogout(object sender, EventArgs e)
        {
            ClearCache();
        }
    }
}
