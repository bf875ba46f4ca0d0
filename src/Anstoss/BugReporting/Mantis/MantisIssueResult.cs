/*
 * Wraps one Issue with a nullable id, a summary and a description; the id stays null until it is
 * set.
 */
namespace Anstoss.BugReporting.Mantis
{
    public class MantisIssueResult
    {
        public Issue Issue { get; set; }
    }

    public class Issue
    {
        public int? id { get; set; }
        public string summary { get; set; }
        public string description { get; set; }
    }
}
