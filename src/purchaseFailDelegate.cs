/// <summary>
/// Callback handed a product id as a string, returning nothing.
/// </summary>
public delegate void purchaseFailDelegate(string productId);
