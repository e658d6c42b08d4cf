// Namespaces that the app's files import without using a type of them
namespace Assets.App.Pages { }
namespace Assets.App.Views.Template { }
namespace Assets.App.Views.Step0_Projects { }
namespace Assets.App.Views.Welcome { }
namespace Assets.App.Views.Provider { }
namespace Assets.App.Views.LoadProfile.Views { }
namespace Assets.App.Class.NClass.Login { }
namespace QuickSizeDAO { }
namespace QuicksizeDAO.ModelsDAO { }
namespace QuickSizeBO.CommandPattern { }
namespace QuickSizeCalculation.Controllers.WebService { }
namespace DAO { }
namespace UnityEngine.Networking { }
namespace UnityEngine.SceneManagement { }
