/*
 * A comment box created by its factory from two strings, which are written at injection into
 * CommentLabel and DateLabel in the order Construct declares them.
 */
using TMPro;
using UnityEngine;
using Zenject;

namespace UI.UIElements
{
    public class TeacherCommentTextBox : MonoBehaviour
    {
        public class Factory : PlaceholderFactory<string, string, TeacherCommentTextBox>
        {
            [Inject]
            public Factory()
            {
            }
        }

        public TextMeshProUGUI CommentLabel;
        public TextMeshProUGUI DateLabel;

        [Inject]
        private void Construct(string comment, string date)
        {
            CommentLabel.text = comment;
            DateLabel.text = date;
        }
    }
}
