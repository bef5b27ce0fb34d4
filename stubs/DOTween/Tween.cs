// Stand-in for DOTween's Tween: something that runs over duration seconds on the stand-in's clock.
namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float duration;
        internal float position;
        internal bool isComplete;

        // Moves the tween to time p (seconds from its start), applying what is reached.
        internal abstract void Goto(float p);
    }
}
