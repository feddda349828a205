/// <summary>
/// 登录的用户，保存在 Session["user"]
/// </summary>
public class User
{
    public string Email;
    public string Password;
    public int Balance;
    public int type;
}
