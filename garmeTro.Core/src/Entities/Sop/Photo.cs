namespace garmeTro.Core.Entities.Sop
{
    /// <summary>
    /// A photo known by its id, the url it is served from and the path pattern it is stored under.
    /// </summary>
    public class Photo
    {
        public Photo()
        {
        }

        public Photo(string url, string localPath)
        {
            Url = url;
            LocalPath = localPath;
        }

        public string Id { get; set; }

        public string Url { get; set; }

        public string LocalPath { get; set; }
    }
}
