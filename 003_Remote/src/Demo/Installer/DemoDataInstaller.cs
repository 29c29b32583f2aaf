/*
 * Registers the demo data sets as singletons that are created only when first resolved, plus a
 * factory for DemoStudent. Each factory call yields a new DemoStudent, but all of them share the
 * same singleton user entity and user challenges.
 */
using Demo.Data;
using Demo.Service;
using Zenject;


namespace Demo.Installer
{
    public class DemoDataInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<DemoUserEntity>().AsSingle().Lazy();
            Container.Bind<DemoClassroom>().AsSingle().Lazy();
            Container.Bind<DemoChallenges>().AsSingle().Lazy();
            Container.Bind<DemoUserChallenges>().AsSingle().Lazy();
            Container.Bind<DemoWorlds>().AsSingle().Lazy();
            Container.Bind<DemoSubworlds>().AsSingle().Lazy();
            Container.Bind<DemoSubworldContent>().AsSingle().Lazy();
            Container.Bind<TextEntryStore>().AsSingle().Lazy();
            Container.BindFactory<DemoStudent, DemoStudent.Factory>();
        }
    }
}
