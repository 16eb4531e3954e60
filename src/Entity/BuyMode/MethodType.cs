/// <summary>
/// 网络请求类型
/// </summary>
public enum MethodType
{
    /// <summary>
    /// Post is zero, so an unset request type is Post, not Get.
    /// </summary>
    Post = 0,
    Get = 1
}
