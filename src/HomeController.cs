/*
 * Serves the home, about and contact pages, and stores uploaded files for logged-in users. Save
 * writes every file in the request into the site's ~/Files folder, prefixing each name with the
 * uploader's session id.
 */
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace MvcApplication4.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult About()
        {
            ViewBag.Message = "Your app description page.";

            return View();
        }

        public ActionResult Contact()
        {
            ViewBag.Message = "Your contact page.";

            return View();
        }

        [HttpPost]               
        [ValidateAntiForgeryToken]
        public ActionResult Save()        
        {                            
            // Only sessions set up by login may upload; everyone else is sent back to Index.
            if (Session["un"] == null)
            {
                return RedirectToAction("Index");
            }
            for (int i = 0; i < Request.Files.Count; i++)
            {                                
                var file = Request.Files[i];                
                // Path.GetFileName strips any client directory; user 7 uploading C:\docs\a.pdf
                // gets ~/Files/7_a.pdf.
                file.SaveAs(Server.MapPath("~/Files/") + Session["id"] + "_" + Path.GetFileName(file.FileName));
                              }                                                     
            return View();        
        }        
    }
}
