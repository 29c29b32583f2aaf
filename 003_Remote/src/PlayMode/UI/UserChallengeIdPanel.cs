/*
 * Shows the user challenge ID as "#<id>". The panel destroys itself when there is no combo or the
 * ID is 0.
 */
using Remote.WebServices.Responses.MixedEntities;
using TMPro;
using UnityEngine;
using Zenject;

namespace PlayMode.UI
{
    public class UserChallengeIdPanel : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI textField;

        [Inject]
        private void Construct(ChallengeCombo challengeCombo)
        {
            // A null combo short-circuits before UserChallenge is read. With ID 42 the text
            // becomes "#42".
            if (challengeCombo == null || challengeCombo.UserChallenge.ID == 0)
            {
                Destroy(gameObject);
                return;
            }
            
            textField.text = $"#{challengeCombo.UserChallenge.ID}";
        }
    }
}
