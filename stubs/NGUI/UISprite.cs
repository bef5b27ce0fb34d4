// Stand-in for NGUI UISprite: holds the sprite name and atlas.
public class UISprite : UIBasicSprite
{
	public string spriteName { get; set; }

	public UIAtlas atlas { get; set; }
}
