using ArcFaceAPI.Common;
using ArcFaceAPI.Entity;

namespace ArcFaceAPI.ArcFunction
{
    /// <summary>
    /// 性别检测
    /// </summary>
    public class ArcGenderFunction
    {
    }
}
