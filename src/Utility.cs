/*
 * UpdateGiftRatio: seeds the saved gift pack flags (AwardValue, "0#0#0#0#0") when missing and
 * stops offering a pack already bought: slot i+1 set to "1" zeroes Config.showGiftsRatio[i].
 */
public static class Utility
{
    public static void UpdateGiftRatio()
    {
        string awardValue = PlayerGameStatusSys.GetString(GameDataKey.AwardValue.ToString());
        if (string.IsNullOrEmpty(awardValue))
        {
            awardValue = "0#0#0#0#0";
            PlayerGameStatusSys.SetString(GameDataKey.AwardValue.ToString(), awardValue);
            PlayerGameStatusSys.Flush();
        }
        string[] awardList = awardValue.Split('#');
        for (int i = 0; i < Config.showGiftsRatio.Length && i + 1 < awardList.Length; i++)
        {
            if (awardList[i + 1] == "1")
                Config.showGiftsRatio[i] = 0;
        }
    }
}
