/*
 * Holds the string fields of an activation record: start and end time, platform, SDK type and
 * version, appId, sdkKey and fileVersion.
 */
namespace ArcFaceAPI.Entity
{
    public class ActiveFileInfo
    {
        public string startTime { get; set; }
        public string endTime { get; set; }
        public string platform { get; set; }
        public string sdkType { get; set; }
        public string appId { get; set; }
        public string sdkKey { get; set; }
        public string sdkVersion { get; set; }
        public string fileVersion { get; set; }
    }
}
