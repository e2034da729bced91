/*
 * An entity for h rows, where Mid holds the Id of the owning Hall.
 */
using System.ComponentModel.DataAnnotations;

namespace MvcApplication4.Models
{
    public class h
    {
        [ScaffoldColumn(false)]
        public int Id { get; set; }
        public int Mid { get; set; }
        public string Name { get; set; }
    }
}
