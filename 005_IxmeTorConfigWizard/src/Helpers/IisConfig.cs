using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.DirectoryServices;
using System.Text.RegularExpressions;
using System.Globalization;
using Microsoft.Win32;

using Framework.Kernel;

namespace IxmeTor.ConfigWizard.Helpers
{
	public class IisConfig
	{
		/// <summary>
		/// Configures the site's root directory; it must run after the site node itself has been
		/// committed, since the Root object is created beneath it.
		/// </summary>
		public static void CreateRoot(int id, string path, string frameworkVersion)
		{
			CreateVirtualRoot(id, "Root", path, frameworkVersion);
		}

		/// <summary>
		/// A folder named "root" in any case is created directly under the site node. Any other
		/// name is first deleted if present and then added under the site's root. Throws
		/// ArgumentException when ReadVersion yields an empty version.
		/// </summary>
		public static void CreateVirtualRoot(int id, string folder, string path, string frameworkVersion)
		{
			DirectoryEntry vDir;
			DirectoryEntry newDir;

			if (string.Compare(folder, "root", true, CultureInfo.InvariantCulture) == 0)
			{
				vDir = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture, "IIS://localhost/w3svc/{0}", id));
				newDir = (DirectoryEntry)vDir.Invoke("Create", new object[] { "IIsWebVirtualDir", "Root" });
			}
			else
			{
				DeleteVirtualRoot(id, folder);
				vDir = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture, "IIS://localhost/w3svc/{0}/root", id));
				newDir = vDir.Children.Add(folder, "IIsWebVirtualDir");
			}

			//to set properties, we have to CommitChanges first
			newDir.CommitChanges();
			newDir.Properties["Path"][0] = path;
			newDir.Properties["AccessRead"][0] = true;
			newDir.Properties["AccessWrite"][0] = false;
			newDir.Properties["AccessScript"][0] = true;
			newDir.Properties["CacheISAPI"][0] = true;
			newDir.Properties["EnableDefaultDoc"][0] = true;
			newDir.Properties["DefaultDoc"][0] = "index.aspx,index.asp,index.html,index.rails,default.aspx,default.asp,default.htm";
			newDir.Properties["AuthAnonymous"][0] = true;
			// GetIUSR returns an empty string when no IUSR_ account is found, so the anonymous
			// user may be set to empty.
			newDir.Properties["AnonymousUserName"][0] = GetIUSR();
			newDir.Properties["AnonymousPasswordSync"][0] = true;
			newDir.Properties["AuthBasic"][0] = false;
			newDir.Properties["AuthNTLM"][0] = false;

			newDir.CommitChanges();

			// If creating the application in the named pool throws, it falls back to AppCreate2
			// with the same first argument.
			try
			{
				newDir.Invoke("AppCreate3", new object[] { 2, "CommunityServerAppPool", true });
			}
			catch
			{
				newDir.Invoke("AppCreate2", new object[] { 2 });
			}

			newDir.Properties["AppFriendlyName"][0] = folder;
			newDir.CommitChanges();

			//ADD support for asmx files
			PropertyValueCollection ScriptMaps = newDir.Properties["ScriptMaps"];
			ArrayList newMaps = new ArrayList();
			// Matches the version folder between "\v" and the next "\", e.g. "1.1.4322" in
			// "...\Framework\v1.1.4322\aspnet_isapi.dll". The major and minor parts must be single
			// digits.
			Regex rv = new Regex(@"(?<=\\v)\d{1}\.\d{1}\.\d{1,5}(?=\\)");
			string version = string.Empty;
			// ReadVersion falls back to a default when its key is absent, so this throws only when
			// a stored value is itself empty.
			if (!string.IsNullOrEmpty(ReadVersion(frameworkVersion)))
			{
				version = ReadVersion(frameworkVersion);
			}
			else
			{
				throw new ArgumentException(ResourceService.GetString("IxmeTor.ConfigWizard.NoVersion.Text"));
			}
			// Existing maps that point into a Framework folder are rewritten to the chosen
			// version; all others are copied unchanged.
			foreach (string map in ScriptMaps)
			{
				if (map.IndexOf("Framework") != -1)
				{
					newMaps.Add(rv.Replace(map, version));
				}
				else
				{
					newMaps.Add(map);
				}
			}
			// The handler path is the parent of GacRootPath plus
			// \Microsoft.NET\Framework\v{version}\aspnet_isapi.dll; these three maps are appended
			// after the copied ones.
			newMaps.Add(".asmx," + Path.GetFullPath(Path.Combine(FileUtility.GacRootPath, @"..")) + @"\Microsoft.NET\Framework\v" + version + @"\aspnet_isapi.dll, 5,GET,HEAD,POST,DEBUG");
			newMaps.Add(".vm," + Path.GetFullPath(Path.Combine(FileUtility.GacRootPath, @"..")) + @"\Microsoft.NET\Framework\v" + version + @"\aspnet_isapi.dll, 5,GET,HEAD,POST,DEBUG");
			newMaps.Add(".rails," + Path.GetFullPath(Path.Combine(FileUtility.GacRootPath, @"..")) + @"\Microsoft.NET\Framework\v" + version + @"\aspnet_isapi.dll, 1,GET,HEAD,POST,DEBUG");

			newDir.Properties["ScriptMaps"].Value = newMaps.ToArray();
			newDir.CommitChanges();
		}

		/// <summary>
		/// Returns the new Website, or null after showing the error when any step fails. A port of
		/// 0 means "pick a free one".
		/// </summary>
		public static Website CreateWebSite(string name, string path, int port, string domain, bool makeActive, string frameworkv)
		{
			try
			{
				Website website = new Website();
				website.Id = GetNextOpenID();
				website.Port = port;
				if (website.Port == 0)
				{
					website.Port = GetFreePort();
				}
				DirectoryEntry sites = new DirectoryEntry(string.Format("IIS://localhost/w3svc"));
				// The site id from GetNextOpenID becomes the metabase node name; GetNextOpenID
				// returns -1 on failure.
				DirectoryEntry newSite = (DirectoryEntry)sites.Invoke("Create", new object[] { "IIsWebServer", website.Id });
				newSite.Properties["ServerComment"][0] = name;
				newSite.Properties["ServerAutoStart"][0] = makeActive;
				// The null IP gives an all-unassigned binding like ":8080:host".
				string sbinding = string.Format("{0}:{1}:{2}", null, website.Port.ToString(), domain);
				Trace.WriteLine(sbinding);
				newSite.Properties["ServerBindings"].Add(sbinding);
				newSite.CommitChanges();
				CreateRoot(website.Id, path, frameworkv);

				// A failure to start is shown but does not undo creation; the site is still
				// returned.
				if (makeActive)
				{
					try
					{
						newSite.Invoke("Start", new object[0]);
					}
					catch (Exception ex)
					{
						MessageService.ShowError(ex);
					}
				}
				return website;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
                MessageService.ShowError(ex);
				return null;
			}
		}

		/// <summary>
		/// Because DeleteVirtualRoot treats "Root" case-insensitively as the site itself, this
		/// deletes the whole w3svc/{id} tree, not only the root directory.
		/// </summary>
		public static void DeleteRoot(int id)
		{
			DeleteVirtualRoot(id, "Root");
		}

		/// <summary>
		/// Any failure, including a folder that does not exist, is swallowed and only traced, so
		/// CreateVirtualRoot can call this unconditionally.
		/// </summary>
		public static void DeleteVirtualRoot(int id, string folder)
		{
			try
			{
				DirectoryEntry root;
				if (string.Compare(folder, "root", true, CultureInfo.InvariantCulture) == 0)
				{
					root = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture, "IIS://localhost/w3svc/{0}", id));
					root.DeleteTree();
				}
				else
				{
					root = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture, "IIS://localhost/w3svc/{0}/root", id));
					// Children.Find throws when the folder is absent, which skips the delete and
					// lands in the catch.
					DirectoryEntry vdir = root.Children.Find(folder, "IIsWebVirtualDir");
					root.Invoke("Delete", new object[] { "IIsWebVirtualDir", folder });
					root.Children.Remove(vdir);
				}
				root.CommitChanges();
			}
			catch (Exception)
			{
				Trace.WriteLine("Start Delete VirtualRoot......");
			}
		}

		public static void DeleteWebSite(int id)
		{
		}

		/// <summary>
		/// True when any site's ServerComment equals name exactly (case-sensitive); errors are
		/// shown and yield false.
		/// </summary>
		public static bool CheckWebSiteName(string name)
		{
			bool nameFindFlag = false;
			try
			{
                //这里改成MachineName,Environment.MachineName
                DirectoryEntry w3svc = new DirectoryEntry(string.Format("IIS://" + Environment.MachineName + "/w3svc"));
                foreach (DirectoryEntry site in w3svc.Children)
				{
					if (site.SchemaClassName == "IIsWebServer" && name == (string)site.Properties["ServerComment"].Value)
					{
						nameFindFlag = true;
						break;
					}
				}
			}
			catch (Exception ex)
			{
				MessageService.ShowError(ex);
			}
			return nameFindFlag;
		}

		/// <summary>
		/// True when no site binding uses the port. With bindings ":80:" and ":8080:host", port
		/// 8080 gives false. Exceptions from the metabase propagate to the caller.
		/// </summary>
		public static bool CheckPort(int port)
		{
			bool flag = true;
			DirectoryEntry w3svc = new DirectoryEntry(string.Format("IIS://localhost/w3svc"));
			string bstr;
			foreach (DirectoryEntry site in w3svc.Children)
			{
				if (site.SchemaClassName == "IIsWebServer")
				{
					if (site.Properties["ServerBindings"].Value.GetType() == typeof(string))
					{
						bstr = (string)site.Properties["ServerBindings"].Value;
						if (port == Website.GetPortFromBinding(bstr))
						{
							flag = false;
							break;
						}
						else
						{
							flag = true;
						}
					}
					else
					{
						foreach (string v in (Array)site.Properties["ServerBindings"].Value)
						{
							if (port == Website.GetPortFromBinding(v))
							{
								flag = false;
								break;
							}
							else
							{
								flag = true;
							}
						}
						// A clash on one of the site's bindings ends the search, as a single binding's does.
						if (!flag) break;
					}
				}
			}
			return flag;
		}

		/// <summary>
		/// Like CheckPort, but a clash needs both the port and the host header to match. With
		/// ":8080:a" present, checking 8080 with host "b" gives true.
		/// </summary>
		public static bool CheckPortHead(int port,string head)
		{
			bool flag = true;
			DirectoryEntry w3svc = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture,"IIS://localhost/w3svc"));
			string bstr;
			foreach (DirectoryEntry site in w3svc.Children)
			{
				if (site.SchemaClassName == "IIsWebServer")
				{
					if (site.Properties["ServerBindings"].Value.GetType() == typeof(string))
					{
						bstr = (string)site.Properties["ServerBindings"].Value;
						if (port == Website.GetPortFromBinding(bstr) && head == Website.GetNameFromBinding(bstr))
						{
							flag = false;
							break;
						}
						else
						{
							flag = true;
						}
					}
					else
					{
						foreach (string v in (Array)site.Properties["ServerBindings"].Value)
						{
							if (port == Website.GetPortFromBinding(v) && head == Website.GetNameFromBinding(v))
							{
								flag = false;
								break;
							}
							else
							{
								flag = true;
							}
						}
						// A clash on one of the site's bindings ends the search, as a single binding's does.
						if (!flag) break;
					}
				}
			}
			return flag;
		}

		/// <summary>
		/// Collects every bound port into a "^"-delimited string so IndexOf matches whole numbers
		/// only. With ports 80 and 8008 bound, the string is "^80^8008^": 80 and 8008 are taken and
		/// 8080 is returned. After 80, 8008 and 8080 it scans 49152 through 65534. Any failure,
		/// including all ports being in use, is shown and yields 8080.
		/// </summary>
		public static int GetFreePort()
		{
			try
			{
				string str = string.Empty;
				DirectoryEntry w3svc = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture,
                    "IIS://localhost/w3svc"));
				string bstr;
				foreach (DirectoryEntry site in w3svc.Children)
				{
					if (site.SchemaClassName == "IIsWebServer")
					{
						if (site.Properties["ServerBindings"].Value.GetType() == typeof(string))
						{
							bstr = (string)site.Properties["ServerBindings"].Value;
							str = str + "^" + Website.GetPortFromBinding(bstr);
						}
						else
						{
							foreach (string v in (Array)site.Properties["ServerBindings"].Value)
							{
								str = str + "^" + Website.GetPortFromBinding(v);
							}
						}
					}
				}
				// The trailing "^" closes the last entry, so it too can be matched as "^n^".
				str += "^";

				if (str.IndexOf("^80^") == -1)
				{
					return 80;
				}
				if (str.IndexOf("^8008^") == -1)
				{
					return 8008;
				}
				if (str.IndexOf("^8080^") == -1)
				{
					return 8080;
				}

				for (int i = 49152; i < 65535; i++)
				{
					if (str.IndexOf("^" + i + "^") == -1)
					{
						return i;
					}
				}
				throw new Exception("All ports in use");
			}
			catch(Exception ex)
			{
				MessageService.ShowError(ex);
				return 8080;
			}
		}

		/// <summary>
		/// Returns the highest numeric site name plus one, e.g. sites 1, 3 and 5 give 6. With no
		/// sites it gives 1. Non-numeric names are traced and skipped, and a metabase failure
		/// yields -1.
		/// </summary>
		private static int GetNextOpenID()
		{
			try
			{
				DirectoryEntry AvailSite;
				DirectoryEntry Site;
				AvailSite = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture,
                    "IIS://localhost/w3svc"));
				int i = 0;
				foreach (DirectoryEntry entry in AvailSite.Children)
				{
					Site = entry;
					if (Site.SchemaClassName == "IIsWebServer")
					{
						string siteName = Site.Name;
						try
						{
							int j = int.Parse(siteName, CultureInfo.InvariantCulture);
							if (j > i)
							{
								i = j;
							}
						}
						catch (Exception ex)
						{
							Trace.WriteLine(ex.Message);
						}
					}
				}
				return i += 1;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
                MessageService.ShowError(ex);
				return -1;
			}
		}

        //获得当前站点列表
		public static ArrayList GetWebsites()
		{
			// Builds a Website per site from its numeric id, ADSI path, ServerComment and first
			// binding. A site whose name is not numeric is shown as an error and skipped. Any
			// other failure shows a message that IIS is missing and returns null.
			ArrayList informations = new ArrayList();
			try
			{
				DirectoryEntry AvailSite;
                //这里改成MachineName,Environment.MachineName
                AvailSite = new DirectoryEntry(string.Format("IIS://" + System.Environment.MachineName + "/w3svc"));
				foreach (DirectoryEntry Site in AvailSite.Children)
				{
					if (Site.SchemaClassName == "IIsWebServer")
					{
						string siteName = (string)Site.Properties["ServerComment"].Value;
						string bindinginfo;
						if (Site.Properties["ServerBindings"].Value.GetType() == typeof(string))
						{
							bindinginfo = (string)Site.Properties["ServerBindings"].Value;
						}
						else
						{
							Array bindings = (Array)Site.Properties["ServerBindings"].Value;
							// Only the first binding of a multi-binding site is kept.
							bindinginfo = (string)bindings.GetValue(0);
						}
						int siteId;
						try
						{
							siteId = int.Parse(Site.Name);
						}
						catch (Exception e)
						{
							MessageService.ShowError(e);
							continue;
						}
						Website web = new Website(siteId, Site.Path, siteName, bindinginfo);
						informations.Add(web);
					}
				}
				return informations;
			}
			catch (Exception)
			{
				MessageService.ShowError("您的系统尚未安装IIS，请先安装后IIS6.0后，再运行配置服务器程序！");
				return null;
			}
		}

		/// <summary>
		/// Returns the id of the last site whose ServerComment equals the name, or 1 when none
		/// matches or an error occurs.
		/// </summary>
		public static int GetWebsiteId(string webSiteName)
		{
			int id = 1;
			try
			{
				DirectoryEntry AvailSite;
                //这里改成MachineName,Environment.MachineName
                AvailSite = new DirectoryEntry(string.Format("IIS://"+Environment.MachineName+"/w3svc"));
				foreach (DirectoryEntry Site in AvailSite.Children)
				{
					if (Site.SchemaClassName == "IIsWebServer")
					{
						if (webSiteName == (string)Site.Properties["ServerComment"].Value)
						{
							try
							{
								id = int.Parse(Site.Name);
							}
							catch (Exception ex)
							{
								Trace.WriteLine(ex.Message);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageService.ShowError(ex);
			}
			return id;
		}

		/// <summary>
		/// The double id is compared with each parsed site name; parse errors on a site are traced
		/// and that site is skipped. The result is empty when no site matches.
		/// </summary>
		public static string GetWebSiteName(double id)
		{
			string webSiteName = string.Empty;
			try
			{
				DirectoryEntry AvailSite;
                //这里改成MachineName,Environment.MachineName
                AvailSite = new DirectoryEntry(string.Format("IIS://" + System.Environment.MachineName + "/w3svc"));
				foreach (DirectoryEntry Site in AvailSite.Children)
				{
					try
					{
						if (Site.SchemaClassName == "IIsWebServer" && id == int.Parse(Site.Name))
						{
							webSiteName = (System.String)Site.Properties["ServerComment"].Value;
						}
					}
					catch (Exception ex)
					{
						Trace.WriteLine(ex.Message);
					}
				}
			}
			catch (Exception ex)
			{
				MessageService.ShowError(ex);
			}
			return webSiteName;
		}

		/// <summary>
		/// Defaults to 80. With several bindings the last one's port wins, e.g. ":80:" then ":81:"
		/// gives 81.
		/// </summary>
		public static int GetWebSitePort(double id)
		{
			int port = 80;
			try
			{
				DirectoryEntry AvailSite;
                //这里改成MachineName,Environment.MachineName
                AvailSite = new DirectoryEntry(string.Format("IIS://" + System.Environment.MachineName + "/w3svc"));
				foreach (DirectoryEntry Site in AvailSite.Children)
				{
					try
					{
						if (Site.SchemaClassName == "IIsWebServer" && id == int.Parse(Site.Name))
						{
							if (Site.Properties["ServerBindings"].Value.GetType() == typeof(string))
							{
								string bstr = (string)Site.Properties["ServerBindings"].Value;
								port = Website.GetPortFromBinding(bstr);
							}
							else
							{
								foreach (string bstr in (Array)Site.Properties["ServerBindings"].Value)
								{
									port = Website.GetPortFromBinding(bstr);
								}
							}
						}
					}
					catch (Exception ex)
					{
						Trace.WriteLine(ex.Message);
					}
				}
			}
			catch (Exception ex)
			{
				MessageService.ShowError(ex);
			}
			return port;
		}

		/// <summary>
		/// Defaults to empty. With several bindings the host header of the last one is returned.
		/// </summary>
		public static string GetWebSiteHostHead(double id)
		{
			string head = string.Empty;
			try
			{
				DirectoryEntry AvailSite;
                //这里改成MachineName,Environment.MachineName
                AvailSite = new DirectoryEntry(string.Format("IIS://"+Environment.MachineName+"/w3svc"));
				foreach (DirectoryEntry Site in AvailSite.Children)
				{
					try
					{
						if (Site.SchemaClassName == "IIsWebServer" && id == int.Parse(Site.Name))
						{
							if (Site.Properties["ServerBindings"].Value.GetType() == typeof(string))
							{
								string bstr = (string)Site.Properties["ServerBindings"].Value;
								head = Website.GetNameFromBinding(bstr);
							}
							else
							{
								foreach (string bstr in (Array)Site.Properties["ServerBindings"].Value)
								{
									head = Website.GetNameFromBinding(bstr);
								}
							}
						}
					}
					catch (Exception ex)
					{
						Trace.WriteLine(ex.Message);
					}
				}
			}
			catch (Exception ex)
			{
				MessageService.ShowError(ex);
			}
			return head;
		}

		/// <summary>
		/// Lists the names of all children of the site's Root, whatever their schema class. On
		/// failure it shows a message box and returns null.
		/// </summary>
		public static ArrayList GetVirtualDirectorysName(int id)
		{
			ArrayList VirtualDirectorysName = new ArrayList();
			try
			{
				DirectoryEntry AllVitrualDir;
                //这里改成MachineName,Environment.MachineName
                AllVitrualDir = new DirectoryEntry("IIS://" + Environment.MachineName + "/w3svc/" + id.ToString() + "/Root");
				foreach (DirectoryEntry EachVitrualDir in AllVitrualDir.Children)
				{
					VirtualDirectorysName.Add(EachVitrualDir.Name);
				}
				return VirtualDirectorysName;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
				MessageBox.Show("Error talking to IIS", "Error:" + ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Registry value names under the Virtual Roots key have every "/" removed and are compared
		/// trimmed and case-insensitively. For example, "/blog" matches " Blog". A missing key or
		/// an empty key gives false.
		/// </summary>
		public static bool ExistVirtualRoots(string virtualRoot)
		{
			//针对新买主机还没有创建虚虚拟目录特别做的判断
			bool existFlag = false;
			RegistryKey regkey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\W3SVC\\Parameters\\Virtual Roots");
			if (regkey == null)
			{
				return false;
			}
			string[] names = regkey.GetValueNames();
			if (names.Length > 0)
			{
				foreach (string name in names)
				{
					string tmpName = string.Empty;
					tmpName = name.Replace("/", "");
					if (string.Compare(tmpName.Trim(), virtualRoot.Trim(), true, CultureInfo.InvariantCulture) == 0)
					{
						existFlag = true;
						break;
					}
					else
					{
						existFlag = false;
					}
				}
			}
			else
			{
				existFlag = false;
			}
			return existFlag;
		}

		/// <summary>
		/// Maps a version like "2.0" to key "V20" in the stored Properties and returns its value,
		/// or "2.0.50727" when the key is absent. A null argument throws.
		/// </summary>
		public static string ReadVersion(string frameworkVersion)
		{
			Properties properties = PropertyService.Get<Properties>("PropertFramework.Kernel.Properties", new Properties());
			frameworkVersion = "V" + frameworkVersion.Replace(".", "");
			return properties.Get<string>(frameworkVersion, "2.0.50727");
		}

        /// <summary>
        /// Returns the first local account whose name starts with IUSR_ (case-insensitive), in the
        /// order the WinNT provider lists them, or an empty string when none matches.
        /// </summary>
        public static string GetIUSR()
        {
            string ret = string.Empty;
            string ADPath = "WinNT://" + Environment.MachineName;
            DirectoryEntry machine = new DirectoryEntry(ADPath);

            Regex re = new Regex(@"(^IUSR_)", RegexOptions.IgnoreCase);
            Match m;
            foreach (DirectoryEntry child in machine.Children)
            {
                m = re.Match(child.Name);
                if (m.Success)
                {
                    ret = child.Name;
                    Trace.WriteLine(child.Name);
                    break;
                }
            }
            return ret;
        }
	}
}
