/*
 * Classmate screen for a manager. It fetches the manager's worlds from the server, then adds a
 * block to the challenge group for each world in the current classroom. Boxes are built on the
 * first enable, and RefreshView fetches and builds again.
 */
using System.Linq;
using Character.View;
using MainMenu.Elements.WorldsAndChallenges;
using Remote.WebServices.Operations;
using RSG;
using UI.UIElements.ManagerWorldBlock;
using UnityEngine;
using UnityEngine.UI;
using Users;
using Users.Interfaces;
using Utils;
using Zenject;
using Debug = UnityEngine.Debug;

namespace MainMenu.Elements.ClassmateElement
{
    public class ClassmateViewManager : ClassmateViewBase
    {
        [SerializeField] private ReadWriteChallengeChooser readWriteChallengeChooser;
        private ManagerWorldBlockController.Factory blockFactory;
        private IClassroomManager classroomManager;
        private IGetWorldsOperation getWorldsOperation;

        [Inject]
        public void Construct(IManager classmate, ManagerWorldBlockController.Factory blockFactory,
            CharacterView charView,
            Camera mainCamera, IClassroomManager classroomManager, IGetWorldsOperation getWorldsOperation, IPlayer player)
        {
            
            // Must run first so Classmate is set before CreateAllBoxes reads it.
            Construct(classmate, charView, mainCamera);
            this.blockFactory = blockFactory;
            this.classroomManager = classroomManager;
            // Set so that the base OnEnable builds the boxes the first time the screen is enabled.
            ShouldReloadBoxes = true;
            this.getWorldsOperation = getWorldsOperation;

            // The chooser is shown only when the viewing player is a Student.
            readWriteChallengeChooser.gameObject.SetActive(player is Student);
        }

        protected override void CreateAllBoxes()
        {
            // Classmate is injected as IManager but cast to the concrete Manager class; any other
            // implementation throws NullReferenceException.
            var manager = Classmate as Manager;

            if (manager == null)
            {
                throw new System.NullReferenceException();
            }

            // Cleared before the asynchronous fetch, so another OnEnable during the request does
            // not start a second build.
            ShouldReloadBoxes = false;

            GetWorlds().Then(() =>
            {
                // Only worlds whose ClassroomID equals the current classroom's ID get a block;
                // worlds from other classrooms are skipped.
                foreach (var world in manager.Worlds.Where(world =>
                    world.ClassroomID == classroomManager.CurrentClassroom.ID))
                {
                    var newRect = blockFactory.Create(world);
                    classmateChallengesGroup.Add(newRect, true);
                }
            });
        }

        public override void RefreshView()
        {
            CreateAllBoxes();
        }

        private IPromise GetWorlds()
        {
            var manager = Classmate as Manager;

            if (manager == null)
            {
                throw new System.NullReferenceException();
            }

            getWorldsOperation.UserID = manager.ID;

            // With the RSG library, Catch logs the error and the returned promise still resolves,
            // so the block-building callback then uses whatever Worlds the manager already held.
            return getWorldsOperation.Send().Then(worlds => { manager.Worlds = worlds; }).Catch(Debug.LogException);
        }

        #region ClassmateViewManager Factory

        public class Factory : PlaceholderFactory<IManager, ClassmateViewManager>
        {
        }

        #endregion
    }
}
