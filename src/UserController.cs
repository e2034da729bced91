/*
 * Handles registration and username lookup. Both load every user and compare names in memory with
 * case-sensitive string equality.
 */
using MvcApplication4.Models;
using System.Web.Mvc;
using System.Security.Cryptography;
using System;
using System.Collections.Generic;
using System.Linq;
namespace MvcApplication4.Controllers
{
    public class UserController : Controller
    {
        Database1Entities2 db = new Database1Entities2();
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Register(User u)
        {

          List<User> l = db.Users.ToList();
          // A valid user is added only if no stored name matches exactly. An invalid model renders
          // the home Index view instead of this action's own view.
          if (ModelState.IsValid)
          {
              foreach (var x in l)
              {
                  if(x.Name==u.Name)
                  {
                      ViewBag.msg = "Username already exists";
                      return View();
                  }
              }
              db.Users.Add(u);
              db.SaveChanges();
              ViewBag.msg= ("Registered");
              return View();
          }
          return View("~/Views/Home/Index.cshtml");
        }
        public JsonResult CheckUserName()
        {
            // A missing UserName value matches no stored name, so the result is false.
            string cn = Request["UserName"];
            List<User> l = db.Users.ToList();
          
                foreach (var x in l)
                {
                    if (x.Name == cn
                        )
                    {
                        // True means the name is already taken. AllowGet lets this JSON answer GET
                        // requests, which MVC otherwise refuses.
                        return Json(true,JsonRequestBehavior.AllowGet);
                    }
                  
      
                }
            return Json(false,JsonRequestBehavior.AllowGet);
        }
        
    }
}
