/*
 * Plain record of version, info, duration and download location strings.
 */
namespace MSMTray.Update
{
    struct CurrentVersion
    {
        public string version;
        public string Info;
        public string duration;
        public string DownloadLocation;
    }
}
