/*
 * Provides a guest's single classroom, fetched by classroom code and held in the shared
 * ClassroomCache. GetMyClassrooms serves the cache unless it is empty or the call is forced.
 * Otherwise it fetches the classroom entity, wraps it with ClassroomController.Factory, stores it
 * as the only cached classroom and makes it current. The manager subscribes to the login manager's
 * logout event at construction so it can clear the cache, and Dispose removes that subscription.
 */
using EventArgs = System.EventArgs;
using Remote.WebServices.Responses.DataModels;
using RSG;
using System.Collections.Generic;
using Users;
using Users.Controller;
using Users.Interfaces;
using System.Linq;
using Utils;
using Remote;
using Remote.WebServices.Operations;

namespace Guest.Service
{
    public class GuestClassroomManager : IClassroomManager, System.IDisposable
    {
        private readonly ClassroomCache classroomCache;
        private readonly ClassroomController.Factory classroomFactory;
        private readonly IGuestGetClassroomOperation getClassroomOperation;
        private readonly ILoginManager loginManager;
        private readonly GuestUser user;

        public GuestClassroomManager(GuestUser user, IGuestGetClassroomOperation getClassroomOperation, ClassroomCache classroomCache, ClassroomController.Factory classroomFactory, ILoginManager loginManager)
        {
            this.user = user;
            this.getClassroomOperation = getClassroomOperation;
            this.classroomCache = classroomCache;
            this.classroomFactory = classroomFactory;
            this.loginManager = loginManager;
            // The login manager keeps a reference to this handler until Dispose runs, so each
            // instance should be disposed when it is no longer needed.
            this.loginManager.OnLogout += OnLogout;
        }

        /// <summary>
        /// Reads and writes go straight to the shared cache, so any other holder of ClassroomCache
        /// sees the same current classroom.
        /// </summary>
        public IClassroom CurrentClassroom
        {
            get => classroomCache.CurrentClassroom;
            set => classroomCache.CurrentClassroom = value;
        }

        /// <summary>
        /// Returns the number of classrooms the user should have in their list
        /// </summary>
        public int ClassroomCount => 1;

        public IPromise<IList<IClassroom>> GetMyClassrooms(bool force = false)
        {
            // A null list and an empty list both lead to a fetch, and force set to true always
            // refetches, even over a filled cache.
            if (classroomCache.Classrooms != null && classroomCache.Classrooms.Any() && !force)
            {
                return PromiseUtil.Resolve<IList<IClassroom>>(classroomCache.Classrooms.ToList());
            }

            // After a successful fetch the resolved list holds exactly one classroom. A failed
            // fetch rejects, and the cache is left as it was.
            return CacheClassroom().Then(() => PromiseUtil.Resolve<IList<IClassroom>>(classroomCache.Classrooms.ToList()));
        }

        public bool HasUserSelectedClassroom { get; } = true;

        public event System.EventHandler ClassroomChangedEvent;

        public void Dispose()
        {
            loginManager.OnLogout -= OnLogout;
        }

        private IPromise CacheClassroom()
        {
            return GetClassroom().Then(entity =>
            {
                // The one-element array replaces any classrooms cached before.
                var classrooms = new[] { classroomFactory.Create(entity) };
                classroomCache.Classrooms = classrooms;

                // This assignment goes through the property, so it sets the cache's current
                // classroom.
                CurrentClassroom = classrooms.First();
            });
        }

        private IPromise<ClassroomEntity> GetClassroom()
        {
            // The operation reads the classroom code when Send runs, so it is set just before.
            getClassroomOperation.ClassroomCode = user.ClassroomCode;
            return getClassroomOperation.Send();
        }

        /// <summary>
        /// Clearing on logout empties the cache, so the next GetMyClassrooms call fetches again.
        /// </summary>
        private void OnLogout(object sender, EventArgs e)
        {
            classroomCache.Clear();
        }

        public class Factory : Zenject.PlaceholderFactory<GuestUser, GuestClassroomManager> { }
    }
}
