namespace QuickSizeBO
{
    /// <summary>
    /// A project stored on the web for the user
    /// </summary>
    public class ProjectInfoModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public string upload_date { get; set; }
        public string sender { get; set; }
        public string guid { get; set; }
    }
}
