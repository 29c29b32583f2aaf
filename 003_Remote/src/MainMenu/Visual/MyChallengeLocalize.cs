/*
 * At Start, sets a text field's localization term to a teacher-specific term for managers and to
 * "My_Challenges" for all other users.
 */
using I2.Loc;
using Users.Interfaces;
using UnityEngine;
using Zenject;

namespace MainMenu.Visual
{
    public class MyChallengeLocalize : MonoBehaviour
    {
        [SerializeField] private Localize textField;
        private IUser user;
        
        [Inject]
        private void Construct(IUser user)
        {
            this.user = user;
        }

        private void Start()
        {
            textField.Term = user.IsManager ? "teacher_mainmenu_my_world" : "My_Challenges";
        }
    }
}
