// Stand-in for NGUI UITexture: a widget showing a texture (mainTexture/material held by UIWidget).
public class UITexture : UIBasicSprite
{
}
