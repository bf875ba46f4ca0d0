/*
 * Holds attachments in an untyped ArrayList, next to a File type that pairs a name with string
 * content.
 */
using System.Collections;

namespace Anstoss.BugReporting.Mantis
{
    public class MantisAttachments
    {
        public ArrayList files { get; set; }
    }

    public class File
    {
        public string name { get; set; }
        public string content { get; set; }
    }
}
