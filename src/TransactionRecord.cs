using System;

/// <summary>
/// One purchase. fish is kept so that a record reloaded from the save still knows the amount;
/// requestCount below 4 lets ShopManager retry the validation by itself.
/// </summary>
[System.Serializable]
public class TransactionRecord
{
	public TransactionState state;
	public ShopIAPItem detail;
	public int fish;
	public int requestCount;
	public string dealID;
}
