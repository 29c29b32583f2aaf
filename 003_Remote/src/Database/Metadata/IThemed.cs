/*
 * Implemented by content tagged with a list of Theme values.
 */
using System.Collections.Generic;

namespace Database.Metadata
{
    public interface IThemed
    {
        List<Theme> Themes { get; set; }
    }
}
