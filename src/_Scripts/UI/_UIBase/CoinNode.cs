namespace _Scripts.UI._UIBase
{
    /// <summary>
    /// One queued step of the coin label count: from coinBase to coinBase + coinDelta.
    /// </summary>
    public struct CoinNode
    {
        public int coinBase;
        public int coinDelta;
    }
}
