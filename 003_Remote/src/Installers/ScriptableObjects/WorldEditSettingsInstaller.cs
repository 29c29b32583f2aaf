/*
 * Binds world editing settings from one Unity asset: a set of category icon sprites plus the world
 * editing and write-as-you-build settings, each registered as an instance in the Zenject
 * container.
 */
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Installers.ScriptableObjects
{
  [UsedImplicitly]
  [CreateAssetMenu(fileName = "WorldEditSettingsInstaller", menuName = "Installers/WorldEditSettingsInstaller")]
  public class WorldEditSettingsInstaller : ScriptableObjectInstaller<WorldEditSettingsInstaller>
  {
    public CategoryIcons EditAssetSettings;

    /// <summary>
    /// Nested type, so injecting classes must ask for WorldEditSettingsInstaller.CategoryIcons.
    /// </summary>
    [System.Serializable]
    public class CategoryIcons
    {
      /// <summary>
      /// One sprite per asset category, plus an All entry.
      /// </summary>
      public Sprite All, Animal, Building, Chainable, Light, Small, Transport, Vegetation;
    }

    public WorldEditingInstaller.Settings WorldEditingSettings;
    public WriteAsYouBuildInstaller.Settings WriteAsYouBuildSettings;

    public override void InstallBindings()
    {
      Container.BindInstance(EditAssetSettings);
      Container.BindInstance(WorldEditingSettings);
      Container.BindInstance(WriteAsYouBuildSettings);
    }
  }
}
