namespace Assets.App.Controllers
{
    /// <summary>
    /// Messages de navigation du RendererController
    /// </summary>
    public static class RendererEvents
    {
        public const string DisplayProjects = "DisplayProjects";
        public const string DisplaySelectUnit = "DisplaySelectUnit";
    }

    /// <summary>
    /// Messages de l'AppEventController
    /// </summary>
    public static class AppEvents
    {
        public const string UpdateSelectGenset = "UpdateSelectGenset";
    }
}
