/// <summary>
/// Called by Platform when a purchase of skuId succeeds.
/// </summary>
public delegate void OnPurcasePackageSuccess(string skuId);
