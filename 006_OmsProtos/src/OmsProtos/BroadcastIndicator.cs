namespace OmsProtos {
  /// <summary>
  /// Values of BluBroadcastParams.BcastInd, which callers also compare with a plain number
  /// (84 for a trade update), so they are int constants rather than an enum. The values are ours.
  /// </summary>
  public static class BroadcastIndicator
  {
    public const int Orderbook = 'O';
  }
}
