/*
 * Keeps the coin and medal totals, sends them with the current user id through ToTos and
 * overwrites both from the reply in Update.
 */
using System;

/// <summary>
/// 奖励：金币与勋章数。
/// </summary>
[Serializable]
public class AndroidRewardData
{
    public int coin;
    public int medal;

    public tos_data_gamereward ToTos()
    {
        tos_data_gamereward tos = new tos_data_gamereward();
        tos.userId = StudentInfo.Get().userid;
        tos.coin = coin;
        tos.medal = medal;
        return tos;
    }

    public void Update(toc_data_gamereward data)
    {
        coin = data.Coin;
        medal = data.Medal;
    }
}
