/*
 * Character metadata whose constructor presets fixed head and body ids. It adds hat and hair ids
 * and a hair colour string.
 */
namespace Database.Metadata
{
    public class PlayableCharacterMetadata : BaseCharacterMetadata
    {
        public PlayableCharacterMetadata ()
        {
            HeadId = 1249059146;
            BodyId = 1485599592;
        }

        public int HatId { get; set; }
        public int HairId { get; set; }
        public string HairColor { get; set; }
    }
}
