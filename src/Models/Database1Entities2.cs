/*
 * An Entity Framework context exposing User, Hall and h sets, connected through the named
 * connection string.
 */
using System.Data.Entity;

namespace MvcApplication4.Models
{
    public class Database1Entities2 : DbContext
    {
        public Database1Entities2() : base("name=Database1Entities2") { }

        public DbSet<User> Users { get; set; }
        public DbSet<Hall> Halls { get; set; }
        public DbSet<h> h { get; set; }
    }
}
