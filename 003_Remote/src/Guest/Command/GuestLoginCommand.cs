/*
 * Logs a guest into a classroom by its code in one promise chain. It first verifies the code, then
 * authenticates a guest through the login manager using the returned classroom ID, and then loads
 * that guest's classrooms through a temporary GuestClassroomManager before resolving with the
 * guest. The guest and the manager are kept in fields between steps, and the manager is disposed
 * once the chain settles, whether it succeeds or fails.
 */
using Commands.PromiseCommands.Interfaces;
using Guest.Service;
using Remote;
using Remote.WebServices.Responses.MixedEntities;
using Remote.WebServices.Operations;
using RSG;
using Users.Interfaces;
using Zenject;

namespace Guest.Command
{
    public class GuestLoginCommand : IPromiseCommand<GuestUser>
    {
        private readonly string classroomCode;
        private readonly GuestClassroomManager.Factory classroomManagerFactory;
        private readonly ILoginManager loginManager;
        private readonly IVerifyClassroomCodeOperation verifyClassroomCodeOperation;
        private GuestClassroomManager classroomManager;
        private GuestUser guestUser;

        public GuestLoginCommand(string classroomCode, ILoginManager loginManager, GuestClassroomManager.Factory classroomManagerFactory, IVerifyClassroomCodeOperation verifyClassroomCodeOperation)
        {
            this.classroomCode = classroomCode;
            this.loginManager = loginManager;
            this.classroomManagerFactory = classroomManagerFactory;
            this.verifyClassroomCodeOperation = verifyClassroomCodeOperation;
        }

        public IPromise<GuestUser> Execute()
        {
            // The inputs are set on the injected operation object before Send, which reads them
            // when it runs.
            verifyClassroomCodeOperation.ClassroomCode = classroomCode;
            verifyClassroomCodeOperation.IsFull = false;

            return verifyClassroomCodeOperation.Send().Then(
                (VerifyClassroomResponse response) => { return loginManager.AuthenticateGuest(response.ClassroomID, classroomCode); })
                .Then((GuestUser guest) =>
                {
                    guestUser = guest;
                    // Loading classrooms fills the shared ClassroomCache and sets its current
                    // classroom. Dispose only unsubscribes the manager from logout, so the cached
                    // classroom stays available after this command finishes.
                    classroomManager = classroomManagerFactory.Create(guest);
                    return classroomManager.GetMyClassrooms();
                })
                .Then(classrooms => guestUser)
                .Finally(() =>
                {
                    // The manager is still null if verification or authentication failed, hence
                    // the null check.
                    classroomManager?.Dispose();
                    classroomManager = null;
                });
        }

        /// <summary>
        /// Only the classroom code is passed in; every other constructor argument comes from the
        /// container.
        /// </summary>
        public class Factory : PlaceholderFactory<string, GuestLoginCommand> { }
    }
}
