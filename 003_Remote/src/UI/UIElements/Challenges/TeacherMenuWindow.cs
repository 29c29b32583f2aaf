/*
 * Single-use window whose three labels get localized texts when it starts. Its Zenject factory
 * lets ShowTeacherMenuBtn create a new instance on each press.
 */
using I2.Loc;
using TMPro;
using UI.Behaviors;
using Zenject;

namespace UI.UIElements.Challenges
{
    public class TeacherMenuWindow : SingleUseUIWindow
    {

        public TextMeshProUGUI ChallengeLabel;
        public TextMeshProUGUI CommentLabel;
        public TextMeshProUGUI ValidateLabel;

        public void Start()
        {
            CommentLabel.text = LocalizationManager.GetTranslation("teacher_menu_comments");
            ChallengeLabel.text = LocalizationManager.GetTranslation("teacher_menu_challenge");
            ValidateLabel.text = LocalizationManager.GetTranslation("teacher_menu_validate");
        }


        public class Factory : PlaceholderFactory<TeacherMenuWindow>
        {
        }
    }
}
