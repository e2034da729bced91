/*
 * Manages user accounts: login, registration, the usual create, edit and delete actions, and a
 * search over user attributes. login is where Session["un"] and Session["id"] are set. Edit and
 * Delete here, and the other controllers, read Session["id"] to decide what the caller may touch.
 * Registration and a failed login both render the home Index view, with the result in ViewBag.msg.
 */
using System.Linq;
using System.Web.Mvc;
using MvcApplication4.Models;
using System.Collections.Generic;
namespace MvcApplication4.Controllers
{
    public class UsersController : Controller
    {
        private Database1Entities2 db = new Database1Entities2();

        //
        // GET: /Users/

        public ActionResult Index()
        {
            return View(db.Users.ToList());
        }
        public ActionResult login()
        {
            string un = Request["Name"]; string pass = Request["Password"];
            // The same name-and-password match runs twice. u supplies the matched user and li only
            // its count, so a non-empty li means u is not null.
            User u = db.Users.Where( x => (x.Name.Equals(un) && x.Password.Equals(pass))).FirstOrDefault();
            List<User> li = db.Users.Where(x => (x.Name.Equals(un) && x.Password.Equals(pass))).ToList();
            if(li.Count>0)
            {

                // Other actions read these keys: "un" as the login test and "id", a boxed int, for
                // ownership.
                Session["un"] = u.Name;
                Session["id"] = u.Id; 
                return RedirectToAction("Details", new { id=u.Id});
            }
            else
            {
                ViewBag.msg="Enter correct username and password";
                // A wrong name or password stays on the home page with a message and sets no
                // session keys.
                return View("~/Views/Home/Index.cshtml");
            }



    }

        [HttpPost]
        public ActionResult Register(User u)
        {
                
            // Loads every user to compare names in memory; an exact, case-sensitive match stops
            // the registration.
            List<User> l = db.Users.ToList();
            if (ModelState.IsValid)
            {
                foreach(var x in l)
                {
                    if(x.Name==u.Name)
                    {
                        ViewBag.msg = "Username already exists";
                        return View("~/Views/Home/Index.cshtml");
                    }
                }
                db.Users.Add(u);
                db.SaveChanges();
                ViewBag.msg = ("Registered");
                return View("~/Views/Home/Index.cshtml");
            }



            return View("~/Views/Home/Index.cshtml");
        }

        //
        // GET: /Users/Details/5

        public ActionResult Details(int id = 0)
        {
            User user = db.Users.Find(id);
            if (user == null)
            {
                return HttpNotFound();
            }
            return View(user);
        }

        //
        // GET: /Users/Create

        public ActionResult Create()
        {
            return View();
        }

        //
        // POST: /Users/Create

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(User user)
        {
          
           
            if (ModelState.IsValid)
            {
                db.Users.Add(user);
                
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            return View(user);
        }

        //
        // GET: /Users/Edit/5

        public ActionResult Edit(int id = 0)
        {
            User user = db.Users.Find(id);
            // id.Equals(Session["id"]) is true only when the session holds a boxed int equal to
            // id. Anonymous callers, whose value is null, and other users both get 404; with
            // session id 7, Edit/8 fails.
            if (user == null || !id.Equals(Session["id"]))
            {
                return HttpNotFound();
            }
            return View(user);
        }

        //
        // POST: /Users/Edit/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(User user)
        {
            // Ownership is decided by the posted Id, so a form carrying another user's Id is
            // rejected before anything is saved.
            if (!user.Id.Equals(Session["id"]))
            {
                return HttpNotFound();
            }
            if (ModelState.IsValid)
            {
                // Marks the whole posted user as modified, so every column is overwritten from the
                // form.
                db.Entry(user).State = System.Data.Entity.EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(user);
        }

        //
        // GET: /Users/Delete/5

        public ActionResult Delete(int id = 0)
        {
            User user = db.Users.Find(id);
            if (user == null || !id.Equals(Session["id"]))
            {
                return HttpNotFound();
            }
            return View(user);
        }

        //
        // POST: /Users/Delete/5

        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(int id)
        {
            User user = db.Users.Find(id);
            if (user == null || !id.Equals(Session["id"]))
            {
                return HttpNotFound();
            }
            db.Users.Remove(user);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        /// <summary>
        /// searchby picks one filter. Any other value, or none, returns an empty list.
        /// </summary>
        public ActionResult Search(string searchby)
        { //search functionality
            List<User> l = new List<User>();

            if (searchby == "cst")
            {
                string s = Request["cast"];
                // Exact equality against the "cast" request value; a missing value matches no row
                // with a non-null cast.
                l = db.Users.Where(x => x.cast.Equals(s)).ToList();
               
            }
            if (searchby == "q")
            {
                string s = Request["qualification"];
                l = db.Users.Where(x => x.qualification.Equals(s)).ToList();

            }
            if (searchby == "age")
            {
                string a1 = Request["age1"];
                string a2 = Request["age2"];
                int xx, yy;
                // A missing or non-numeric bound parses as 0, and both bounds are inclusive.
                // age1=20 with no age2 gives 20..0, which matches nobody; no age1 and age2=30
                // gives 0..30.
                int.TryParse(a1, out xx); int.TryParse(a2, out yy);
                l = db.Users.Where(x => x.age>=xx&&x.age<=yy).ToList();

            }
            if (searchby == "income")
            {
                string a1 = Request["in1"];
                string a2 = Request["in2"];
                int xx, yy;
                int.TryParse(a1, out xx); int.TryParse(a2, out yy);
                // Same parsing and inclusive-range rule as the age search, applied to income.
                l = db.Users.Where(x => x.income >= xx &&x.income<=yy).ToList();

            }

            return View(l);
        }


        /// <summary>
        /// Disposes the context created for this controller instance.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            db.Dispose();
            base.Dispose(disposing);
        }
    }
}
