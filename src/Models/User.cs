/*
 * A User entity holding a login name, a password and profile values.
 */
using System.ComponentModel.DataAnnotations;

namespace MvcApplication4.Models
{
    public class User
    {
        /// <summary>
        /// Hidden from scaffolded forms.
        /// </summary>
        [ScaffoldColumn(false)]
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Generated editors show this field as a masked input.
        /// </summary>
        [DataType(DataType.Password)]
        public string Password { get; set; }
        public string cast { get; set; }
        public string qualification { get; set; }
        public int age { get; set; }
        public int income { get; set; }
    }
}
