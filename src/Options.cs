/*
 * Defines the command-line options, each with a short and a long name. SSN is required, the two
 * names default to empty, and RemoveCenturyFromSSN stays raw text that the form parses as a
 * Boolean.
 */
using CommandLine;

namespace SelsaTor
{
    public class Options
    {
        [Option("p", "PatientManagementId", HelpText="Journalprogrammets patientid")]
            public string PatientManagementId { get; set; }
        [Option("s", "SSN", Required = true, HelpText = "Patientens personnummer")]
            public string SSN { get; set; }
        [Option("f", "FirstName", DefaultValue="", HelpText="Patientens förnamn")]
        public string FirstName { get; set; }
        [Option("l", "LastName", DefaultValue = "", HelpText = "Patientens efternamn")]
        public string LastName { get; set; }
        [Option("r", "RemoveCenturyFromSSN", Required = false, HelpText = "Ta bort århundrade från personnummer")]
        public string RemoveCenturyFromSSN { get; set; }
        [HelpOption]
        public string GetUsage()
        {
            // An empty string means there is no usage text to show.
            return "";
        }
    }
}
