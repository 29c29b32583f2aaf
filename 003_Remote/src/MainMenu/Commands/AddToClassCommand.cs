/*
 * Enrolls the injected player in the classroom held in Classroom by sending one add-student web
 * operation. The outcome is returned as a promise.
 */
using Commands.PromiseCommands.Interfaces;
using RSG;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;
using Remote.WebServices.Responses.MixedEntities;
using Utils;
using Zenject;


namespace MainMenu.Commands
{
    public class AddToClassCommand : IPromiseCommand
    {
        private readonly AddStudentToClassroomOperation addStudentToClassroomOperation;
        private readonly IPlayer user;

        public AddToClassCommand([InjectOptional] AddStudentToClassroomOperation.Factory addStudentOpFactory, [InjectOptional] AddStudentToClassroomOperation addStudentToClassroomOperation, IPlayer user)
        {
            this.user = user;
            // An injected operation takes priority. Without one, the factory builds an operation
            // for this user. If neither is bound, the null factory throws here.
            this.addStudentToClassroomOperation = addStudentToClassroomOperation ?? addStudentOpFactory.Create(user);
        }

        public VerifyClassroomResponse Classroom { get; set; }

        public IPromise Execute()
        {
            // Classroom must be set before Execute is called; a null Classroom throws here before
            // anything is sent.
            addStudentToClassroomOperation.ClassId = Classroom.ClassroomID;
            addStudentToClassroomOperation.StudentId = user.ID;
            return addStudentToClassroomOperation.Send().ToIPromise();
        }

        #region AddClassToCommand Factory

        public class Factory : PlaceholderFactory<IPlayer, AddToClassCommand>
        {
        }

        #endregion
    }
}
