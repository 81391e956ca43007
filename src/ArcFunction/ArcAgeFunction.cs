using ArcFaceAPI.Common;
using ArcFaceAPI.Entity;


namespace ArcFaceAPI.ArcFunction
{
    /// <summary>
    /// 年龄检测
    /// </summary>
    public class ArcAgeFunction
    {

    }
}
