<%@ Application Inherits="MvcApplication4.MvcApplication" Language="C#" %>
