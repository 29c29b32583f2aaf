/*
 * EnvironmentData is a metadata-convertible component carrying a prefab key. EnvironmentsManager
 * caches the environment entity list, handing the injected fetch operation to its base class.
 */
using System.Collections.Generic;
using Database.Metadata;
using Remote;
using Remote.WebServices.Responses.DataModels;
using Zenject;

namespace WorldObject.Environments
{
    public class EnvironmentData : ConvertToMetaObject
    {
        public string PrefabKey;
    }

    public class EnvironmentsManager : CachedWebEntityManager<List<EnvironmentEntity>>
    {
        private readonly Database.MetadataManager metaManager;

        [Inject]
        public EnvironmentsManager(Remote.WebServices.Operations.IGetEntityPromiseOperation<List<EnvironmentEntity>> getThemeByClassroomOperation) : base(getThemeByClassroomOperation)
        {
        }
    }
}
