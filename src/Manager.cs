/*
 * Runs ASP.NET pages from the command line. Main passes the page URLs to Run. Run maps the current
 * folder as virtual directory "/foo" and sends each page through a host object in a separate app
 * domain. Afterwards it unloads that domain and removes the link, if it made one.
 */
using System;
using System.Web;
using System.Web.Hosting;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.IO;

namespace Ionic.ToolsAndTests
{
    public class Manager
    {
        // you need this in order to create a relative symlink
        [DllImport("kernel32.dll", EntryPoint="CreateSymbolicLinkW", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	public static extern int CreateSymbolicLink(string lpSymlinkFileName, string lpTargetFileName, int dwFlags);

        public void Run(string[] pages)
        {
            // Records whether this run created the link, so cleanup deletes only a link made here
            // and leaves an existing bin alone.
            bool MadeSymlink = false;
            MyAspNetHost host = null;
            string virtualDir = "/foo";
            String curDir = Directory.GetCurrentDirectory();
            try
            {
                if (!Directory.Exists("bin"))
                {
                    // Make the symlink so the server will find the web.config
                    // Flag 1 makes a directory link; "bin" points at the current folder, so files
                    // there are seen as bin contents.
                    MadeSymlink = CreateSymbolicLink("bin", ".", 1) != 0;
                }

                // Starts a new app domain rooted at the current folder and returns a proxy to the
                // host created there; each ProcessRequest call crosses into that domain.
                host = (MyAspNetHost)ApplicationHost.CreateApplicationHost(typeof(MyAspNetHost), virtualDir, curDir);

                foreach (string page in pages)
                {
                    host.ProcessRequest(page);
                }
            }
            finally
            {
                if (host != null)
                {
                    // The domain is fetched from the host itself, since this side only holds its
                    // proxy.
                    AppDomain.Unload(host.GetAppDomain());
                }
                if (MadeSymlink)
                {
                    Directory.Delete("bin");
                }
            }
        }

        public static void Main(string[] args)
        {
            if (args == null || args.Length == 0)
                Console.WriteLine("Usage:  AspNetHost <aspx url> ...");
            else
            {
                // Exceptions from Run are printed with type, message and stack trace, not
                // rethrown.
                try
                {
                    var mgr = new Manager();
                    mgr.Run(args);
                }
                catch(System.Exception exc1)
                {
                    Console.WriteLine("{0}: {1}\n{2}",
                                      exc1.GetType().ToString(),
                                      exc1.Message,
                                      exc1.StackTrace);
                }
            }
        }

    }
}
