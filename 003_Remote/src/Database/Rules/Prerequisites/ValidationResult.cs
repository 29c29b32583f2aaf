namespace Database.Rules.Prerequisites
{
    /// <summary>
    /// Indicates the validation result for a prerequisite's validation.
    /// </summary>
    public enum ValidationResult
    {
        /// <summary>
        /// None is 0, so a result that was never set reads as None.
        /// </summary>
        None,
        DoesNotMeetMinimumWords,
        ExceedsMaximumWords,
        IntroTextDoesNotExist,
        IntroTextExceedsMaximumWords,
        IntroTextDoesNotMeetMinimumWords,
        ConclusionTextDoesNotExist,
        ConclusionTextExceedsMaximumWords,
        ConclusionTextDoesNotMeetMinimumWords
    }
}
