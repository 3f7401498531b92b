/*
 * Holds a code, amounts of fish, coins and cookies, and a redeem flag.
 */
using System;

[Serializable]
public class RedeemRecord
{
	public Int32 fish;
	
	public Int32 coins;
	
	public Int32 cookies;
	
	public String code;
	
	public Boolean redeem;
}
