/*
 * Plain data classes for an issue report: summary and description strings, plus a category object
 * and a project object that each hold only a name.
 */
namespace Anstoss.BugReporting.Mantis.MantisIssueReport
{
    public class Report
    {
        public string summary { get; set; }
        public string description { get; set; }
        public Category category { get; set; }
        public Project project { get; set; }
    }

    public class Project
    {
        public string name { get; set; }
    }

    public class Category
    {
        public string name { get; set; }
    }
}
