/*
 * Demo user with the fixed ID 1, translated display and user names, and no language. Its playable
 * character is deserialized with Json.NET from an embedded JSON string.
 */
using Database.Metadata;
using I2.Loc;
using Newtonsoft.Json;
using Remote.WebServices.Responses.DataModels;

namespace Demo.Data
{
	public class DemoUserEntity : UserEntity
	{
		public const int DEMO_USER_ID = 1;

		private const string PLAYABLE_CHAR_META =
			"{\"HatId\":2116796212,\"HairId\":-1430476509,\"HairColor\":\"#00B4FFFF\",\"MetadataId\":0," +
			"\"Prefab\":null,\"AssetBundle\":null,\"HeadId\":-1683442909,\"BodyId\":-683807109,\"BackGearId\":1764830509," +
			"\"HandGearId\":-269884700,\"WeaponId\":0,\"HeadColor\":\"#FF6363FF\"}";

		public DemoUserEntity()
		{
			ID = DEMO_USER_ID;
			DisplayName = LocalizationManager.GetTranslation("demo_user_DisplayName");
			Username = LocalizationManager.GetTranslation("demo_user_Username");
			Language = null;

			// The string is deserialized on each construction, so every DemoUserEntity gets its
			// own character object.
			Character = JsonConvert.DeserializeObject<PlayableCharacterMetadata>(PLAYABLE_CHAR_META);
		}
	}
}
