namespace Database.Metadata
{
    /// <summary>
    /// Some useful defaults.
    /// </summary>
    public struct PlayerDefaults
    {
        /// <summary>
        /// Opaque ID constants; don't change them without changing the data they refer to.
        /// </summary>
        public const int GENERIC_HEAD_ID = 1249059146;
        public const int GENERIC_BODY_ID = 1485599592;
    }
}
