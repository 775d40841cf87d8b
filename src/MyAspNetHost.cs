/*
 * Runs inside the hosting app domain, giving each page to the ASP.NET runtime with output to
 * standard output, and reports its domain for unloading.
 */
using System;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Ionic.ToolsAndTests
{
    public class MyAspNetHost : MarshalByRefObject
    {
        public void ProcessRequest(string url)
        {
            // Limit 2: "a.aspx?x=1?y" gives query "x=1?y".
            string[] pieces = url.Split(new char[]{'?'}, 2);

            string path  = pieces[0];
            string query = (pieces.Length > 1)?pieces[1]:null;

            var br = new BinaryCapableRequest(path, query, Console.OpenStandardOutput());
            HttpRuntime.ProcessRequest(br);
        }

        public AppDomain GetAppDomain()
        {
            return Thread.GetDomain();
        }
    }
}
