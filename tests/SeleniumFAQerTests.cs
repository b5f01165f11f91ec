/*
 * Calls SeleniumFAQer.googleQnA in the test process against the search service of StandIns and
 * checks the HTML file it writes for the keyword. The search page lists the qna.txt questions that
 * contain every typed word, ignoring case, in file order, so the expected questions and answers
 * follow from that file. Kill is checked against a real process given the name chrome.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace FAQer.Tests
{
    public class SeleniumFAQerTests
    {
        static string Generate(string keyword, int count, string filename = null)
        {
            using (var standIns = new StandIns("1000"))
            {
                // Points the search at this test's port; the variable is process-wide, so it stays
                // set after the test.
                Environment.SetEnvironmentVariable("FAQER_SEARCH_URL", standIns.SearchUrl);
                SeleniumFAQer.googleQnA(keyword, count, "https://aff.example/go");
                // The file is the keyword plus ".html" in the working directory unless a name is
                // passed for keywords that cannot be file names.
                return File.ReadAllText(filename ?? keyword + ".html");
            }
        }

        [Fact]
        public void WritesTheRequestedQuestionsWithStrippedAnswersAndLinks()
        {
            // Deleted first so the last assertion proves that this run created log.png.
            File.Delete("log.png");
            string html = Generate("coffee", 2);
            Assert.Equal(2, Regex.Matches(html, "<h3>").Count);
            Assert.Contains("<h3>Is coffee good for you?</h3><br/>", html);
            Assert.Contains("Moderate coffee drinking is linked to a lower risk of some diseases.", html);
            Assert.Contains("Search For <a href='https://aff.example/go'>Is coffee good for you?</a><hr/>", html);
            Assert.Contains("<h3>How much coffee is too much?</h3><br/>", html);
            Assert.Contains("Up to four cups a day is safe for most adults.", html);
            Assert.Contains("Search For <a href='https://aff.example/go'>How much coffee is too much?</a><hr/>", html);
            // None of these class names may remain in the written HTML.
            foreach (var stripped in new[] { "ZGh7Vc", "rvIhN", "Od5Jsd", "kX21rb" })
            {
                Assert.DoesNotContain(stripped, html);
            }
            Assert.True(File.Exists("log.png"));
        }

        [Fact]
        public void AskingForMoreThanMatchGivesThoseThatExist()
        {
            // Mixed case and two words: matching ignores case and needs both words, so only one
            // question qualifies though 4 were asked.
            string html = Generate("GREEN tea", 4);
            Assert.Single(Regex.Matches(html, "<h3>"));
            Assert.Contains("<h3>Does green tea have caffeine?</h3><br/>Yes, about a third of the caffeine of coffee.<br/>", html);
        }

        [Fact]
        public void KeywordThatNoFileNameCanHoldIsWrittenUnderASafeName()
        {
            string html = Generate("24/7", 1, "24_7.html");
            Assert.Contains("<h3>Can you drink coffee 24/7?</h3><br/>Not without losing sleep.<br/>", html);
        }

        [Fact]
        public void KillEndsProcessesNamedChrome()
        {
            string chrome = Path.Combine(Path.GetTempPath(), "chrome");
            // A copy of sleep named chrome would live 60 seconds; WaitForExit(5000) fails the test
            // if kill leaves it running.
            File.Copy("/bin/sleep", chrome, true);
            var process = Process.Start(chrome, "60");
            SeleniumFAQer.kill();
            Assert.True(process.WaitForExit(5000));
        }
    }
}
