/*
 * Statuses a classroom can have: confirmed, pending, or store closed.
 */
namespace Users
{
    public enum ClassroomStatus
    {
        CONFIRMED,
        PENDING,
        store_closed
    }
}
