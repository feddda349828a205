namespace MyDLL
{
    /// <summary>
    /// 代理服务器状态
    /// </summary>
    public enum ProxyStatus
    {
        /// <summary>
        /// 良好代理，是高度匿名代理，并且支持Post请求方式。
        /// </summary>
        OK,
        /// <summary>
        /// 代理可用，是匿名代理，并且支持Post请求方式，可以使用，但部分信息泄密。
        /// </summary>
        Good,
        /// <summary>
        /// 代理不可用，既不匿名，并且不支持Post请求方式。
        /// </summary>
        Bad,
        /// <summary>
        /// 代理请求失败，需要验证
        /// </summary>
        NeedPassword,
        /// <summary>
        /// 代理请求失败，找不到代理服务器
        /// </summary>
        NotFound,
        /// <summary>
        /// This is a protocol failure not covered by NeedPassword or NotFound. Members are numbered
        /// in declaration order, so inserting one shifts later values.
        /// </summary>
        OtherProtocolError,
        /// <summary>
        /// 代理服务器请求Tcp连接失败
        /// </summary>
        ConnectFailure,
        /// <summary>
        /// 网络操作失败，抛出了异常
        /// </summary>
        OtherException,
        /// <summary>
        /// 网络操作失败，返回了系统错误
        /// </summary>
        ReturnError
    }
}
