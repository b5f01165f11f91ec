/*
 * Runs a console loop that turns search keywords into HTML FAQ files, gated by a stored email and
 * activation code. Startup compares the assembly version with the latest one through
 * LicenseChecker, sets the console colours and title, and then loads or prompts for the license
 * line. Only after LicenseChecker accepts the parsed email and code does the loop hand each
 * keyword, affiliate URL and question count to SeleniumFAQer.googleQnA.
 */
using System;

namespace FAQer
{
    class Program
    {
        static void Main(string[] args)
        {
            // The dotted form built here is only for the window title; CheckNewVersion builds its
            // own undotted form of the same version.
            var ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            var fullText = $"{ver.Major}.{ver.Minor}.{ver.Build}.{ver.Revision}";
            if (CheckNewVersion())
            {

                Console.WriteLine("New Version Available You Can Download it From https://downloads.example/faq-generator");
            }
            Console.BackgroundColor = ConsoleColor.Blue;
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.Title = "Traffic FAQer V " + fullText;
            string lic = "";
            // On first run the typed line is saved exactly as entered, before any check. A later
            // run reads it back without prompting, so a rejected entry keeps failing until the
            // file is removed.
            if (!System.IO.File.Exists(AppContext.BaseDirectory + "\\LicenseInfo.txt"))
            {
                Console.WriteLine("Enter Your Email:Activation Code");
                lic = Console.ReadLine();
                System.IO.File.WriteAllText(AppContext.BaseDirectory + "\\LicenseInfo.txt", lic);
            }
            else
            {
                lic=System.IO.File.ReadAllText(AppContext.BaseDirectory + "\\LicenseInfo.txt");

            }

            // The text before the first ":" becomes the email and the text after it the code. For
            // "a:b:c" the code is "b"; with no colon the code is empty.
            string[] sep = { ":" };
            var licinfo = lic.Split(sep, StringSplitOptions.None);
            LicenseChecker._email = licinfo[0];
            LicenseChecker._Activationcode = licinfo.Length > 1 ? licinfo[1] : "";

         

            if (LicenseChecker.isLicensed("traffic-faqer"))
            {

                string ch ="Y";
                do
                {
                    Console.WriteLine("Enter Keyword to Generate Content:", ConsoleColor.Blue);
                    string keyword = Console.ReadLine();
                    Console.WriteLine("Enter Your Affiliate/CPA URL:");
                    var affi = Console.ReadLine();
                    Console.WriteLine("How Many FAQ You Want?");
                    var noflines = Console.ReadLine();
                    Console.WriteLine("PLEASE WAIT! WE ARE DOING MAGIC. PLEASE WAIT...");
                    // Convert.ToInt32 throws on text that isn't a whole number, which ends the
                    // program. An empty answer to this prompt also throws.
                    SeleniumFAQer.googleQnA(keyword, Convert.ToInt32(noflines), affi);
                    Console.WriteLine("DO YOU WANT ONE MORE MAGIC WITH ANOTHER KEYWORD (Y/N)?");
                    // Any answer other than "y" or "Y" leaves the loop.
                    ch = Console.ReadLine().ToUpper();
                } while (
                    ch == "Y"
                    );

            }
            else
            {
                Console.WriteLine("YOUR LICENSE INFO IS INVALID. PLEASE CONTACT SUPPORT@FAQ-TOOL.EXAMPLE");
            }
            Console.WriteLine("Press Any Key to Close....");
            Console.ReadLine();
        }
        public static bool CheckNewVersion()
        {
          var ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            var fullText = $"{ver.Major}{ver.Minor}{ver.Build}{ver.Revision}";
            if (LicenseChecker.isThisLatestVersion(fullText, "traffic-faqer"))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

    }
}
