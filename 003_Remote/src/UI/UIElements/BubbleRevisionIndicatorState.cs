/*
 * Revision marker states for a bubble: none, teacher revision, or corrected.
 */
namespace UI.UIElements
{
    public enum BubbleRevisionIndicatorState
    {
        None,
        TeacherRevision,
        CorrectedRevision
    }
}
