using System;
using System.Net.Http;

namespace FAQer
{
    /// <summary>
    /// Asks the licence service, whose base address is the environment variable FAQER_LICENSE_URL.
    /// Only a "yes" from it counts; no address, no answer or any other answer counts as no.
    /// </summary>
    public class LicenseChecker
    {
        public static string _email;
        public static string _Activationcode;

        public static bool isLicensed(string product)
        {
            return ask("license?product=" + Uri.EscapeDataString(product) + "&email=" + Uri.EscapeDataString(_email) + "&code=" + Uri.EscapeDataString(_Activationcode));
        }
        public static bool isThisLatestVersion(string version, string product)
        {
            return ask("version?product=" + Uri.EscapeDataString(product) + "&version=" + Uri.EscapeDataString(version));
        }
        static bool ask(string query)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    return client.GetStringAsync(Environment.GetEnvironmentVariable("FAQER_LICENSE_URL") + query).Result.Trim() == "yes";
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
