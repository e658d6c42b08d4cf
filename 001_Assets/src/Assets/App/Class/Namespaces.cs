// Namespaces that the app's files import without using a type of them
namespace UnityEngine.Networking { }
namespace UnityEngine.SceneManagement { }
