/*
 * Single-use window that shows a teacher comment, labelled with the current classroom manager's
 * name.
 */
using I2.Loc;
using Remote.WebServices.Responses.DataModels;
using TMPro;
using UI.Behaviors;
using UnityEngine;
using Users.Interfaces;
using Zenject;
using Utils;

namespace PlayMode.UI
{
    public class TeacherCommentPopup : SingleUseUIWindow
    {
        public class Factory: PlaceholderFactory<CommentEntity, TeacherCommentPopup> { }
        [SerializeField] private TextMeshProUGUI teacherLabel;
        [SerializeField] private TextMeshProUGUI commentText;
        private IClassroomManager classroomManager;
        
        [Inject]
        private void Construct(
            IClassroomManager classroomManager,
            CommentEntity comment)
        {
            // Carriage returns are stripped from the translation before the label is built as
            // "<translation> : <manager name>".
            var teacherLabelText = StringUtils.RemoveCarriageReturn(LocalizationManager.GetTranslation("Professeur"));
            teacherLabel.text = teacherLabelText + " : " + classroomManager.CurrentClassroom.Manager.DisplayName;
            commentText.text = comment.Comment;
        }
    }
}
