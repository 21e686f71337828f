/*
 * Names of the four built-in Azure DevOps processes; CMMI is written in capitals.
 */
namespace LantaTix.Base.Helpers.Costants
{
    public class ProjectProcessTypeKeys
    {
        public const string Agile = "Agile";
        public const string Basic = "Basic";
        public const string CMMI = "CMMI";
        public const string Scrum = "Scrum";
    }
}
