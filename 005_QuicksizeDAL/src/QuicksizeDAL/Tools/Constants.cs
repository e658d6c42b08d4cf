/*
 * Gives typed, read-only access to the string resources embedded under the base name
 * QuicksizeDAL.Resources in this assembly. Every property looks up one resource by its name
 * through a single ResourceManager, which is created on first use and then reused. The Culture
 * setting is passed along with each lookup, so one assignment to Culture changes the language of
 * all later reads.
 */
namespace QuicksizeDAL.Tools
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    [DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources
    {
        /// <summary>
        /// Created by the ResourceManager property on first access and kept for all later lookups.
        /// </summary>
        private static ResourceManager resourceMan;
        /// <summary>
        /// Null until Culture is set; ResourceManager.GetString treats a null culture as the
        /// current UI culture.
        /// </summary>
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("QuicksizeDAL.Resources", typeof(Resources).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string BatteryTypes
        {
            get
            {
                // GetString returns null when no resource with this name exists for the culture or
                // its fallbacks; the same holds for every property below.
                return ResourceManager.GetString("BatteryTypes", resourceCulture);
            }
        }

        internal static string LightingTypes
        {
            get
            {
                return ResourceManager.GetString("LightingTypes", resourceCulture);
            }
        }

        internal static string MotorCodeLetters
        {
            get
            {
                return ResourceManager.GetString("MotorCodeLetters", resourceCulture);
            }
        }

        internal static string MotorDataModels
        {
            get
            {
                return ResourceManager.GetString("MotorDataModels", resourceCulture);
            }
        }

        internal static string MotorSinglePhaseTypes
        {
            get
            {
                return ResourceManager.GetString("MotorSinglePhaseTypes", resourceCulture);
            }
        }

        internal static string MotorStartingMethods
        {
            get
            {
                return ResourceManager.GetString("MotorStartingMethods", resourceCulture);
            }
        }

        internal static string MotorVFDTypes
        {
            get
            {
                return ResourceManager.GetString("MotorVFDTypes", resourceCulture);
            }
        }

        internal static string UPSTypes
        {
            get
            {
                return ResourceManager.GetString("UPSTypes", resourceCulture);
            }
        }

        internal static string WelderSpecs
        {
            get
            {
                return ResourceManager.GetString("WelderSpecs", resourceCulture);
            }
        }
    }
}
