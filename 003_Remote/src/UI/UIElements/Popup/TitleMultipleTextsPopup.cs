/*
 * Popup with a title and a list of dated comment boxes. Each comment box is created by an injected
 * factory. The boxes are placed under a container in the same order as the comment list.
 */
using System.Collections.Generic;
using TMPro;
using UI.Behaviors;
using UnityEngine;
using Zenject;
using Remote.WebServices.Responses.DataModels;

namespace UI.UIElements.Popup
{
    public class TitleMultipleTextsPopup : SingleUseUIWindow
    {
        #region Public Fields
        
        public Transform TeacherCommentsCont;
        public TextMeshProUGUI TitleLabel;

        #endregion

        #region Construct Methods

        [Inject]
        private void Construct(string titleTxt, List<CommentEntity> teacherComments, TeacherCommentTextBox.Factory teacherCommentFactory)
        {
            TitleLabel.text = titleTxt;
            // Walks the list backwards and inserts each box as the first child, so the final order
            // matches the list: for [A, B, C], C is added, then B before it, then A before B.
            for (var i = teacherComments.Count - 1; i >= 0; i--)
            {
                // Formats the date as day-month-year, for example 05-03-2024.
                var date = $"{teacherComments[i].Date:dd-MM-yyyy}";
                var textBox = teacherCommentFactory.Create(teacherComments[i].Comment, date);
                // Passing false keeps the box's local layout values instead of its world position.
                textBox.transform.SetParent(TeacherCommentsCont, false);
                textBox.transform.SetAsFirstSibling();
            }
        }
        
        #endregion
        
        #region Installer

        public class Factory : PlaceholderFactory<string, List<CommentEntity>, TitleMultipleTextsPopup>
        {
            [Inject]
            public Factory()
            {
            }
        }

        #endregion
    }
}
