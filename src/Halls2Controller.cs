/*
 * Lets a logged-in user list, create, edit and delete h entries attached to the hall they own,
 * using the user id that login stores in Session["id"]. All actions share the controller's one
 * Database1Entities2 context. Create takes the hall from the session rather than from the form.
 * The edit and delete actions pass the entry's Mid to Owns, so only entries under the caller's own
 * hall can be changed. A missing entry and a failed ownership check both answer with HttpNotFound.
 */
using System.Web.Mvc;
using System.Collections.Generic;
using MvcApplication4.Models;
using System.Linq;


namespace MvcApplication4.Controllers
{
    public class Halls2Controller : Controller
    {
       
        /// <summary>
        /// One context per controller instance, used by every action of the request and released in
        /// Dispose.
        /// </summary>
        Database1Entities2 db = new Database1Entities2();

        //
        // GET: /Halls2/

        public ActionResult Index()
        {
            int id = 0;
            Hall h = new Hall();
            // When nobody is logged in, or the user has no hall, h stays a new unsaved Hall
            // instead of null, and the h.h call below runs on that object.
            if (Session["un"] != null)
            {
                // Login stores a boxed int under "id", so this cast relies on that key being set
                // whenever "un" is.
                id = (int)Session["id"];
                h = db.Halls.Where(x => x.UserId == id).FirstOrDefault() ?? h;
               
            }


            List<h> lh = h.h.ToList();
             return View(lh);
        }

        //
        // GET: /Halls2/Details/5

        public ActionResult Details(int id = 0)
        {
            h h = db.h.Find(id);
            if (h == null)
            {
                return HttpNotFound();
            }
            return View(h);
        }

        //
        // GET: /Halls2/Create

        public ActionResult Create()
        {
            // Lists every hall by Id and Name under the Mid key, but the POST replaces Mid with
            // the caller's hall.
            ViewBag.Mid = new SelectList(db.Halls, "Id", "Name");
            return View();
        }

        //
        // POST: /Halls2/Create

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(h h)
        {

            if (ModelState.IsValid)
            {
                int id = 0;
                Hall hall = null;
                if (Session["un"] != null)
                {
                    id = (int)Session["id"];
                    hall = db.Halls.Where(x => x.UserId == id).FirstOrDefault();
                }
                // Not being logged in, or having no hall, gives 404 even when the posted data is
                // valid.
                if (hall == null)
                {
                    return HttpNotFound();
                }
                // Mid comes from the caller's own hall and overwrites whatever the form posted, so
                // an entry can only be created under that hall.
                h.Mid = hall.Id;
                db.h.Add(h);
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            // Rebuilds the hall list with the posted Mid preselected so the invalid form can be
            // shown again.
            ViewBag.Mid = new SelectList(db.Halls, "Id", "Name", h.Mid);
            return View(h);
        }

        //
        // GET: /Halls2/Edit/5

        public ActionResult Edit(int id = 0)
        {
            h h = db.h.Find(id);
            // Both a missing entry and one under someone else's hall give the same 404.
            if (h == null || !Owns(h.Mid))
            {
                return HttpNotFound();
            }
            ViewBag.Mid = new SelectList(db.Halls, "Id", "Name", h.Mid);
            return View(h);
        }

        //
        // POST: /Halls2/Edit/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(h h)
        {
            // Both the posted Mid and the Mid already stored for this Id must belong to the
            // caller, so an entry can be neither taken from another hall nor moved into one. For
            // example, a stored Mid of 3 owned by the caller and a posted Mid of 5 owned by
            // another user fails the first test. If no row has this Id, the Select yields 0 and
            // Owns(0) decides.
            if (!Owns(h.Mid) || !Owns(db.h.Where(x => x.Id == h.Id).Select(x => x.Mid).FirstOrDefault()))
            {
                return HttpNotFound();
            }
            if (ModelState.IsValid)
            {
                // Attaches the posted object and marks it modified, so SaveChanges writes all of
                // its columns from the form values.
                db.Entry(h).State = System.Data.Entity.EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            ViewBag.Mid = new SelectList(db.Halls, "Id", "Name", h.Mid);
            return View(h);
        }

        //
        // GET: /Halls2/Delete/5

        public ActionResult Delete(int id = 0)
        {
            h h = db.h.Find(id);
            if (h == null || !Owns(h.Mid))
            {
                return HttpNotFound();
            }
            return View(h);
        }

        //
        // POST: /Halls2/Delete/5

        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(int id)
        {
            h h = db.h.Find(id);
            if (h == null || !Owns(h.Mid))
            {
                return HttpNotFound();
            }
            db.h.Remove(h);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        // True when the hall exists and belongs to the user who is logged in.
        bool Owns(int mid)
        {
            // Find looks up by primary key, and a missing hall makes the result false before the
            // session comparison runs.
            Hall hall = db.Halls.Find(mid);
            return hall != null && hall.UserId.Equals(Session["id"]);
        }

        /// <summary>
        /// Disposes the shared context together with the controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            db.Dispose();
            base.Dispose(disposing);
        }
    }
}
