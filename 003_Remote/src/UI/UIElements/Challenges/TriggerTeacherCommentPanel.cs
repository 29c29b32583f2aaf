/*
 * Switches between a collapsed state, which shows only the open button, and an expanded comment
 * panel, which the close button collapses again. Start wires both buttons and begins collapsed.
 * SetText can set the comment text at any time.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
 
namespace UI.UIElements.Challenges
{
    public class TriggerTeacherCommentPanel : MonoBehaviour
    {
        public Button CloseCommentBtn;
        public GameObject CommentPanel;
        public TextMeshProUGUI CommentTxt;
        public Button OpenCommentBtn;

        private void Start()
        {
            OpenCommentBtn.onClick.AddListener(OpenComment);
            CloseCommentBtn.onClick.AddListener(CloseComment);

            CommentPanel.SetActive(false);
            OpenCommentBtn.gameObject.SetActive(true);
        }

        public void SetText(string comment)
        {
            CommentTxt.text = comment;
        }

        private void OpenComment()
        {
            OpenCommentBtn.gameObject.SetActive(false);
            CommentPanel.SetActive(true);
        }

        private void CloseComment()
        {
            OpenCommentBtn.gameObject.SetActive(true);
            CommentPanel.SetActive(false);
        }
    }
}
