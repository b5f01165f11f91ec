// Stand-in for the search engine that SeleniumFAQer.googleQnA drives. Without words it serves a
// form whose text input is named q; with them, a results page whose related questions are those of
// qna.txt (question, tab, answer HTML) that hold every typed word, case-insensitive, in file order.
using System;
using System.IO;
using System.Linq;

namespace FAQer.Stubs
{
    static class SearchPage
    {
        public static string Answer(string words)
        {
            if (words == null)
            {
                return "<html><body><form><input name='q'></form></body></html>";
            }
            var pairs = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "qna.txt"))
                .Select(line => line.Split('\t'))
                .Where(qa => words.Split(' ', StringSplitOptions.RemoveEmptyEntries).All(word => qa[0].Contains(word, StringComparison.OrdinalIgnoreCase)))
                .Select(qa => "<div class='related-question-pair'><g-accordion-expander><div><div>" + qa[0]
                    + "</div><div><div><div class='mod'>" + qa[1] + "</div></div></div></div></g-accordion-expander></div>");
            return "<html><body><div>" + string.Concat(pairs) + "</div></body></html>";
        }
    }
}
