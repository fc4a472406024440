/*
 * User coin and medal counts in lower-case and capitalised field forms.
 */
using UnityEngine;

public class tos_data_gamereward
{
    public int userId;
    public int coin;
	public int medal;
}
public class toc_data_gamereward
{
    public int UserId;
    public int Coin;
	public int Medal;
}
