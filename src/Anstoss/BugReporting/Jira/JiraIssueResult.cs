/*
 * Plain holder for three strings of an issue: id, key and self.
 */
namespace Anstoss.BugReporting.Jira
{
    public class JiraIssueResult
    {
        public string id { get; set; }
        public string key { get; set; }
        public string self { get; set; }
    }
}
