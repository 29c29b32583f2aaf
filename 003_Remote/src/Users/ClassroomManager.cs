/*
 * Loads the signed-in user's classrooms from a web operation, stores them in a ClassroomCache, and
 * chooses and exposes the current classroom. GetMyClassrooms returns the cached list unless it is
 * empty or a refresh is forced. Otherwise CacheMyClassrooms fetches the entities, wraps them as
 * controllers and keeps only confirmed or pending ones, and then a current classroom is chosen and
 * its language applied. Web failures offer a retry dialog, and other failures fall back to any
 * list already cached. A logout clears the cache, and Dispose detaches that handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App;
using Events;
using Remote;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using RSG;
using UI;
using UnityEngine;
using Users.Controller;
using Users.Interfaces;
using Utils;
using Zenject;

namespace Users
{
    public class ClassroomManager : IClassroomManager, IDisposable
    {
        private readonly ClassroomCache classroomCache;
        private readonly ClassroomController.Factory classroomFactory;
        private readonly IGetClassroomOperation getClassroomOperation;
        private readonly IGetMyClassroomsOperation getMyClassroomsOperation;
        private readonly ILanguageManager languageManager;
        private readonly ILoginManager loginManager;
        private readonly IWebExceptionHandler webExceptionHandler;

        [Inject]
        public ClassroomManager(ClassroomController.Factory classroomFactory,
            ILoginManager loginManager,
            ClassroomCache classroomCache,
            IWebExceptionHandler webExceptionHandler,
            ILanguageManager languageManager,
            IGetMyClassroomsOperation getMyClassroomsOperation,
            IGetClassroomOperation getClassroomOperation)
        {
            this.classroomFactory = classroomFactory;
            this.loginManager = loginManager;
            this.classroomFactory = classroomFactory;
            this.webExceptionHandler = webExceptionHandler;
            this.languageManager = languageManager;
            this.classroomCache = classroomCache;
            this.getMyClassroomsOperation = getMyClassroomsOperation;
            this.getClassroomOperation = getClassroomOperation;

            // Subscribes so that a logout empties the classroom cache; Dispose removes this
            // handler, so the manager keeps reacting to logouts until it is disposed.
            this.loginManager.OnLogout += OnLogout;
        }

        /// <summary>
        /// Subscriptions go straight to the cache, so handlers fire on whatever changes the cache
        /// itself reports.
        /// </summary>
        public event EventHandler ClassroomChangedEvent
        {
            add => classroomCache.ClassroomChangedEvent += value;
            remove => classroomCache.ClassroomChangedEvent -= value;
        }

        public bool HasUserSelectedClassroom => classroomCache.HasUserSelectedClassroom;
        public int ClassroomCount => classroomCache.Classrooms.Count();

        public IClassroom CurrentClassroom
        {
            get => classroomCache.CurrentClassroom;
            set
            {
                // Selecting a non-null classroom switches the app language to it and marks the
                // choice as user-made; assigning null only clears the current classroom and leaves
                // the flag as it was.
                if (value != null)
                {
                    languageManager.SetLanguage(value.Language);
                    classroomCache.HasUserSelectedClassroom = true;
                }

                classroomCache.CurrentClassroom = value;
            }
        }

        public IPromise<IList<IClassroom>> GetMyClassrooms(bool force)
        {
            // A cached non-empty list is returned at once unless force is set; a null or empty
            // cache always triggers a fetch.
            if (classroomCache.Classrooms != null && classroomCache.Classrooms.Any() && !force)
                return PromiseUtil.Resolve<IList<IClassroom>>(classroomCache.Classrooms.ToList());

            // After caching, a current classroom is chosen only when none is set: a single
            // classroom counts as the user's own selection, otherwise the first CONFIRMED, then
            // the first PENDING. Example: statuses PENDING, CONFIRMED with no current classroom
            // give the CONFIRMED one and leave HasUserSelectedClassroom unchanged.
            return CacheMyClassrooms().Then(() =>
            {
                // An empty result keeps the current classroom as it is, and the chain resolves
                // with an empty list.
                if (!classroomCache.Classrooms.Any())
                    return;

                if (CurrentClassroom != null)
                    return;

                if (classroomCache.Classrooms.Count() == 1)
                {
                    classroomCache.HasUserSelectedClassroom = true;
                    classroomCache.CurrentClassroom = classroomCache.Classrooms.First();
                    return;
                }

                classroomCache.CurrentClassroom =
                    classroomCache.Classrooms.FirstOrDefault(x =>
                        x.ClassroomStatus == ClassroomStatus.CONFIRMED);

                if (CurrentClassroom != null)
                    return;

                classroomCache.CurrentClassroom =
                    classroomCache.Classrooms.FirstOrDefault(x =>
                        x.ClassroomStatus == ClassroomStatus.PENDING);

                if (CurrentClassroom != null)
                    return;

                // Cached classrooms are filtered to CONFIRMED or PENDING, so one of the two
                // searches normally succeeds; throwing here rejects the promise returned to the
                // caller.
                throw new Exception(
                    "GetMyClassroom reached a state where no Current Classroom could be chosen. Investigate.");
            }).Then(() =>
            {
                // Applies the language of the current classroom, whether it was just chosen or
                // already set, then resolves with a new list built from the cache.
                if (classroomCache.CurrentClassroom != null)
                    languageManager.SetLanguage(classroomCache.CurrentClassroom.Language);

                return PromiseUtil.Resolve<IList<IClassroom>>(classroomCache.Classrooms.ToList());
            });
        }

        public void Dispose()
        {
            loginManager.OnLogout -= OnLogout;
        }

        private void OnLogout(object sender, EventArgs e)
        {
            classroomCache.Clear();
        }

        /// <summary>
        /// Resolves once the cache holds a fresh list, or after a failure if an older list is still
        /// cached; it is rejected only when the fetch fails and no list was ever cached.
        /// </summary>
        private IPromise CacheMyClassrooms()
        {
            // A separate promise is used so that the retry path can resolve it later from a nested
            // chain.
            var promise = new Promise();

            GetMyClassrooms().Then(classroomEntities =>
            {
                // Every entity is turned into a controller first, and the value given to the cache
                // is a lazy filter over that list of controllers.
                var classrooms =
                    classroomEntities.Select(entity => classroomFactory.Create(entity)).ToList().Where(x =>
                        x.ClassroomStatus == ClassroomStatus.CONFIRMED || x.ClassroomStatus == ClassroomStatus.PENDING);

                classroomCache.Classrooms = classrooms;

                return PromiseUtil.Resolve();
            }).Then(() => promise.Resolve()).Catch(exception =>
            {
                Debug.LogException(exception);

                // Web errors show a dialog with Retry and Close. Continuing past the dialog
                // re-runs the whole fetch recursively, and a rejection of the dialog or of the
                // retried fetch falls back to the cache.
                if (exception is WebRequestException webException)
                    webExceptionHandler.DisplayWebRequestException(webException,
                        WebExceptionButtons.Retry | WebExceptionButtons.Close)
                        .Then(CacheMyClassrooms)
                        .Then(() => promise.Resolve())
                        .Catch(ResolveWithCacheOrReject);
                else
                    ResolveWithCacheOrReject(exception);
            });

            return promise;

            // A non-null cached list, even an empty one, counts as usable, so the failure is not
            // passed on to the caller.
            void ResolveWithCacheOrReject(Exception exception)
            {
                if (classroomCache.Classrooms != null)
                    promise.Resolve();
                else
                    promise.Reject(exception);
            }
        }

        private IPromise<List<ClassroomEntity>> GetMyClassrooms()
        {
            return getMyClassroomsOperation.Send();
        }

        private IPromise<ClassroomEntity> GetClassroom(int classId)
        {
            // The id is stored on the operation object itself, so it has to be set before Send.
            getClassroomOperation.ClassId = classId;
            return getClassroomOperation.Send();
        }

        public class Factory : PlaceholderFactory<ClassroomManager>
        {
        }
    }
}
