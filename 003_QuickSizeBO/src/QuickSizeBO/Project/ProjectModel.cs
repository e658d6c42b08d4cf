/*
 * A project record: descriptive strings, start and last-update dates, a version number and four
 * profiles. The constructor gives each profile its own defaults, so a new project never starts
 * with a null profile. start_date and last_update stay at DateTime.MinValue and version_number at
 * 0 until they are set.
 */
using System;

namespace QuickSizeBO
{
    /// <summary>
    /// A project: its informations and its four profiles
    /// </summary>
    public class ProjectModel
    {
        public string name { get; set; }
        public string customer_name { get; set; }
        public string customer_contact { get; set; }
        public string user_name { get; set; }
        public string description { get; set; }
        public DateTime start_date { get; set; }
        public DateTime last_update { get; set; }
        public int version_number { get; set; }

        public ProfileElectricalModel profile_electrical { get; set; }
        public ProfileEngineModel profile_engine { get; set; }
        public ProfileRequirementsModel profile_requirements { get; set; }
        public ProfileSiteModel profile_site { get; set; }

        public ProjectModel()
        {
            profile_electrical = new ProfileElectricalModel();
            profile_engine = new ProfileEngineModel();
            profile_requirements = new ProfileRequirementsModel();
            profile_site = new ProfileSiteModel();
        }
    }
}
