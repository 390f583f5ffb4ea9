// Stand-in for NGUI's UISprite: an atlas sprite widget; the scripts only set its alpha (UIWidget).
public class UISprite : UIWidget
{
}
