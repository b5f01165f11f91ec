/*
 * Drives a headless Chrome to a search page, submits the keyword, and then expands the
 * related-question blocks one by one. Each block becomes an h3 question, its answer HTML with up
 * to four known elements stripped, and a link to the affiliate URL. The blocks are written to an
 * HTML file named after the keyword. While a run is in progress, a background task saves a
 * screenshot of the shared static driver about once a second. The kill method ends every process
 * named "chrome" on the machine, not only the ones started here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Diagnostics;
namespace FAQer
{
    public class SeleniumFAQer
    {
        public static string URL
        {
            get;
            set;
        }
        public static string ACTION
        {
            get;
            set;
        }

        public static string CMNTTEXT
        {
            get;
            set;
        }

        public static string ID
        {
            get;
            set;
        }
        public static string EMAIL
        {
            get;
            set;
        }
        
        /// <summary>
        /// Each call replaces both fields. The screenshot task reads this field on every pass, so
        /// it always captures whichever driver is current.
        /// </summary>
        static ChromeDriver chrome;
        static ChromeOptions option;
        public static void googleQnA(string keyword,int NoOfQuestions,string AffUrl,string proxy = "")
        {
            ChromeDriverService chromeDriverService = ChromeDriverService.CreateDefaultService();
            chromeDriverService.HideCommandPromptWindow = true;

            option = new ChromeOptions();
            // The default empty proxy adds no proxy argument.
            if (proxy != "")
            {
                option.AddArgument("--proxy-server=" + proxy);
            }
            option.AddArgument("--headless");
            option.AddArgument("--mute-audio");
            chrome  = new ChromeDriver(chromeDriverService,option);
            
            // This task is started but never awaited. It overwrites log.png in the current
            // directory each second and stops at the first screenshot that throws, for example
            // once the driver stops responding.
            Task.Factory.StartNew(
                () =>
                {
                    
                    while (true)
                    {
                        Thread.Sleep(1000);
                        try
                        {
                            chrome.GetScreenshot().SaveAsFile("log.png");
                        }
                        catch
                        {
                            break;
                        }
                           
                    }
                }
                
                );

            // When FAQER_SEARCH_URL is unset, the null falls through to the default search page.
            chrome.Navigate().GoToUrl(Environment.GetEnvironmentVariable("FAQER_SEARCH_URL") ?? "https://google.com/ncr");
            chrome.FindElementByName("q").SendKeys(keyword);
            chrome.FindElementByName("q").SendKeys(Keys.Enter);
            // A fixed five-second pause gives the results time to load before the related-question
            // blocks are queried.
            Thread.Sleep(5000);
            StringBuilder strhtml = new StringBuilder();
            // XPath positions start at 1, so i does too. A count of zero or less skips the loop,
            // and an empty file is still written.
            for(int i=1;i<=NoOfQuestions;i++)
            {
                string questionhtml = "";
                try
                {
                    // Clicking expands the accordion so that the answer below it is rendered and
                    // can be read.
                    chrome.FindElementByXPath("//div[@class='related-question-pair'][" + i.ToString() + "]/g-accordion-expander/div/div").Click();
                    questionhtml = "<h3>" + chrome.FindElementByXPath("//div[@class='related-question-pair'][" + i.ToString() + "]/g-accordion-expander/div/div").Text + "</h3><br/>";
                    var answersrchtml = chrome.FindElementByXPath("//div[@class='related-question-pair'][" + i.ToString() + "]/g-accordion-expander/div/div/div/div[@class='mod']").GetAttribute("innerHTML");
                    HtmlAgilityPack.HtmlDocument htmldoc = new HtmlAgilityPack.HtmlDocument();
                    List<string> removables = new List<string>();
                    htmldoc.LoadHtml(answersrchtml);
                    // Only the first match of each class is recorded. Removal waits until all four
                    // lookups have finished.
                    var node = htmldoc.DocumentNode.SelectSingleNode("//div[@class='ZGh7Vc']");
                    if (node != null)
                    {
                        removables.Add(node.XPath);
                    }
                    node = htmldoc.DocumentNode.SelectSingleNode("//div[@class='rvIhN']");
                    if (node != null)
                    {
                        removables.Add(node.XPath);
                    }
                    node = htmldoc.DocumentNode.SelectSingleNode("//div[@class='Od5Jsd']");
                    if (node != null)
                    {
                        removables.Add(node.XPath);
                    }
                    node = htmldoc.DocumentNode.SelectSingleNode("//span[@class='kX21rb']");
                    if (node != null)
                    {
                        removables.Add(node.XPath);
                    }


                    foreach (var r in removables.Select(path => htmldoc.DocumentNode.SelectSingleNode(path)).ToList())
                    {
                        // The stored paths are all resolved before the first removal, so an
                        // earlier removal can't shift a later path. Each class contributes at most
                        // its first match.
                        r.Remove();
                    }
                    questionhtml = questionhtml + htmldoc.DocumentNode.InnerHtml + "<br/>";
                    // The link text repeats the question, and AffUrl is placed between single
                    // quotes exactly as given.
                    questionhtml = questionhtml + "Search For <a href='" + AffUrl + "'>" + chrome.FindElementByXPath("//div[@class='related-question-pair'][" + i.ToString() + "]/g-accordion-expander/div/div").Text + "</a><hr/>";
                }
                catch (Exception ex)
                {
                    questionhtml = "";
                }
                if (questionhtml.Length > 0)
                {
                    strhtml.Append(questionhtml);
                }
                
            }
            
            // The keyword is the file name, with each character that a file name can't hold
            // replaced by "_". The file is overwritten if it already exists.
            string filename = string.Join("_", keyword.Split(Path.GetInvalidFileNameChars())) + ".html";
            // The relative name resolves against the current directory, which is also the path
            // printed below.
            File.WriteAllText(filename, strhtml.ToString());
            Console.WriteLine("OUR MAGIC DONE.\n HERE IS YOUR RESULT {0}", Directory.GetCurrentDirectory()+"\\"+ filename, System.Drawing.Color.Red);
        }
        public static void kill()
        {
            Process[] proc = System.Diagnostics.Process.GetProcessesByName("chrome");

            foreach (Process p in proc)
            {
                p.Kill();
            }
        }

    }
}
