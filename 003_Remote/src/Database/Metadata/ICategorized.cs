/*
 * Implemented by content that carries a list of Category values.
 */
using System.Collections.Generic;

namespace Database.Metadata
{
    public interface ICategorized
    {
        List<Category> Categories { get; set; }
    }
}
