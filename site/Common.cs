/// <summary>
/// 页面共用的方法
/// </summary>
public class Common
{
    /// <summary>
    /// MD5，code 为 16 或 32 位
    /// </summary>
    public static string md5(string str, int code)
    {
        return MyDLL.Encrypt.MD5(str, code);
    }

    /// <summary>
    /// 客户端版本，my.config 中的 ver
    /// </summary>
    public static string GetVer()
    {
        return MyDLL.Config.Get("ver");
    }
}
