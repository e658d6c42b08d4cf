/*
 * Turns project JSON text back into a SerialisationObject. The text is normalized by
 * Checking.Process first. It is then deserialized, and each embedded "$type" is resolved through a
 * binder that accepts only a limited set of types. Finally every load in the tree is patched so
 * that fields missing or unset in older files get usable defaults.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using QuicksizeBO.Serialization;
using QuickSizeBO;
using QuickSizeBO.Helper;
using System;
using System.Collections.Generic;
using System.Linq;


namespace JSONManager
{
    public static class Deserialize
    {
        public static SerialisationObject Process(string jsonString)
        {
            // This must run before deserialization, because the old type names would not resolve
            // to current types.
            jsonString = Checking.Process(jsonString);
            // Objects mode reads "$type" on each object to choose the concrete load subclass. If
            // the binder throws, the whole call fails and returns nothing.
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Objects,
                Binder = new ProjectTypesBinder()
            };
            SerialisationObject res = JsonConvert.DeserializeObject<SerialisationObject>(jsonString, settings);
            CheckProject(res);
            return res;
        }

        /// <summary>
        /// Do some check to prevent issue
        /// </summary>
        /// <param name="obj"></param>
        public static void CheckProject(SerialisationObject obj)
        {
            List<ALoadInfos> allLoads = ProjectHelper.GetAllLoads(obj.root);
            foreach (ALoadInfos l in allLoads)
            {
                // A factor of 0 is treated as unset, so a load saved with 0 comes back with 1.
                if (l.LoadFactor == 0)
                    l.LoadFactor = 1;

                // Non linear Load
                if (l is MiscNonLinearLoad && ((MiscNonLinearLoad)l).input_filtering == null)
                    ((MiscNonLinearLoad)l).input_filtering = false;
                if (l is LightingLoad && ((LightingLoad)l).input_filtering == null)
                    ((LightingLoad)l).input_filtering = false;
                if (l is BatteryChargerLoad && ((BatteryChargerLoad)l).input_filtering == null)
                    ((BatteryChargerLoad)l).input_filtering = false;
                if (l is WelderLoad && ((WelderLoad)l).input_filtering == null)
                    ((WelderLoad)l).input_filtering = false;

                // Motor Load
                if (l is BaseMotorLoad)
                {
                    BaseMotorLoad b = (BaseMotorLoad)l;
                    if (b.input_filtering == null)
                        b.input_filtering = false;
                    // The name is compared case-sensitively. If VfdTypes is empty, FirstOrDefault
                    // leaves vfd_type at its default value.
                    if (b.starting_method.name.Equals("VFD") && b.vfd_type == null)
                        b.vfd_type = b.VfdTypes.FirstOrDefault();
                    // Motors whose starting method is not VFD get their current harmonics reset.
                    if (!b.starting_method.name.Equals("VFD"))
                        b.ResetCurrentHarmonics();
                }

            }
        }

        /// <summary>
        /// Resolves embedded type names only to project model types and collections of them
        /// </summary>
        private sealed class ProjectTypesBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The base binder resolves the type from its assembly and name, and the result is
                // then checked against the allowed set.
                Type type = base.BindToType(assemblyName, typeName);
                if (!IsAllowed(type))
                    throw new JsonSerializationException("Type " + typeName + " is not allowed in a project file.");
                return type;
            }

            private static bool IsAllowed(Type t)
            {
                // An array is judged by its element type, so int[] passes because int is
                // primitive.
                if (t.IsArray)
                    return IsAllowed(t.GetElementType());
                // Any type from the same assembly as SerialisationObject is accepted.
                if (t.Assembly == typeof(SerialisationObject).Assembly)
                    return true;
                // A generic type under System.Collections passes only when every type argument
                // passes. List<string> is accepted, while Dictionary<string, object> is rejected
                // because object matches no rule.
                if (t.IsGenericType && t.Namespace != null && t.Namespace.StartsWith("System.Collections"))
                    return t.GetGenericArguments().All(IsAllowed);
                // Anything else must be one of these scalar types, otherwise BindToType throws.
                return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)
                    || t == typeof(DateTime) || t == typeof(Guid);
            }
        }
    }
}
