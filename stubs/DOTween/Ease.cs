// Stand-in for DOTween's Ease: the ease types used here (OutQuad is DOTween's default).
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad
    }
}
