/*
 * A Hall entity that owns a collection of h rows, linked through each row's Mid value.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace MvcApplication4.Models
{
    public class Hall
    {
        public Hall()
        {
            // Starting with an empty set lets callers add h items to a new Hall without a null
            // check.
            h = new HashSet<h>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public int UserId { get; set; }

        [ForeignKey("Mid")]
        public virtual ICollection<h> h { get; set; }
    }
}
