/*
 * Builds the classmate view for a user. The placeholder factory is routed through
 * ClassmateViewCustomFactory, which picks the student or manager view from the user's runtime
 * type.
 */
using Users.Interfaces;
using Zenject;
using Manager = Users.Manager;

namespace MainMenu.Elements.ClassmateElement
{
    public class ClassmateViewFactory : PlaceholderFactory<IUser, ClassmateViewBase>
    {
    }

    public class ClassmateViewCustomFactory : IFactory<IUser, ClassmateViewBase>
    {
        private readonly ClassmateViewManager.Factory managerFactory;
        private readonly ClassmateViewStudent.Factory studentFactory;

        public ClassmateViewCustomFactory(ClassmateViewStudent.Factory studentFactory,
            ClassmateViewManager.Factory managerFactory)
        {
            this.studentFactory = studentFactory;
            this.managerFactory = managerFactory;
        }

        public ClassmateViewBase Create(IUser param)
        {
            // IStudent is tested first. The manager branch matches the concrete Manager class, not
            // IManager, and any other user, including null, throws ArgumentException.
            if (param is IStudent student)
            {
                return studentFactory.Create(student);
            }

            if (param is Manager manager)
            {
                return managerFactory.Create(manager);
            }

            throw new System.ArgumentException(
                $"{param} is not a valid user, must be either a Manager or Student");
        }
    }
}
