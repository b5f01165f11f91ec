/*
 * Runs the built program as its own dotnet process against StandIns and checks its console text
 * and the stored licence file. Each Run starts fresh services, writes the keystrokes to standard
 * input and closes it so the program sees end of input, then reads all output before waiting for
 * exit. The licence file is shared by every run and test, so each test first deletes or writes it
 * to fix the starting state.
 */
using System;
using System.IO;
using Xunit;

namespace FAQer.Tests
{
    public class ProgramTests
    {
        // The path Program builds, "\\" included.
        static readonly string LicenseFile = AppContext.BaseDirectory + "\\LicenseInfo.txt";

        /// <summary>
        /// latestVersion is the only version the service answers yes to; the theory below expects
        /// no notice at "1000" and a notice at "1001".
        /// </summary>
        static string Run(string input, string latestVersion = "1000")
        {
            using (var standIns = new StandIns(latestVersion))
            {
                var program = StandIns.Start("FAQer.dll", "", standIns.LicenseUrl);
                program.StandardInput.Write(input);
                program.StandardInput.Close();
                string output = program.StandardOutput.ReadToEnd();
                program.WaitForExit();
                Assert.Equal(0, program.ExitCode);
                return output;
            }
        }

        [Fact]
        public void FirstRunStoresTheLicenceAndTheServiceRefusesIt()
        {
            File.Delete(LicenseFile);
            string output = Run("me@example.com:CODE-1\n");
            Assert.Contains("Enter Your Email:Activation Code", output);
            Assert.Equal("me@example.com:CODE-1", File.ReadAllText(LicenseFile));
            Assert.EndsWith("YOUR LICENSE INFO IS INVALID. PLEASE CONTACT SUPPORT@FAQ-TOOL.EXAMPLE\nPress Any Key to Close....\n", output);

            // A second run with only Enter must reuse the file written above, so no prompt may
            // appear.
            output = Run("\n");
            Assert.DoesNotContain("Enter Your Email", output);
            Assert.Contains("YOUR LICENSE INFO IS INVALID", output);
        }

        [Fact]
        public void StoredLicenceWithoutColonIsRefusedWithoutThrowing()
        {
            // A stored line without ':' must still be refused rather than crash, and Run also
            // requires exit code 0.
            File.WriteAllText(LicenseFile, "no-colon-here");
            string output = Run("\n");
            Assert.DoesNotContain("Enter Your Email", output);
            Assert.Contains("YOUR LICENSE INFO IS INVALID", output);
        }

        [Theory]
        [InlineData("1000", false)]
        [InlineData("1001", true)]
        public void NewVersionNoticeOnlyWhenTheServiceHasAnotherVersion(string latestVersion, bool shown)
        {
            string output = Run("me@example.com:CODE-1\n\n", latestVersion);
            Assert.Equal(shown, output.Contains("New Version Available You Can Download it From https://downloads.example/faq-generator"));
        }
    }
}
