namespace ArcFaceAPI.Model
{
    /// <summary>
    /// ASFFaceFeatureCompare defaults to ASF_LIFE_PHOTO; pass ASF_ID_PHOTO explicitly for ID
    /// photos.
    /// </summary>
    public enum ASF_CompareModel
    {
        /// <summary>
        /// 生活照之间的特征比对，推荐阈值0.80
        /// </summary>
        ASF_LIFE_PHOTO = 0x1,
        /// <summary>
        /// 证件照或生活照之间的特征比对
        /// </summary>
        ASF_ID_PHOTO = 0x2
    }
}
