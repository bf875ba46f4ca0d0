/*
 * Plain data classes that nest a project key, a summary, a description and an issue type name
 * under the fields object of a Report.
 */
namespace Anstoss.BugReporting.Jira.JiraIssueReport
{
    public class Project
    {
        public string key { get; set; }
    }

    public class Issuetype
    {
        public string name { get; set; }
    }

    public class Fields
    {
        public Project project { get; set; }
        public string summary { get; set; }
        public string description { get; set; }
        public Issuetype issuetype { get; set; }
    }

    public class Report
    {
        public Fields fields { get; set; }
    }
}
