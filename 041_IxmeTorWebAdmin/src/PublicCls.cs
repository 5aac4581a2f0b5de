/*
 * Loads company and user data from the company and membership services and turns their JSON
 * replies into Company and UserInfo objects. Although declared as a controller, the other
 * controllers create it with new and call GetCompanyList, GetCompanyInfo and GetUserInfo as plain
 * helpers. Only DisplayAccountInfo is an action. Each helper resolves its service from the
 * application container on every call.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Collections;
using System.IO;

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
    [Layout("master")]
    public class PublicCls : SmartDispatcherController
    {
        public IList GetCompanyList()
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            ICompanyService companyService = container.Resolve<ICompanyService>();
            // In the list reply, each company number maps to an object of its fields. The loop
            // reads the i-th key as the number and looks up that object.
            JSONObject myJSON = companyService.GetList(true);
            List<Company> resu = new List<Company>();

            for (int i = 0; i < myJSON.Count; i++)
            {
                string number = myJSON[i];
                JSONObject oo1 = myJSON.optJSONObject(number);
                Company company = new Company(number, oo1.optString("name"));
                company.Ver = oo1.optString("ver");
                company.Note = oo1.optString("note");
                company.Create_on = oo1.optString("create_on");
                company.Visit_on = oo1.optString("visit_on");
                company.Backup_on = oo1.optString("backup_on");
                company.Locked = oo1.optBoolean("locked");
                // File paths are kept here as returned. GetCompanyInfo keeps only the file names.
                company.Data_file = oo1.optString("data_file");
                company.Log_file = oo1.optString("log_file");
                resu.Add(company);
            }
            return resu;
        }
        public Company GetCompanyInfo(string number)
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            ICompanyService companyService = container.Resolve<ICompanyService>();

            JSONObject cInfo = companyService.Get(number);
            ILoggerFactory loggerFactory = container.Resolve<ILoggerFactory>();
            ILogger log = loggerFactory.CreateLogger<global::IxmeTor.Web.Admin.controllers.HomeController>("Web");

            Company company = new Company(cInfo.optString("number"), cInfo.optString("name"));
            company.Ver = cInfo.optString("ver");
            company.Note = cInfo.optString("note");
            company.Create_on = cInfo.optString("create_on");
            company.Visit_on = cInfo.optString("visit_on");
            company.Backup_on = cInfo.optString("backup_on");
            company.Locked = cInfo.optBoolean("locked");
            // Slashes become backslashes before Path.GetFileName keeps the last part, so
            // "D:/data/cp01.mdf" gives "cp01.mdf".
            company.Data_file = Path.GetFileName(cInfo.optString("data_file").Replace("/", "\\"));
            company.Log_file = Path.GetFileName(cInfo.optString("log_file").Replace("/", "\\"));                        
            log.Debug("完成");

            return company;
        }
        public void DisplayAccountInfo()
        {
            // true skips the layout, so the shared view is rendered on its own.
            RenderSharedView("displayaccountinfo", true);
        }
        public UserInfo GetUserInfo(string userName)
        {
             IWindsorContainer container = DefaultHttpApplication.Container;
             IMembershipService membershipService = container.Resolve<IMembershipService>();
             // The membership service returns the user as JSON text, which is parsed here. Only
             // name, display name and email are copied.
             JSONObject us = new JSONObject(membershipService.GetUserInfo(userName));             

             UserInfo usInfo = new UserInfo();
             usInfo.Name = us.optString("name");
             usInfo.Display_Name = us.optString("display_name");
             usInfo.Email = us.optString("email");            
               
            return usInfo; 
        }



    }
}
