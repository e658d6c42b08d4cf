/*
 * Wraps a project and its root load item in a SerialisationObject and stamps the project with the
 * current file version. It then writes the object as indented JSON with "$type" on each object,
 * which Deserialize needs in order to rebuild the concrete subclasses.
 */
using Newtonsoft.Json;
using QuicksizeBO.Serialization;
using QuickSizeBO;
using QuickSizeBO.Helper;


namespace JSONManager
{
    public static class Serialize
    {
        /// <summary>
        /// Serializes the project and its load tree to indented JSON
        /// </summary>
        /// <param name="project"></param>
        /// <param name="root"></param>
        /// <returns></returns>
        public static string Process(ProjectModel project, FileLoadItem root)
        {
            SerialisationObject obj = GetSerializationObject(project, root);

            // No binder is set here. Only the read side limits which types are accepted.
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Objects
            };
            return JsonConvert.SerializeObject(obj, Formatting.Indented, settings);
        }

        public static SerialisationObject GetSerializationObject(ProjectModel project, FileLoadItem root)
        {
            SerialisationObject obj = new SerialisationObject();
            obj.project = project;
            // The version is overwritten on every save, whatever value the project had before.
            obj.project.version_number = Constantes.FILEVERSION;
            obj.root = root;
            return obj;
        }
    }
}
