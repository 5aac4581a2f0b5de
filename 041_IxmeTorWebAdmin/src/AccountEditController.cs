/*
 * Edits one field of the company held in session under "dispCompany". Edit passes the field name
 * and value to its view. Save writes the change through the company service, reloads the company
 * into session and renders the shared account display.
 */
using System;
using System.Web;

using Castle.Windsor;
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;

using Framework;
using Framework.Service;
using Framework.CommunicationContext;
using Nii.JSON;



namespace IxmeTor.Web.Admin
{
    [Filter(ExecuteEnum.BeforeAction, typeof(SecurityFilter))]
    [ControllerDetails(Area = "account")]
    public class AccountEditController : SmartDispatcherController
    {
        public void Edit(string field, string value)
        {
            PropertyBag.Add("field", field);
            PropertyBag.Add("value", value);
        }
        public void Save(string field, string value)
        {
            try
            {
            IWindsorContainer container = DefaultHttpApplication.Container;
            ICompanyService companyService = container.Resolve<ICompanyService>();
            // The company must already be in session. If it is missing, reading its Number throws,
            // and the catch turns that into an error flash.
            Company us = (Company)Context.Session["dispCompany"];

            string number = us.Number;

            // Only "name" and "note" are recognised. Any other field leaves both unchanged, so
            // Register rewrites the existing values.
            string name = (field == "name") ? value : us.Name;
            string note = (field == "note") ? value : us.Note;

            companyService.Register(number, name, note);


            // Replacing the session copy with a fresh read keeps the display in step with what was
            // saved.
            Context.Session.Remove("dispCompany");
            Context.Session.Add("dispCompany", new PublicCls().GetCompanyInfo(number));

            RenderSharedView("DisplayAccountInfo");
            }

            catch (Exception err)
            {
                Flash.Add("errormsg", err.ToString());
                
            }
        }
        
           

    }
}
