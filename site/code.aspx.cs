/*
 * Draws the session's new code in black on a white 60×22 bitmap and sends it as a PNG, replacing
 * any output already buffered.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// 验证码图片，4 位数字存入 Session["code"]
/// </summary>
public class code : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Next(10000) gives 0 to 9999, and the format pads the value to four digits, so 7 becomes
        // 0007.
        string text = new Random().Next(10000).ToString("0000");
        Session["code"] = text;

        using (Bitmap image = new Bitmap(60, 22))
        using (Graphics g = Graphics.FromImage(image))
        using (Font font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold))
        using (MemoryStream ms = new MemoryStream())
        {
            g.Clear(Color.White);
            g.DrawString(text, font, Brushes.Black, 4, 2);
            image.Save(ms, ImageFormat.Png);
            Response.ClearContent();
            Response.ContentType = "image/png";
            Response.BinaryWrite(ms.ToArray());
        }
    }
}
