// SimpleSQL stand-in (replaces the SimpleSQL Unity plug-in): the mapping attributes, as sqlite-net's own.
namespace SimpleSQL
{
    public class PrimaryKeyAttribute : SQLite.PrimaryKeyAttribute
    {
    }

    public class AutoIncrementAttribute : SQLite.AutoIncrementAttribute
    {
    }

    public class IgnoreAttribute : SQLite.IgnoreAttribute
    {
    }
}
