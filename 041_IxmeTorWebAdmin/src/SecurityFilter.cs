/*
 * Three before-action filters. SecurityFilter lets a request through only when the session holds
 * "userInfo", which is set at login. EmailFilter also requires that user to have an email address.
 * LicenseFilter always redirects to the key-code page. Returning false stops the action from
 * running.
 */
using System;
using Castle.Windsor;
using Castle.MonoRail.Framework;
using System.Web;
using Framework.Service;
using Framework.CommunicationContext;


namespace IxmeTor.Web.Admin
{
    public class SecurityFilter : IFilter
    {
        bool IFilter.Perform(ExecuteEnum exec, IRailsEngineContext context, Controller controller)
        {
            if (context.Session.Contains("userInfo"))
            {
                return true;
            }
            else
            {
                context.Response.Redirect("~/admin/index.rails");
                return false;
            }
        }
    }

    public class EmailFilter : IFilter
    {
        bool IFilter.Perform(ExecuteEnum exec, IRailsEngineContext context, Controller controller)
        {
            if (context.Session.Contains("userInfo"))
            {
                UserInfo us = (UserInfo)context.Session["userInfo"];
                // A user without an email is sent to the system controller's index. Execution then
                // falls through to return false, so the action is skipped.
                if (us.Email == string.Empty)
                {
                    context.Response.Redirect("system", "index");
                }
                else
                {
                    return true; 
                }
  
            }
            else
            {               
                context.Response.Redirect("~/admin/index.rails");
            }
            return false;
        }
    }



    public class LicenseFilter : IFilter
    {
        public bool Perform(ExecuteEnum exec, IRailsEngineContext context, Controller controller)
        {
            // There is no condition: every action under this filter is replaced by the redirect.
            context.Response.Redirect("~/license/keycode.rails");                
            return false;
        }

     
    }
}
